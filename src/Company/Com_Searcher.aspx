<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Searcher" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<a href="Com_Searcher_Add.aspx">新增搜索器</a>
<asp:DataList id="lit_Searcher" runat="server" DataKeyField="Mid" OnItemDataBound="Searcher_ItemDataBound" OnItemCommand="Searcher_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "SearchName") %> <a href="Com_ResumeAgent_Bespeak.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">订阅</a> <%# DataBinder.Eval(Container.DataItem, "AgentFlag") %> <%# DataBinder.Eval(Container.DataItem, "AcceptMail") %> <%# DataBinder.Eval(Container.DataItem, "MaxNum") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Agent" runat="server"/> <asp:LinkButton id="btn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
