<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Public.Error" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Back" runat="server"/>
</form></body></html>
