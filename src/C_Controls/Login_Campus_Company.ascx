<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Login_Campus_Company" %>
<asp:Panel id="pan_UserInfo" runat="server"><asp:Label id="lbl_Username" runat="server"/> <a href="<%= ResolveUrl("~/c_Company/UserCenter.aspx") %>">会员中心</a> <a href="<%= ResolveUrl("~/c_Company/Logout.aspx") %>">退出</a></asp:Panel>
<asp:Panel id="pan_UserLogin" runat="server">
用户名 <asp:TextBox id="txt_Username" runat="server"/>
密码 <asp:TextBox id="txt_Password" runat="server" TextMode="Password"/>
<asp:ImageButton id="ibn_Login" runat="server" AlternateText="登录" OnClick="ibn_Login_Click" ValidationGroup="Login_Campus_Company"/>
<a href="<%= ResolveUrl("~/c_Company/Register.aspx") %>">注册</a> <a href="<%= ResolveUrl("~/c_Public/GetPassword.aspx") %>">忘记密码</a>
</asp:Panel>
