<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header" %>
<div><a href="<%= pub_WebUrl %>"><%= pub_WebName %></a> <%= pub_WebDomain %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"><asp:ListItem Value="">切换站点</asp:ListItem></asp:DropDownList>
