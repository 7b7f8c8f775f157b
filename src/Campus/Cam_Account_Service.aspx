<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Account_Service" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Service" runat="server" OnItemDataBound="Service_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "UserLevel") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "StudentNum") %> <asp:Label id="lbl_UserSetting" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
