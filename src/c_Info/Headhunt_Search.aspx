<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Info.Headhunt_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Info_Headhunt" Src="~/C_Controls/Header_Info_Headhunt.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Info_Headhunt id="uc_Header_Info_Headhunt" runat="server"/>
<div><%= pub_Subid %> <%= pub_TypeName %></div>
<asp:DropDownList id="ddl_Classid" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList> <input type="text" id="Key" name="Key"/> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Headhunt_Search.aspx?Classid='+document.Form1.ddl_Classid.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Info_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <a href='Headhunt_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Headhunt_List.aspx?Classid=<%# DataBinder.Eval(Container.DataItem, "TypeSubid") %>'><%# DataBinder.Eval(Container.DataItem, "TypeName") %></a> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_List" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <a href='Headhunt_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Headhunt_List.aspx?Classid=<%# DataBinder.Eval(Container.DataItem, "TypeSubid") %>'><%# DataBinder.Eval(Container.DataItem, "TypeName") %></a> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "Author") %> <%# DataBinder.Eval(Container.DataItem, "Hits") %></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
