<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Company_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Company" Src="~/Controls/Header_Video_Company.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Company" Src="~/Controls/Login_Video_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Company id="uc_Header_Video_Company" runat="server"/>
<uc2:Login_Video_Company id="uc_Login_Video_Company" runat="server"/>
<div><%= pub_WebDomain %></div>
<input type="text" id="Key" name="Key"/> <select id="PublishDate" name="PublishDate"><option value="0">不限</option><option value="1">1</option><option value="3">3</option><option value="7">7</option><option value="15">15</option><option value="30">30</option><option value="60">60</option><option value="90">90</option></select> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Company_Search.aspx?PublishDate='+document.Form1.PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Company" runat="server" OnItemDataBound="Video_Company_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='Company_Play.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_TradeNew" runat="server"/> <asp:Label id="lbl_LocusNew" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
