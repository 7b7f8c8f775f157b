<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Header_Info_Headhunt" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
</form></body></html>
