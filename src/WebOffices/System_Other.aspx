<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.System_Other" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>System_Other</title></head><body>
<form id="Form1" runat="server">
<FTB:FreeTextBox id="txt_AboutUs" runat="server"/>
<FTB:FreeTextBox id="txt_Statement" runat="server"/>
<FTB:FreeTextBox id="txt_Service" runat="server"/>
<FTB:FreeTextBox id="txt_Contact" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AboutUs" runat="server" ControlToValidate="txt_AboutUs" ErrorMessage="AboutUs" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Statement" runat="server" ControlToValidate="txt_Statement" ErrorMessage="Statement" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Service" runat="server" ControlToValidate="txt_Service" ErrorMessage="Service" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Contact" runat="server" ControlToValidate="txt_Contact" ErrorMessage="Contact" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
