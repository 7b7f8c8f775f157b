<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Job_ReadInvite" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_CompanyName" runat="server"/>
<asp:Label id="lbl_InterviewDate" runat="server"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_ChatPhone" runat="server"/>
<asp:Label id="lbl_ChatAddr" runat="server"/>
<asp:Label id="lbl_ChatDesc" runat="server"/>
<asp:Label id="lbl_UpdateDate" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
