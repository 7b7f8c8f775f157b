<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header" %>
<div><a href="<%= pub_WebUrl %>"><%= pub_WebName %></a> <%= pub_WebDomain %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"><asp:ListItem Value="">切换站点</asp:ListItem></asp:DropDownList>
