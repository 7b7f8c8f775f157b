<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.System_ResumeAgent" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_SendDate %></div>
<asp:TextBox id="txt_Subject" runat="server"/>
<FTB:FreeTextBox id="txt_Body" runat="server"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Body" runat="server" ControlToValidate="txt_Body" ErrorMessage="Body" Display="Dynamic"/>
<input type="hidden" id="hid_SendDate" runat="server"/>
</form></body></html>
