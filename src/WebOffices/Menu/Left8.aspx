<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left8" %>
<html><head><title>猎头管理</title></head><body>
<div>猎头管理</div>
<a href="../Headhunt_Job_Add.aspx" target="main">Headhunt_Job_Add</a><br/>
<a href="../Headhunt_Job.aspx" target="main">Headhunt_Job</a><br/>
<a href="../Headhunt_Order.aspx" target="main">Headhunt_Order</a><br/>
<a href="../Headhunt_Service.aspx" target="main">Headhunt_Service</a><br/>
</body></html>
