<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.System_Specialty_Update" %>
<html><head><title>System_Specialty_Update</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Operate" runat="server"/>
<asp:TextBox id="txt_cnName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_cnName" runat="server" ControlToValidate="txt_cnName" ErrorMessage="cnName" Display="Dynamic"/>
<asp:TextBox id="txt_enName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_enName" runat="server" ControlToValidate="txt_enName" ErrorMessage="enName" Display="Dynamic"/>
<asp:TextBox id="txt_Orderid" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
<input type="hidden" id="hid_ParenMid" runat="server"/>
</form></body></html>
