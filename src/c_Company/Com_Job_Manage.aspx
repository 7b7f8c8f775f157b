<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Job_Manage" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Job" Src="~/C_Controls/Right_Company_Job.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Job id="uc_Right_Company_Job" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Refresh" runat="server" Text="Refresh" OnClick="btn_Refresh_Click"/>
<asp:Button id="btn_Publish" runat="server" Text="Publish" OnClick="btn_Publish_Click"/>
<asp:Button id="btn_Open" runat="server" Text="Open" OnClick="btn_Open_Click"/>
<asp:Button id="btn_Close" runat="server" Text="Close" OnClick="btn_Close_Click"/>
<a href="Com_Job_Publish.aspx">发布职位</a>
<asp:DataList id="lit_JobList" runat="server" DataKeyField="Jobid" OnItemDataBound="JobList_ItemDataBound" OnItemCommand="JobList_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href="../Html/JobDetail/<%# DataBinder.Eval(Container.DataItem, "Jobid") %>.html"><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <a href="Com_Job_Update.aspx?Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>">修改</a> <%# DataBinder.Eval(Container.DataItem, "JobNo") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <%# DataBinder.Eval(Container.DataItem, "Department") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "JobFlag") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "SendNum") %> <%# DataBinder.Eval(Container.DataItem, "BestFlag") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <asp:Label id="lbl_JobFlag" runat="server"/> <asp:Label id="lbl_EndDate" runat="server"/> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <asp:CheckBox id="chk_Jobid" runat="server"/> <asp:LinkButton id="cmd_Copy" runat="server" CommandName="Copy" Text="Copy" CausesValidation="false"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
