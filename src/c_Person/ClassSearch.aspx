<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.ClassSearch" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Search" Src="~/C_Controls/Header_Person_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Search id="uc_Header_Person_Search" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_Search_JobType" runat="server"><ItemTemplate><a href="Per_Search_JobType.aspx?JobType=<%# DataBinder.Eval(Container.DataItem, "Jid") %>"><%# DataBinder.Eval(Container.DataItem, "cnJobName") %></a> <%# DataBinder.Eval(Container.DataItem, "enJobName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Trade" runat="server"><ItemTemplate><a href="Per_Search_Trade.aspx?Trade=<%# DataBinder.Eval(Container.DataItem, "Tid") %>"><%# DataBinder.Eval(Container.DataItem, "cnName") %></a> <%# DataBinder.Eval(Container.DataItem, "enName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Place" runat="server"><ItemTemplate><a href="Per_Search_Place.aspx?WorkPlace=<%# DataBinder.Eval(Container.DataItem, "Pid") %>"><%# DataBinder.Eval(Container.DataItem, "cnPlaceName") %></a> <%# DataBinder.Eval(Container.DataItem, "enPlaceName") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
