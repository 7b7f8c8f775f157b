<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Headhunt_JobSearch" %>
<html><head><title>Headhunt_JobSearch</title></head><body>
<form id="Form1" runat="server">
<asp:DataList id="lit_Job_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
</form></body></html>
