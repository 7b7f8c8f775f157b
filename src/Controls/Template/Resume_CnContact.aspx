<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Resume_CnContact" %>
<html><head><title>Resume_CnContact</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Contact1" runat="server"/>
<asp:Label id="lbl_Contact2" runat="server"/>
<asp:Label id="lbl_Contact3" runat="server"/>
<asp:Label id="lbl_Email" runat="server"/>
<asp:Label id="lbl_HomePage" runat="server"/>
<asp:Label id="lbl_PostCode" runat="server"/>
<asp:Label id="lbl_Address" runat="server"/>
<asp:Panel id="pan_ViewContact" runat="server"></asp:Panel>
<asp:Panel id="pan_ViewLogin" runat="server"></asp:Panel>
<asp:Panel id="pan_ViewDownload" runat="server"></asp:Panel>
<asp:Panel id="pan_ViewLost" runat="server"></asp:Panel>
<asp:ImageButton id="img_Download" runat="server" AlternateText="Download" OnClick="img_Download_Click"/>
</form></body></html>
