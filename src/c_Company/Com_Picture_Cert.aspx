<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Picture_Cert" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Company_Basic" Src="~/C_Controls/Right_Company_Basic.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_Licence" runat="server"/>
<asp:TextBox id="txt_CertUrl" runat="server"/>
<img id="img_Cert" runat="server" alt=""/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Licence" runat="server" ControlToValidate="txt_Licence" ErrorMessage="Licence" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_CertUrl" runat="server" ControlToValidate="txt_CertUrl" ErrorMessage="CertUrl" Display="Dynamic"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_CertUrl&amp;ExtName=jpg&amp;UpPath=Company_Cert')"/>
<uc9:Right_Company_Basic id="uc_Right_Company_Basic" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
