<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Resume_EnContact" %>
<html><head><title>Resume_EnContact</title></head><body>
<form id="Form1" runat="server">
<asp:Panel id="pan_ViewContact" runat="server"><table><asp:Label id="lbl_Contact1" runat="server"/><asp:Label id="lbl_Contact2" runat="server"/><asp:Label id="lbl_Contact3" runat="server"/><asp:Label id="lbl_Email" runat="server"/><asp:Label id="lbl_HomePage" runat="server"/><asp:Label id="lbl_PostCode" runat="server"/><asp:Label id="lbl_Address" runat="server"/></table></asp:Panel>
<asp:Panel id="pan_ViewLogin" runat="server">登录企业会员后可查看联系方式 <a href="../../Company/Login.aspx" target="_top">企业登录</a></asp:Panel>
<asp:Panel id="pan_ViewDownload" runat="server"><asp:ImageButton id="img_Download" runat="server" AlternateText="Download" OnClick="img_Download_Click"/></asp:Panel>
<asp:Panel id="pan_ViewLost" runat="server">您的简历下载数已用完或服务已到期，不能查看联系方式</asp:Panel>
</form></body></html>
