<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header_Train_User" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/c_Train/Index.aspx") %>">培训首页</a> <a href="<%= ResolveUrl("~/c_Train/Lesson.aspx") %>">培训课程</a> <a href="<%= ResolveUrl("~/c_Train/Teacher.aspx") %>">培训讲师</a> <a href="<%= ResolveUrl("~/c_Train/Download.aspx") %>">课件下载</a> <a href="<%= ResolveUrl("~/c_Train/Train.aspx") %>">培训机构</a> <a href="<%= ResolveUrl("~/c_Train/UserCenter.aspx") %>">会员中心</a></div>
