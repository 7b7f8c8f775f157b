<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Error" %>
<html><head><title>Error</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
