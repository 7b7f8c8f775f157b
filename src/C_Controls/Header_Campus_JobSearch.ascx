<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header_Campus_JobSearch" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/c_Campus/Index.aspx") %>">校园首页</a> <a href="<%= ResolveUrl("~/c_Campus/Info.aspx") %>">校园资讯</a> <a href="<%= ResolveUrl("~/c_Campus/Student.aspx") %>">学生</a> <a href="<%= ResolveUrl("~/c_Campus/JobSearch.aspx") %>">校园招聘</a> <a href="<%= ResolveUrl("~/c_Campus/School_List.aspx") %>">学校</a> <a href="<%= ResolveUrl("~/c_Campus/UserCenter.aspx") %>">会员中心</a></div>
