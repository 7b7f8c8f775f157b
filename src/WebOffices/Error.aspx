<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Error" %>
<html><head><title>Error</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
