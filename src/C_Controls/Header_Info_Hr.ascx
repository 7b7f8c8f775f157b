<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header_Info_Hr" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/c_Info/Employment.aspx") %>">职场资讯</a> <a href="<%= ResolveUrl("~/c_Info/Hr.aspx") %>">人力资源</a> <a href="<%= ResolveUrl("~/c_Info/Campus.aspx") %>">校园资讯</a> <a href="<%= ResolveUrl("~/c_Info/Headhunt.aspx") %>">猎头资讯</a> <a href="<%= ResolveUrl("~/c_Info/Train.aspx") %>">培训资讯</a> <a href="<%= ResolveUrl("~/c_Info/Public.aspx") %>">公共资讯</a></div>
