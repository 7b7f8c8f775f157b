<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Company_JobNew" %>
<html><head><title>Company_JobNew</title></head><body>
<form id="Form1" runat="server">
<asp:DataList id="lit_JobNew" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href="../../Html/JobDetail/<%# DataBinder.Eval(Container.DataItem, "Jobid") %>.html" target="_top"><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
</form></body></html>
