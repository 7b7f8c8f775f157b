<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Report" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Job_Report.aspx">职位统计</a></div>
