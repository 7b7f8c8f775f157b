<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Footer" %>
<html><head><title>Footer</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Date %></div>
</form></body></html>
