<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Login_Video_Person" %>
<asp:Panel id="pan_UserInfo" runat="server"><asp:Label id="lbl_Username" runat="server"/> <a href="<%= ResolveUrl("~/Person/UserCenter.aspx") %>">会员中心</a> <a href="<%= ResolveUrl("~/Person/Logout.aspx") %>">退出</a></asp:Panel>
<asp:Panel id="pan_UserLogin" runat="server">
用户名 <asp:TextBox id="txt_Username" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="请输入用户名" Display="None" ValidationGroup="Login_Video_Person"/>
密码 <asp:TextBox id="txt_Password" runat="server" TextMode="Password"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="请输入密码" Display="None" ValidationGroup="Login_Video_Person"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="登录" OnClick="ibn_Login_Click" ValidationGroup="Login_Video_Person"/>
<asp:ValidationSummary id="vas_Login" runat="server" ShowMessageBox="True" ShowSummary="False" ValidationGroup="Login_Video_Person"/>
<a href="<%= ResolveUrl("~/Resume/Register.aspx") %>">注册</a> <a href="<%= ResolveUrl("~/Public/GetPassword.aspx") %>">忘记密码</a>
</asp:Panel>
