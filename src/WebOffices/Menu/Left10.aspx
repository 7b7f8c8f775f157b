<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left10" %>
<html><head><title>资讯管理</title></head><body>
<div>资讯管理</div>
<a href="../Info_Add.aspx" target="main">Info_Add</a><br/>
<a href="../Info_All.aspx" target="main">Info_All</a><br/>
<a href="../Info_Commend.aspx" target="main">Info_Commend</a><br/>
<a href="../Info_Hot.aspx" target="main">Info_Hot</a><br/>
<a href="../Info_Search.aspx" target="main">Info_Search</a><br/>
</body></html>
