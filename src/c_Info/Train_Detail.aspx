<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Info.Train_Detail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Info_Train" Src="~/C_Controls/Header_Info_Train.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_Title %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Info_Train id="uc_Header_Info_Train" runat="server"/>
<div><%= pub_WebName %> <%= pub_Subid %></div>
<asp:DropDownList id="ddl_Classid" runat="server"></asp:DropDownList>
<asp:DataList id="lit_Info_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_Best" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Detail" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "Author") %> <%# DataBinder.Eval(Container.DataItem, "NewFrom") %> <%# DataBinder.Eval(Container.DataItem, "Content") %> <%# DataBinder.Eval(Container.DataItem, "Hits") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
