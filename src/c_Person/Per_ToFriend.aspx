<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_ToFriend" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_CompanyName" runat="server"/>
<asp:Label id="lbl_EndDate" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:TextBox id="txt_Body" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
