<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Plurality" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Plurality_Publish.aspx">发布兼职</a> <a href="Com_Plurality_Manage.aspx">兼职管理</a> <a href="Com_Plurality_Search.aspx">搜索兼职</a></div>
