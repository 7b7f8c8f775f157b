<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left5" %>
<html><head><title>培训管理</title></head><body>
<div>培训管理</div>
<a href="../Train_All.aspx" target="main">Train_All</a><br/>
<a href="../Train_Vip.aspx" target="main">Train_Vip</a><br/>
<a href="../Train_Free.aspx" target="main">Train_Free</a><br/>
<a href="../Train_Search.aspx" target="main">Train_Search</a><br/>
<a href="../Train_Auditing.aspx" target="main">Train_Auditing</a><br/>
<a href="../Train_Service_Apply.aspx" target="main">Train_Service_Apply</a><br/>
<a href="../Train_Service_Up.aspx" target="main">Train_Service_Up</a><br/>
<a href="../Train_Group.aspx" target="main">Train_Group</a><br/>
<a href="../Train_Lesson.aspx" target="main">Train_Lesson</a><br/>
<a href="../Train_Download.aspx" target="main">Train_Download</a><br/>
<a href="../Train_Teacher.aspx" target="main">Train_Teacher</a><br/>
</body></html>
