<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Template.Header_Headhunt_Job" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
</form></body></html>
