<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Info_Search" %>
<html><head><title>Info_Search</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_Typeid" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_TypeSubid" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_TypeSubid" runat="server"/>
</form></body></html>
