<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Logout" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title>Logout</title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_Subid %></div>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
