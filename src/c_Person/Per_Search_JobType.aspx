<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_Search_JobType" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Search" Src="~/C_Controls/Header_Person_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Search id="uc_Header_Person_Search" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Label id="lbl_HeadPage" runat="server"/>
<asp:HyperLink id="hyl_HeadFirst" runat="server" Text="HeadFirst"/>
<asp:HyperLink id="hyl_HeadPrev" runat="server" Text="HeadPrev"/>
<asp:HyperLink id="hyl_HeadNext" runat="server" Text="HeadNext"/>
<asp:HyperLink id="hyl_HeadLast" runat="server" Text="HeadLast"/>
<asp:TextBox id="txt_HeadPageNo" runat="server"/>
<asp:Button id="btn_HeadGo" runat="server" Text="HeadGo" OnClick="btn_HeadGo_Click"/>
<asp:Label id="lbl_FootPage" runat="server"/>
<asp:HyperLink id="hyl_FootFirst" runat="server" Text="FootFirst"/>
<asp:HyperLink id="hyl_FootPrev" runat="server" Text="FootPrev"/>
<asp:HyperLink id="hyl_FootNext" runat="server" Text="FootNext"/>
<asp:HyperLink id="hyl_FootLast" runat="server" Text="FootLast"/>
<asp:TextBox id="txt_FootPageNo" runat="server"/>
<asp:Button id="btn_FootGo" runat="server" Text="FootGo" OnClick="btn_FootGo_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<asp:DataList id="lit_JobList" runat="server" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "Employee") %> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "AsTalk") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "JobDesc") %> <%# DataBinder.Eval(Container.DataItem, "TopFlag") %> <%# DataBinder.Eval(Container.DataItem, "TopDate") %> <%# DataBinder.Eval(Container.DataItem, "TopDays") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_MonthPay" runat="server"/> <asp:Label id="lbl_CompanyProperty" runat="server"/> <asp:Label id="lbl_CompanyEmployee" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_Mans" runat="server"/> <asp:Label id="lbl_JobDesc" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
