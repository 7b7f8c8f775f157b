<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Footer" %>
<html><head><title>Footer</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Date %> <%= pub_Subid %></div>
</form></body></html>
