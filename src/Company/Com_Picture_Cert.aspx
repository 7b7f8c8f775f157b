<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Picture_Cert" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_Licence" runat="server"/>
<asp:TextBox id="txt_CertUrl" runat="server"/>
<img id="img_Cert" runat="server" alt=""/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Licence" runat="server" ControlToValidate="txt_Licence" ErrorMessage="Licence" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_CertUrl" runat="server" ControlToValidate="txt_CertUrl" ErrorMessage="CertUrl" Display="Dynamic"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_CertUrl&amp;ExtName=jpg&amp;UpPath=Company_Cert')"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
