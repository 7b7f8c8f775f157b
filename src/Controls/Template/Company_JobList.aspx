<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Company_JobList" %>
<html><head><title>Company_JobList</title></head><body>
<form id="Form1" runat="server">
<asp:DataList id="lit_JobList" runat="server" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href="../../Html/JobDetail/<%# DataBinder.Eval(Container.DataItem, "Jobid") %>.html" target="_top"><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> 浏览 <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_EndDate" runat="server"/> <asp:Label id="lbl_Mans" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
</form></body></html>
