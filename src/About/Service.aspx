<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.About.Service" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_TypeName %></div>
<asp:DataList id="lit_Desc" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Service") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
