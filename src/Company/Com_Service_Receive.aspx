<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Service_Receive" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Panel id="pan_Succeed" runat="server">支付成功，您购买的服务已开通。</asp:Panel>
<asp:Panel id="pan_Lost" runat="server">支付未完成，您购买的服务尚未开通。</asp:Panel>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
