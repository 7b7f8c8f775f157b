<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left4" %>
<html><head><title>校园管理</title></head><body>
<div>校园管理</div>
<a href="../Campus_All.aspx" target="main">Campus_All</a><br/>
<a href="../Campus_Vip.aspx" target="main">Campus_Vip</a><br/>
<a href="../Campus_Free.aspx" target="main">Campus_Free</a><br/>
<a href="../Campus_Search.aspx" target="main">Campus_Search</a><br/>
<a href="../Campus_Auditing.aspx" target="main">Campus_Auditing</a><br/>
<a href="../Campus_Service_Up.aspx" target="main">Campus_Service_Up</a><br/>
<a href="../Campus_Up.aspx" target="main">Campus_Up</a><br/>
<a href="../Campus_Group.aspx" target="main">Campus_Group</a><br/>
<a href="../Campus_Student.aspx" target="main">Campus_Student</a><br/>
<a href="../Campus_Info.aspx" target="main">Campus_Info</a><br/>
</body></html>
