<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Browse.InfoDetail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/C_Controls/Browse/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Campus_Menu" Src="~/C_Controls/Browse/Lefter_Campus_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_Title %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<uc2:Lefter_Campus_Menu id="uc_Lefter_Campus_Menu" runat="server"/>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_SchoolName %> <%= pub_Subid %></div>
<asp:DataList id="lit_InfoDetail" runat="server" OnItemDataBound="InfoDetail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Content") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "PictureUrl") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <asp:Label id="lbl_PictureUrl" runat="server"/> <asp:Label id="lbl_Content" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
