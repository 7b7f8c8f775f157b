<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Resume" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Resume_Accept.aspx">收到的简历</a> <a href="Com_Resume_Interview.aspx">面试邀请</a> <a href="Com_Resume_Favorite.aspx">收藏的简历</a> <a href="Com_Resume_Database.aspx">人才库</a> <a href="Com_Resume_DbClass.aspx">人才库分类</a> <a href="Com_Resume_Download.aspx">下载的简历</a> <a href="Com_Resume_Recycle.aspx">回收站</a></div>
