<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Video_ReadInvite" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Video" Src="~/C_Controls/Right_Person_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<uc2:Right_Person_Video id="uc_Right_Person_Video" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:Label id="lbl_CompanyName" runat="server"/>
<asp:Label id="lbl_InterviewDate" runat="server"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:Label id="lbl_RoomName" runat="server"/>
<asp:Label id="lbl_Password" runat="server"/>
<asp:Label id="lbl_BeginTime" runat="server"/>
<asp:Label id="lbl_EndTime" runat="server"/>
<asp:Label id="lbl_ChatDesc" runat="server"/>
<asp:Label id="lbl_UpdateDate" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
