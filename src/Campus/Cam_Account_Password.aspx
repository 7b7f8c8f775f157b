<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Account_Password" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_oldPassword" runat="server"/>
<asp:RequiredFieldValidator id="rfv_oldPassword" runat="server" ControlToValidate="txt_oldPassword" ErrorMessage="oldPassword" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\S{6,20}" id="rev_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:TextBox id="txt_Password2" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password2" runat="server" ControlToValidate="txt_Password2" ErrorMessage="Password2" Display="Dynamic"/>
<asp:CompareValidator id="cvr_Password2" runat="server" ControlToValidate="txt_Password2" ErrorMessage="Password2" Display="Dynamic" ControlToCompare="txt_Password"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
