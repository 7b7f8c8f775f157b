<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Video" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Video_Upload.aspx">上传视频</a> <a href="Com_Video_Record.aspx">录制视频</a> <a href="Com_Video_Manage.aspx">视频管理</a> <a href="Com_Video_UpPhoto.aspx">视频图片</a> <a href="Com_Video_Room.aspx">面试房间</a> <a href="Com_Video_Invite.aspx">视频面试邀请</a> <a href="Com_Video_Apply.aspx">视频面试申请</a></div>
