<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.Login" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:ImageButton id="img_Login" runat="server" AlternateText="Login" OnClick="img_Login_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
