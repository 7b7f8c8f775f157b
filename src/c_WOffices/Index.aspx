<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Index" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
