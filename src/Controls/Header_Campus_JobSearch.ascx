<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header_Campus_JobSearch" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/Campus/Index.aspx") %>">校园首页</a> <a href="<%= ResolveUrl("~/Campus/Info.aspx") %>">校园资讯</a> <a href="<%= ResolveUrl("~/Campus/Student.aspx") %>">学生</a> <a href="<%= ResolveUrl("~/Campus/JobSearch.aspx") %>">校园招聘</a> <a href="<%= ResolveUrl("~/Campus/School_List.aspx") %>">学校</a> <a href="<%= ResolveUrl("~/Campus/UserCenter.aspx") %>">会员中心</a></div>
