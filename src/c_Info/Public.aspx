<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Info.Public" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><a href="Employment.aspx">职场资讯</a> <a href="Hr.aspx">人力资源</a> <a href="Campus.aspx">校园资讯</a> <a href="Headhunt.aspx">猎头资讯</a> <a href="Train.aspx">培训资讯</a> <a href="Public.aspx">公共资讯</a></div>
<div><%= pub_Subid %> <%= pub_TypeName %></div>
<asp:DropDownList id="ddl_Classid" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList> <input type="text" id="Key" name="Key"/> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Public_Search.aspx?Classid='+document.Form1.ddl_Classid.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Info_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <a href='Public_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Public.aspx?Classid=<%# DataBinder.Eval(Container.DataItem, "TypeSubid") %>'><%# DataBinder.Eval(Container.DataItem, "TypeName") %></a> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_List" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <a href='Public_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Public.aspx?Classid=<%# DataBinder.Eval(Container.DataItem, "TypeSubid") %>'><%# DataBinder.Eval(Container.DataItem, "TypeName") %></a> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "Author") %> <%# DataBinder.Eval(Container.DataItem, "Hits") %></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
