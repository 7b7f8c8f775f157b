<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Video_Record" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Video" Src="~/C_Controls/Right_Person_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<uc2:Right_Person_Video id="uc_Right_Person_Video" runat="server"/>
<div><%= pub_Subid %></div>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
