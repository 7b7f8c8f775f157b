<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left6" %>
<html><head><title>职位管理</title></head><body>
<div><%= pub_Subid %></div>
<div>职位管理</div>
<a href="../Job_All.aspx" target="main">Job_All</a><br/>
<a href="../Job_Best.aspx" target="main">Job_Best</a><br/>
<a href="../Job_Commend.aspx" target="main">Job_Commend</a><br/>
<a href="../Job_Hot.aspx" target="main">Job_Hot</a><br/>
<a href="../Job_Auditing.aspx" target="main">Job_Auditing</a><br/>
<a href="../Job_Search.aspx" target="main">Job_Search</a><br/>
</body></html>
