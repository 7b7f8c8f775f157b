<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Search" %>
<html><head><title>Person_Search</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
</form></body></html>
