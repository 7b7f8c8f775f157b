<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Browse.InfoList" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Browse/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Campus_Menu" Src="~/Controls/Browse/Lefter_Campus_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<uc2:Lefter_Campus_Menu id="uc_Lefter_Campus_Menu" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_SchoolName %> <%= pub_Camid %></div>
<asp:DataList id="lit_InfoList" runat="server" OnItemDataBound="InfoList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <a href='InfoDetail.aspx?Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Orderid" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
