<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Job_Report" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:DataList id="lit_JobList" runat="server" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href="../Html/JobDetail/<%# DataBinder.Eval(Container.DataItem, "Jobid") %>.html"><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "JobNo") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <%# DataBinder.Eval(Container.DataItem, "Department") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "JobFlag") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "SendNum") %> <%# DataBinder.Eval(Container.DataItem, "BestFlag") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_AcceptNum" runat="server"/> <asp:Label id="lbl_Interview" runat="server"/> <asp:Label id="lbl_ChatSign" runat="server"/> <asp:Label id="lbl_ResultSign" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
