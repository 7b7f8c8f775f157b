<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.School_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<div><select id="sch_Property"><option value="0">不限</option><option value="1">高等院校</option><option value="2">高职学校</option><option value="3">中专学校</option><option value="4">职业技校</option><option value="5">培训机构</option><option value="6">其他</option></select> <input type="text" id="sch_Key"> <input type="button" value="搜索" onclick="location.href='School_Search.aspx?Property='+document.getElementById('sch_Property').value+'&amp;Key='+encodeURIComponent(document.getElementById('sch_Key').value)"></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_School_New" runat="server" OnItemDataBound="School_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='Browse/Index.aspx?Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>'><%# DataBinder.Eval(Container.DataItem, "SchoolName") %></a> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <asp:Label id="lbl_Locus" runat="server"/> <asp:Label id="lbl_Property" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
