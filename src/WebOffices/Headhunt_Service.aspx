<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Headhunt_Service" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>Headhunt_Service</title></head><body>
<form id="Form1" runat="server">
<FTB:FreeTextBox id="txt_Intro" runat="server"/>
<FTB:FreeTextBox id="txt_Flow" runat="server"/>
<FTB:FreeTextBox id="txt_Fee" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Intro" runat="server" ControlToValidate="txt_Intro" ErrorMessage="Intro" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Flow" runat="server" ControlToValidate="txt_Flow" ErrorMessage="Flow" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Fee" runat="server" ControlToValidate="txt_Fee" ErrorMessage="Fee" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
