<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left11" %>
<html><head><title>分站管理</title></head><body>
<div>分站管理</div>
<a href="../Web_Manage_Add.aspx" target="main">Web_Manage_Add</a><br/>
<a href="../Web_Manage.aspx" target="main">Web_Manage</a><br/>
</body></html>
