<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Company" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Company" Src="~/Controls/Header_Video_Company.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Company" Src="~/Controls/Login_Video_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Company id="uc_Header_Video_Company" runat="server"/>
<uc2:Login_Video_Company id="uc_Login_Video_Company" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "LinkName") %> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Company" runat="server" OnItemDataBound="Video_Company_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Trade" runat="server"/> <asp:Label id="lbl_Locus" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_CompanyNew" runat="server" OnItemDataBound="Video_CompanyNew_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_TradeNew" runat="server"/> <asp:Label id="lbl_LocusNew" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
