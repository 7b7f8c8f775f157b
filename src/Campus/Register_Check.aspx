<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Register_Check" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title>Register_Check</title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<asp:Label id="lbl_Message" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
