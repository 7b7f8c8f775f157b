<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left7" %>
<html><head><title>视频管理</title></head><body>
<div><%= pub_Subid %></div>
<div>视频管理</div>
<a href="../Video_Room.aspx" target="main">Video_Room</a><br/>
<a href="../Video_Resume.aspx" target="main">Video_Resume</a><br/>
<a href="../Video_Company.aspx" target="main">Video_Company</a><br/>
<a href="../Video_Train.aspx" target="main">Video_Train</a><br/>
<a href="../Video_Resume_Auditing.aspx" target="main">Video_Resume_Auditing</a><br/>
<a href="../Video_Company_Auditing.aspx" target="main">Video_Company_Auditing</a><br/>
<a href="../Video_Train_Auditing.aspx" target="main">Video_Train_Auditing</a><br/>
</body></html>
