<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Company_Service" %>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Service.aspx">会员服务</a> <a href="Com_Service_Apply.aspx">申请服务</a> <a href="Com_Service_NetPay.aspx">在线支付</a></div>
