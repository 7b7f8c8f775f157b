<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_ResumeAgent" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_ResumeAgent.aspx">简历订阅</a> <a href="Com_Searcher.aspx">搜索器</a> <a href="Com_Searcher_Add.aspx">新增搜索器</a></div>
