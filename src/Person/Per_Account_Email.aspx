<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.Per_Account_Email" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Label id="lbl_Email" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
