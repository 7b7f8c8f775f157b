<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Service_Receive" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Service" Src="~/C_Controls/Right_Company_Service.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Service id="uc_Right_Company_Service" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Panel id="pan_Succeed" runat="server">支付成功，您购买的服务已开通。</asp:Panel>
<asp:Panel id="pan_Lost" runat="server">支付未完成，您购买的服务尚未开通。</asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
