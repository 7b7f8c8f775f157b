<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Resume_ReadAccept" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Resume" Src="~/C_Controls/Right_Company_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Resume id="uc_Right_Company_Resume" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Label id="lbl_Realname" runat="server"/>
<asp:Label id="lbl_ResumeLanguage" runat="server"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_Letter" runat="server"/>
<asp:Label id="lbl_ApplyClick" runat="server"/>
<asp:Label id="lbl_ApplyDate" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
