<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Mail_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Company_Basic" Src="~/C_Controls/Right_Company_Basic.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:TextBox id="txt_Body" runat="server" TextMode="MultiLine"/>
<asp:RequiredFieldValidator id="rfv_Body" runat="server" ControlToValidate="txt_Body" ErrorMessage="Body" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc9:Right_Company_Basic id="uc_Right_Company_Basic" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
