<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Train" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Train" Src="~/Controls/Header_Train_Train.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Train id="uc_Header_Train_Train" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Train_Commend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/Index.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'><%# DataBinder.Eval(Container.DataItem, "TrainName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_TrainList" runat="server" OnItemDataBound="TrainList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/Index.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'><%# DataBinder.Eval(Container.DataItem, "TrainName") %></a> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_Locus" runat="server"/></ItemTemplate></asp:DataList> <a href="Train_List.aspx">更多</a>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
