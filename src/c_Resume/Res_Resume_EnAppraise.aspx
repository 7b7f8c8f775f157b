<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_EnAppraise" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:TextBox id="txt_Appraise" runat="server"/>
<asp:TextBox id="txt_WorkObject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Appraise" runat="server" ControlToValidate="txt_Appraise" ErrorMessage="Appraise" Display="Dynamic"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
