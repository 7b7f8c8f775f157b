<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Register_Check" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/Controls/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title>Register_Check</title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<asp:Label id="lbl_Message" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
