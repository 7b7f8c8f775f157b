<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left8" %>
<html><head><title>Left8</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
