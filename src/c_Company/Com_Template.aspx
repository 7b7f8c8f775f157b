<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Company_Basic" Src="~/C_Controls/Right_Company_Basic.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:RadioButtonList id="rbn_Template" runat="server"></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_Template" runat="server" ControlToValidate="rbn_Template" ErrorMessage="Template" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<uc9:Right_Company_Basic id="uc_Right_Company_Basic" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
