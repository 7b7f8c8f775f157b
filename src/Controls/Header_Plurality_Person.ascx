<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Header_Plurality_Person" %>
<div><%= pub_WebName %> <%= pub_WebDomain %> <%= pub_WebUrl %></div>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WebList_Changed"></asp:DropDownList>
