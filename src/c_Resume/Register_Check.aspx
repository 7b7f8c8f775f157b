<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Register_Check" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title>Register_Check</title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Label id="lbl_Message" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
