<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Logout" %>
<html><head><title>Logout</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
