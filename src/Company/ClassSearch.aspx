<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.ClassSearch" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Search_JobType" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jid") %> <a href="Com_Search_JobType.aspx?JobType=<%# DataBinder.Eval(Container.DataItem, "Jid") %>"><%# DataBinder.Eval(Container.DataItem, "cnJobName") %></a> <%# DataBinder.Eval(Container.DataItem, "enJobName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Trade" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Tid") %> <a href="Com_Search_Trade.aspx?Trade=<%# DataBinder.Eval(Container.DataItem, "Tid") %>"><%# DataBinder.Eval(Container.DataItem, "cnName") %></a> <%# DataBinder.Eval(Container.DataItem, "enName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Place" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pid") %> <a href="Com_Search_Place.aspx?WorkPlace=<%# DataBinder.Eval(Container.DataItem, "Pid") %>"><%# DataBinder.Eval(Container.DataItem, "cnPlaceName") %></a> <%# DataBinder.Eval(Container.DataItem, "enPlaceName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <a href="../Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <asp:Label id="lbl_CurrentJob" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
