<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Login_Headhunt_Person" %>
<asp:Panel id="pan_UserInfo" runat="server"></asp:Panel>
<asp:TextBox id="txt_Username" runat="server"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="Login" OnClick="ibn_Login_Click" ValidationGroup="Login_Headhunt_Person"/>
<asp:Panel id="pan_UserLogin" runat="server"></asp:Panel>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic" ValidationGroup="Login_Headhunt_Person"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic" ValidationGroup="Login_Headhunt_Person"/>
<asp:ValidationSummary id="vas_Login" runat="server" ValidationGroup="Login_Headhunt_Person"/>
<asp:Label id="lbl_Username" runat="server"/>
