<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left12" %>
<html><head><title>安全管理</title></head><body>
<div>安全管理</div>
<a href="../Security_Manage.aspx" target="main">Security_Manage</a><br/>
<a href="../Security_Setting.aspx" target="main">Security_Setting</a><br/>
<a href="../Security_Update.aspx" target="main">Security_Update</a><br/>
<a href="../Security_Group.aspx" target="main">Security_Group</a><br/>
<a href="../Security_Group_Update.aspx" target="main">Security_Group_Update</a><br/>
<a href="../Security_Log.aspx" target="main">Security_Log</a><br/>
</body></html>
