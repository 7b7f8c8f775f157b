<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.Per_Account" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DataList id="lit_Account" runat="server" OnItemDataBound="Account_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "ClientIp") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <%# DataBinder.Eval(Container.DataItem, "LetterNum") %> <%# DataBinder.Eval(Container.DataItem, "SearcherNum") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <asp:Label id="lbl_UserLevel" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
