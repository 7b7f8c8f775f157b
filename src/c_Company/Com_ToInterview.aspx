<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_ToInterview" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:CheckBoxList id="chk_Resume" runat="server"></asp:CheckBoxList>
<asp:RequiredFieldValidator id="rfv_JobList" runat="server" ControlToValidate="ddl_JobList" ErrorMessage="JobList" Display="Dynamic"/>
<asp:TextBox id="txt_ChatPhone" runat="server"/>
<asp:TextBox id="txt_ChatAddr" runat="server"/>
<asp:TextBox id="txt_ChatDesc" runat="server" TextMode="MultiLine"/>
<asp:RequiredFieldValidator id="rfv_ChatDesc" runat="server" ControlToValidate="txt_ChatDesc" ErrorMessage="ChatDesc" Display="Dynamic"/>
<asp:CheckBox id="chk_Email" runat="server"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<input type="text" id="txt_InterviewDate" runat="server"/>
<asp:DropDownList id="ddl_JobList" runat="server"></asp:DropDownList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
