<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Login_Headhunt_Company" %>
<asp:Panel id="pan_UserInfo" runat="server"></asp:Panel>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="Login" OnClick="ibn_Login_Click"/>
<asp:Panel id="pan_UserLogin" runat="server"></asp:Panel>
<asp:Label id="lbl_Username" runat="server"/>
