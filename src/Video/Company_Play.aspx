<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Company_Play" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Company" Src="~/Controls/Header_Video_Company.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Company" Src="~/Controls/Login_Video_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Company id="uc_Header_Video_Company" runat="server"/>
<uc2:Login_Video_Company id="uc_Login_Video_Company" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Comid %> <%= pub_CompanyName %> <%= pub_VideoUrl %></div>
<asp:DataList id="lit_Video_Play" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<asp:DataList id="lit_JobList" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
