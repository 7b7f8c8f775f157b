<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left2" %>
<html><head><title>企业管理</title></head><body>
<div><%= pub_Subid %></div>
<div>企业管理</div>
<a href="../Company_All.aspx" target="main">Company_All</a><br/>
<a href="../Company_Vip.aspx" target="main">Company_Vip</a><br/>
<a href="../Company_Free.aspx" target="main">Company_Free</a><br/>
<a href="../Company_Search.aspx" target="main">Company_Search</a><br/>
<a href="../Company_Auditing.aspx" target="main">Company_Auditing</a><br/>
<a href="../Company_VipTerm.aspx" target="main">Company_VipTerm</a><br/>
<a href="../Company_FreeTerm.aspx" target="main">Company_FreeTerm</a><br/>
<a href="../Company_Service_Apply.aspx" target="main">Company_Service_Apply</a><br/>
<a href="../Company_Service_Up.aspx" target="main">Company_Service_Up</a><br/>
<a href="../Company_NetPay.aspx" target="main">Company_NetPay</a><br/>
</body></html>
