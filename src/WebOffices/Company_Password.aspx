<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Company_Password" %>
<html><head><title>Company_Password</title></head><body>
<form id="Form1" runat="server">
<asp:CheckBoxList id="chk_Company" runat="server"></asp:CheckBoxList>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:CheckBox id="chk_SendMail" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
