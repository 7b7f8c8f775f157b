<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_Searcher" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Search" Src="~/C_Controls/Header_Person_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Search id="uc_Header_Person_Search" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_Searcher" runat="server" DataKeyField="Mid" OnItemDataBound="Searcher_ItemDataBound" OnItemCommand="Searcher_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "SearchName") %> <%# DataBinder.Eval(Container.DataItem, "AgentFlag") %> <%# DataBinder.Eval(Container.DataItem, "AcceptMail") %> <%# DataBinder.Eval(Container.DataItem, "MaxNum") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Agent" runat="server"/> <asp:LinkButton id="btn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <a href="Per_Searcher_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">Update</a></ItemTemplate></asp:DataList>
<a href="Per_Searcher_Add.aspx">新增搜索器</a>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
