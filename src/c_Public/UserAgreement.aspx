<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Public.UserAgreement" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_WebDomain %></div>
</form></body></html>
