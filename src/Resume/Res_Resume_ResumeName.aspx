<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_ResumeName" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:TextBox id="txt_ResumeName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeName" runat="server" ControlToValidate="txt_ResumeName" ErrorMessage="ResumeName" Display="Dynamic"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
