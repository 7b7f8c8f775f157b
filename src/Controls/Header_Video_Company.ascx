<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header_Video_Company" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/Video/Index.aspx") %>">视频首页</a> <a href="<%= ResolveUrl("~/Video/Company.aspx") %>">企业视频</a> <a href="<%= ResolveUrl("~/Video/Person.aspx") %>">个人视频</a> <a href="<%= ResolveUrl("~/Video/Train.aspx") %>">培训视频</a> <a href="<%= ResolveUrl("~/Video/Room_List.aspx") %>">视频面试</a></div>
