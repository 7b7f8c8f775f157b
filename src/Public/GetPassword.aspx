<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Public.GetPassword" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_UserType" runat="server"><asp:ListItem Value="person">个人会员</asp:ListItem><asp:ListItem Value="company">企业会员</asp:ListItem><asp:ListItem Value="train">培训机构</asp:ListItem><asp:ListItem Value="campus">院校会员</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_UserType" runat="server" ControlToValidate="ddl_UserType" ErrorMessage="UserType" Display="Dynamic"/>
用户名 <asp:TextBox id="txt_Username" runat="server"/>
注册邮箱 <asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="请输入用户名" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="请输入邮箱" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="邮箱格式不正确" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="取回密码" OnClick="btn_Submit_Click"/>
</form></body></html>
