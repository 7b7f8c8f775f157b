<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Other_Feedback_Detail" %>
<html><head><title>Other_Feedback_Detail</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DataList id="lit_Detail" runat="server" OnItemDataBound="Detail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "QQ") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Memo").ToString()) %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Type" runat="server"/> <asp:Label id="lbl_Memo" runat="server"/></ItemTemplate></asp:DataList>
</form></body></html>
