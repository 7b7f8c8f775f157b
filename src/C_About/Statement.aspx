<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_About.Statement" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_TypeName %> <%= pub_Subid %></div>
<asp:DataList id="lit_Desc" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Statement") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
