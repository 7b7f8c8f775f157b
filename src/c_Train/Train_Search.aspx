<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Train_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Train" Src="~/C_Controls/Header_Train_Train.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Train id="uc_Header_Train_Train" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:DataList id="lit_Train_Commend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/Index.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'><%# DataBinder.Eval(Container.DataItem, "TrainName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_TrainList" runat="server" OnItemDataBound="TrainList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/Index.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'><%# DataBinder.Eval(Container.DataItem, "TrainName") %></a> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_Locus" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
