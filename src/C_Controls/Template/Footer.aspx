<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Template.Footer" %>
<html><head><title>Footer</title></head><body>
<form id="Form1" runat="server">
<asp:DataList id="lit_Footer" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "WebName") %> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %> <%# DataBinder.Eval(Container.DataItem, "CopyRight") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Msn") %> <%# DataBinder.Eval(Container.DataItem, "Address") %> <%# DataBinder.Eval(Container.DataItem, "PostCode") %> <%# DataBinder.Eval(Container.DataItem, "IcpCode") %></ItemTemplate></asp:DataList>
</form></body></html>
