<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Headhunt.Service_Fee" %>
<%@ Register TagPrefix="uc1" TagName="Header_Headhunt_Index" Src="~/C_Controls/Header_Headhunt_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Headhunt_Index id="uc_Header_Headhunt_Index" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DataList id="lit_Contact" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <a href='Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_ServiceDesc" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Headhunt_Fee") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
