<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Job_ReadInvite" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:Label id="lbl_CompanyName" runat="server"/>
<asp:Label id="lbl_InterviewDate" runat="server"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_ChatPhone" runat="server"/>
<asp:Label id="lbl_ChatAddr" runat="server"/>
<asp:Label id="lbl_ChatDesc" runat="server"/>
<asp:Label id="lbl_UpdateDate" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
