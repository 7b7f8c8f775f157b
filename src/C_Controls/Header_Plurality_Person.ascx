<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Header_Plurality_Person" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Subid %> <%= pub_LogoUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
<div><a href="<%= ResolveUrl("~/c_Plurality/Person.aspx") %>">兼职职位</a> <a href="<%= ResolveUrl("~/c_Plurality/Company.aspx") %>">兼职人才</a></div>
