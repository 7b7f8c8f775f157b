<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Security_Update" %>
<html><head><title>Security_Update</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Operate" runat="server"/>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:DropDownList id="ddl_Groupid" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Groupid" runat="server" ControlToValidate="ddl_Groupid" ErrorMessage="Groupid" Display="Dynamic"/>
<asp:DropDownList id="ddl_Flag" runat="server"><asp:ListItem Value="0">待审核</asp:ListItem><asp:ListItem Value="1">已审核</asp:ListItem></asp:DropDownList>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Password" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
</form></body></html>
