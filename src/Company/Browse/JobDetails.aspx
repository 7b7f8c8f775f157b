<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Browse.JobDetails" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Search" Src="~/Controls/Browse/Header_Person_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Search id="uc_Header_Person_Search" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Comid %> <%= pub_CompanyName %></div>
<asp:DataList id="lit_JobName" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_JobList" runat="server" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_EndDate" runat="server"/> <asp:Label id="lbl_Mans" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:Label id="lbl_Trade" runat="server"/>
<asp:Label id="lbl_Property" runat="server"/>
<asp:Label id="lbl_Employee" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
