<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Search" %>
<html><head><title>Campus_Search</title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">高等院校</asp:ListItem><asp:ListItem Value="2">高职学校</asp:ListItem><asp:ListItem Value="3">中专学校</asp:ListItem><asp:ListItem Value="4">职业技校</asp:ListItem><asp:ListItem Value="5">培训机构</asp:ListItem><asp:ListItem Value="6">其他</asp:ListItem></asp:DropDownList>
</form></body></html>
