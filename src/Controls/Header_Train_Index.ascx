<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header_Train_Index" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/Train/Index.aspx") %>">培训首页</a> <a href="<%= ResolveUrl("~/Train/Lesson.aspx") %>">培训课程</a> <a href="<%= ResolveUrl("~/Train/Teacher.aspx") %>">培训讲师</a> <a href="<%= ResolveUrl("~/Train/Download.aspx") %>">课件下载</a> <a href="<%= ResolveUrl("~/Train/Train.aspx") %>">培训机构</a> <a href="<%= ResolveUrl("~/Train/UserCenter.aspx") %>">会员中心</a></div>
