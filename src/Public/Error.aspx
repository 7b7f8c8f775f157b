<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Public.Error" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Back" runat="server"/>
</form></body></html>
