<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Template.Headhunt_JobSearch" %>
<html><head><title>Headhunt_JobSearch</title></head><body>
<form id="Form1" runat="server">
<asp:DataList id="lit_Job_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <a href='../../c_Headhunt/Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<input type="text" id="Key" name="Key"/> <input type="button" id="btn_SearchJob" value="搜索职位" onclick="window.open('../../c_Headhunt/Job_Search.aspx?Trade='+document.Form1.ddl_Trade.value+'&amp;WorkPlace='+document.Form1.ddl_WorkPlace.value+'&amp;PublishDate='+document.Form1.ddl_PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value))"/>
</form></body></html>
