<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_Default" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Panel id="pan_Resume" runat="server"><asp:RadioButtonList id="rbn_Resume" runat="server"></asp:RadioButtonList><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/><asp:RequiredFieldValidator id="rfv_Resume" runat="server" ControlToValidate="rbn_Resume" ErrorMessage="Resume" Display="Dynamic"/></asp:Panel>
<asp:Panel id="pan_UnResume" runat="server"><a href="Res_Create_Resume.aspx">创建简历</a></asp:Panel>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
