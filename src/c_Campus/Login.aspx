<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Login" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/C_Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:ImageButton id="ibn_Submit" runat="server" AlternateText="Submit" OnClick="ibn_Submit_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
