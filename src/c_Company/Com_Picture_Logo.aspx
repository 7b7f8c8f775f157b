<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Picture_Logo" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Company_Basic" Src="~/C_Controls/Right_Company_Basic.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_LogoUrl" runat="server"/>
<img id="img_Logo" runat="server" alt=""/>
<asp:CheckBox id="chk_LogoKeep" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LogoUrl" runat="server" ControlToValidate="txt_LogoUrl" ErrorMessage="LogoUrl" Display="Dynamic"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_LogoUrl&amp;ExtName=jpg&amp;UpPath=Company_Logo')"/>
<uc9:Right_Company_Basic id="uc_Right_Company_Basic" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
