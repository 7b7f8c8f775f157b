<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Plurality.Person" %>
<%@ Register TagPrefix="uc1" TagName="Header_Plurality_Person" Src="~/Controls/Header_Plurality_Person.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Plurality_Person id="uc_Header_Plurality_Person" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Job" runat="server" OnItemDataBound="Job_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pluid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <a href='Person_Detail.aspx?Pluid=<%# DataBinder.Eval(Container.DataItem, "Pluid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_JobProperty" runat="server"/></ItemTemplate></asp:DataList> <a href='Person_List.aspx'>更多</a>
<asp:DropDownList id="ddl_JobType" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Key" runat="server"/> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Person_Search.aspx?JobType='+document.Form1.ddl_JobType.value+'&amp;WorkPlace='+document.Form1.ddl_WorkPlace.value+'&amp;PublishDate='+document.Form1.ddl_PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.txt_Key.value)"/>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
