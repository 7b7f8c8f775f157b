<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Header" %>
<html><head><title>Header</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
</form></body></html>
