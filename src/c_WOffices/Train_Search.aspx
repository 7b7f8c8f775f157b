<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Train_Search" %>
<html><head><title>Train_Search</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">企业内训</asp:ListItem><asp:ListItem Value="2">资格认证</asp:ListItem><asp:ListItem Value="3">IT培训</asp:ListItem><asp:ListItem Value="4">语言培训</asp:ListItem><asp:ListItem Value="5">学历招生</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem></asp:DropDownList>
</form></body></html>
