<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Index" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
</form></body></html>
