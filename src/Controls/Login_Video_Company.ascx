<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Login_Video_Company" %>
<asp:Panel id="pan_UserInfo" runat="server"><asp:Label id="lbl_Username" runat="server"/> <a href="<%= ResolveUrl("~/Company/UserCenter.aspx") %>">会员中心</a> <a href="<%= ResolveUrl("~/Company/Logout.aspx") %>">退出</a></asp:Panel>
<asp:Panel id="pan_UserLogin" runat="server">
用户名 <asp:TextBox id="txt_Username" runat="server"/>
密码 <asp:TextBox id="txt_Password" runat="server" TextMode="Password"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="登录" OnClick="ibn_Login_Click" ValidationGroup="Login_Video_Company"/>
<a href="<%= ResolveUrl("~/Company/Register.aspx") %>">注册</a> <a href="<%= ResolveUrl("~/Public/GetPassword.aspx") %>">忘记密码</a>
</asp:Panel>
