<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_Account" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Account" Src="~/C_Controls/Right_Person_Account.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<uc2:Right_Person_Account id="uc_Right_Person_Account" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_Account" runat="server" OnItemDataBound="Account_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "ClientIp") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <%# DataBinder.Eval(Container.DataItem, "LetterNum") %> <%# DataBinder.Eval(Container.DataItem, "SearcherNum") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <asp:Label id="lbl_UserLevel" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
