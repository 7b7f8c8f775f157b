<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Right_Company_Basic" %>
<div><%= pub_Comid %></div>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Department.aspx">部门管理</a> <a href="Com_Picture_Logo.aspx">企业标志</a> <a href="Com_Picture_Cert.aspx">营业执照</a> <a href="Com_Mail_Template.aspx">回复邮件模板</a> <a href="Com_Template.aspx">企业模板</a></div>
