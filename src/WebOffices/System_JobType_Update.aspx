<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.System_JobType_Update" %>
<html><head><title>System_JobType_Update</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Operate" runat="server"/>
<asp:TextBox id="txt_cnJobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_cnJobName" runat="server" ControlToValidate="txt_cnJobName" ErrorMessage="cnJobName" Display="Dynamic"/>
<asp:TextBox id="txt_enJobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_enJobName" runat="server" ControlToValidate="txt_enJobName" ErrorMessage="enJobName" Display="Dynamic"/>
<asp:DropDownList id="ddl_ParentType" runat="server"><asp:ListItem Value="0">顶级</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Orderid" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
<input type="hidden" id="hid_Parentid" runat="server"/>
</form></body></html>
