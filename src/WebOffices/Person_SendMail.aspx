<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Person_SendMail" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>Person_SendMail</title></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Body" runat="server" ControlToValidate="txt_Body" ErrorMessage="Body" Display="Dynamic"/>
<asp:CheckBoxList id="chk_Person" runat="server"></asp:CheckBoxList>
<FTB:FreeTextBox id="txt_Body" runat="server"/>
</form></body></html>
