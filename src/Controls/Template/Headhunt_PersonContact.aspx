<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Headhunt_PersonContact" %>
<html><head><title>Headhunt_PersonContact</title></head><body>
<form id="Form1" runat="server">
<asp:Panel id="pan_Contact" runat="server">
<asp:Label id="lbl_Contact1" runat="server"/>
<asp:Label id="lbl_Contact2" runat="server"/>
<asp:Label id="lbl_Contact3" runat="server"/>
<asp:Label id="lbl_Email" runat="server"/>
<asp:Label id="lbl_Postcode" runat="server"/>
<asp:Label id="lbl_Address" runat="server"/>
</asp:Panel>
<asp:Panel id="pan_Login" runat="server"><a href="../../Company/Login.aspx" target="_blank">企业会员登录</a>后查看联系方式</asp:Panel>
<asp:Panel id="pan_Valid" runat="server">您的帐号不具有该权限或帐号已到期，暂时不能查看高级人才联系方式！</asp:Panel>
</form></body></html>
