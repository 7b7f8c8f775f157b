<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.Urgent" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_Urgent" runat="server" OnItemDataBound="Job_Urgent_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='../Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <a href='../Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "AsTalk") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_MonthPay" runat="server"/></ItemTemplate></asp:DataList> <a href='Urgent_List.aspx'>更多</a>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
