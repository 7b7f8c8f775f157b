<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Public.GetPassword" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_UserType" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_UserType" runat="server" ControlToValidate="ddl_UserType" ErrorMessage="UserType" Display="Dynamic"/>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
</form></body></html>
