<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Panel id="pan_Resume" runat="server"><asp:DropDownList id="ddl_Resume" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Resume_SelectedIndexChanged"></asp:DropDownList><asp:RadioButtonList id="rbn_Template" runat="server"></asp:RadioButtonList><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/><asp:Label id="lbl_CutResume" runat="server"/></asp:Panel>
<asp:Panel id="pan_UnResume" runat="server"><a href="Res_Create_Resume.aspx">创建简历</a></asp:Panel>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
