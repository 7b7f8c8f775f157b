<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_Appraise" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:TextBox id="txt_Appraise" runat="server"/>
<asp:TextBox id="txt_WorkObject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Appraise" runat="server" ControlToValidate="txt_Appraise" ErrorMessage="Appraise" Display="Dynamic"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
