<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Resume_ReadAccept" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_Realname" runat="server"/>
<asp:Label id="lbl_ResumeLanguage" runat="server"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_Letter" runat="server"/>
<asp:Label id="lbl_ApplyClick" runat="server"/>
<asp:Label id="lbl_ApplyDate" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
