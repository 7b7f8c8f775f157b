<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Person_Search" %>
<html><head><title>Person_Search</title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
</form></body></html>
