<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Create_Finish" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %> <a href="<%= pub_UpdateUrl %>">修改简历</a> <a href="<%= pub_PreviewUrl %>" target="_blank">预览简历</a></div>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
