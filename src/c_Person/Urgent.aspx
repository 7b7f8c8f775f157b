<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Urgent" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Urgent" Src="~/C_Controls/Header_Person_Urgent.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Urgent id="uc_Header_Person_Urgent" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_Urgent" runat="server" OnItemDataBound="Job_Urgent_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "AsTalk") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_MonthPay" runat="server"/></ItemTemplate></asp:DataList> <a href='Urgent_List.aspx'>更多</a>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
