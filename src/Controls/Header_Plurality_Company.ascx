<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header_Plurality_Company" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/Plurality/Person.aspx") %>">兼职职位</a> <a href="<%= ResolveUrl("~/Plurality/Company.aspx") %>">兼职人才</a></div>
