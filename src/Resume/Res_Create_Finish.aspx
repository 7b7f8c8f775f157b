<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Create_Finish" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><a href="<%= pub_UpdateUrl %>">修改简历</a> <a href="<%= pub_PreviewUrl %>" target="_blank">预览简历</a></div>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
