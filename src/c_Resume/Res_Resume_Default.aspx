<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_Default" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Panel id="pan_Resume" runat="server"><asp:RadioButtonList id="rbn_Resume" runat="server"></asp:RadioButtonList><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/><asp:RequiredFieldValidator id="rfv_Resume" runat="server" ControlToValidate="rbn_Resume" ErrorMessage="Resume" Display="Dynamic"/></asp:Panel>
<asp:Panel id="pan_UnResume" runat="server"><a href="Res_Create_Resume.aspx">创建简历</a></asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
