<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Apply_Read" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Apply" runat="server" OnItemDataBound="Apply_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "Type") %> <%# DataBinder.Eval(Container.DataItem, "UserType") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "TrainDesc") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Mt") %> <%# DataBinder.Eval(Container.DataItem, "Address") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_Type" runat="server"/> <asp:Label id="lbl_Mans" runat="server"/> <asp:Label id="lbl_TrainDesc" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
