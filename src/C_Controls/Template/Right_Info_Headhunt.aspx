<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Template.Right_Info_Headhunt" %>
<html><head><title>Right_Info_Headhunt</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_Classid" runat="server"></asp:DropDownList>
<asp:DataList id="lit_Info_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_Best" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
</form></body></html>
