<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header_Video_Index" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/c_Video/Index.aspx") %>">视频首页</a> <a href="<%= ResolveUrl("~/c_Video/Company.aspx") %>">企业视频</a> <a href="<%= ResolveUrl("~/c_Video/Person.aspx") %>">个人视频</a> <a href="<%= ResolveUrl("~/c_Video/Train.aspx") %>">培训视频</a> <a href="<%= ResolveUrl("~/c_Video/Room_List.aspx") %>">视频面试</a></div>
