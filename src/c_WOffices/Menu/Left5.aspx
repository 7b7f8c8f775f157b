<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left5" %>
<html><head><title>Left5</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
