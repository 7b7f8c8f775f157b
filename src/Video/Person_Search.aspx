<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Person_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Person" Src="~/Controls/Header_Video_Person.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Person" Src="~/Controls/Login_Video_Person.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Person id="uc_Header_Video_Person" runat="server"/>
<uc2:Login_Video_Person id="uc_Login_Video_Person" runat="server"/>
<div><%= pub_WebDomain %></div>
<input type="text" id="Key" name="Key"/> <select id="PublishDate" name="PublishDate"><option value="0">不限</option><option value="1">1</option><option value="3">3</option><option value="7">7</option><option value="15">15</option><option value="30">30</option><option value="60">60</option><option value="90">90</option></select> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Person_Search.aspx?PublishDate='+document.Form1.PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Person" runat="server" OnItemDataBound="Video_Person_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <a href='Person_Play.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>'><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <asp:Label id="lbl_SexNew" runat="server"/> <asp:Label id="lbl_DegreeNew" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
