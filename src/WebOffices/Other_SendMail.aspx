<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Other_SendMail" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>Other_SendMail</title></head><body>
<form id="Form1" runat="server">
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:DropDownList id="ddl_UserType" runat="server"><asp:ListItem Value="Person">个人账户</asp:ListItem><asp:ListItem Value="Company">企业账户</asp:ListItem><asp:ListItem Value="Train">培训账户</asp:ListItem><asp:ListItem Value="Campus">教育账户</asp:ListItem></asp:DropDownList>
<asp:Label id="lbl_Error" runat="server"/>
<FTB:FreeTextBox id="txt_Body" runat="server"/>
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Body" runat="server" ControlToValidate="txt_Body" ErrorMessage="Body" Display="Dynamic"/>
</form></body></html>
