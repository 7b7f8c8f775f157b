<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Login" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:TextBox id="txt_CheckCode" runat="server"/> <img src="../Default.aspx">
<asp:RequiredFieldValidator id="rfv_CheclCode" runat="server" ControlToValidate="txt_CheckCode" ErrorMessage="CheclCode" Display="Dynamic"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="Login" OnClick="ibn_Login_Click"/>
<asp:ValidationSummary id="vas_Login" runat="server"/>
</form></body></html>
