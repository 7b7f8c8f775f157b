<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Company_SendMail" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>Company_SendMail</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_Subject" runat="server"/>
<FTB:FreeTextBox id="txt_Body" runat="server"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:CheckBoxList id="chk_Company" runat="server"></asp:CheckBoxList>
</form></body></html>
