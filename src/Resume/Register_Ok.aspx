<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Register_Ok" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<a href="../Person/UserCenter.aspx">会员中心</a> <a href="Res_Create_Resume.aspx">创建简历</a>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
