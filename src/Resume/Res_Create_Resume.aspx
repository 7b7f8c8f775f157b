<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Create_Resume" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:TextBox id="txt_ResumeName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeName" runat="server" ControlToValidate="txt_ResumeName" ErrorMessage="ResumeName" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_LanguageSign" runat="server"><asp:ListItem Value="1">中文</asp:ListItem><asp:ListItem Value="2">英文</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_LanguageSign" runat="server" ControlToValidate="rbn_LanguageSign" ErrorMessage="LanguageSign" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_VisitState" runat="server"><asp:ListItem Value="1">对所有公开</asp:ListItem><asp:ListItem Value="2">对网站公开</asp:ListItem><asp:ListItem Value="3">完全保密</asp:ListItem></asp:RadioButtonList>
<asp:CheckBox id="chk_DefaultSign" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
