<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Template.JobDetail_Contact" %>
<html><head><title>JobDetail_Contact</title></head><body>
<form id="Form1" runat="server">
<asp:Panel id="pan_Contact" runat="server"><asp:Label id="lbl_Linkman" runat="server"/><asp:Label id="lbl_Phone" runat="server"/><asp:Label id="lbl_Fax" runat="server"/><asp:Label id="lbl_Email" runat="server"/><asp:Label id="lbl_WebSite" runat="server"/><asp:Label id="lbl_PostCode" runat="server"/><asp:Label id="lbl_TestAddress" runat="server"/><asp:Label id="lbl_Address" runat="server"/></asp:Panel>
<asp:Panel id="pan_Login" runat="server"><a href="../../c_Person/Login.aspx" target="_top">登录后查看联系方式</a></asp:Panel>
</form></body></html>
