<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Job" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Job_Publish.aspx">发布职位</a> <a href="Com_Job_Manage.aspx">职位管理</a> <a href="Com_Job_Template.aspx">职位模板</a> <a href="Com_Job_TemplateAdd.aspx">新增职位模板</a> <a href="Com_Job_Report.aspx">职位统计</a></div>
