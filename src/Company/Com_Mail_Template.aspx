<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Mail_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:TextBox id="txt_Body" runat="server" TextMode="MultiLine"/>
<asp:RequiredFieldValidator id="rfv_Body" runat="server" ControlToValidate="txt_Body" ErrorMessage="Body" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
