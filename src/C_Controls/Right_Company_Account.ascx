<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Account" %>
<div><%= pub_Comid %></div>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Account.aspx">帐号信息</a> <a href="Com_Account_Basic.aspx">基本资料</a> <a href="Com_Account_Password.aspx">修改密码</a></div>
