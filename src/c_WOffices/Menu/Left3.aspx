<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left3" %>
<html><head><title>Left3</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
