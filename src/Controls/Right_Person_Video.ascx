<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Right_Person_Video" %>
<div><a href="../Resume/Res_Video_Resume.aspx">视频简历</a> <a href="../Resume/Res_Video_Record.aspx">录制视频</a> <a href="../Resume/Res_Video_Upload.aspx">上传视频</a> <a href="../Resume/Res_Video_Invite.aspx">视频面试邀请</a></div>
