<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Header" %>
<html><head><title>Header</title></head><body>
<div><%= pub_Subid %></div>
<a href="Right.aspx" target="main">Right</a> | <a href="Menu/Left1.aspx" target="left">系统设置</a> | <a href="Menu/Left2.aspx" target="left">企业管理</a> | <a href="Menu/Left3.aspx" target="left">个人管理</a> | <a href="Menu/Left4.aspx" target="left">校园管理</a> | <a href="Menu/Left5.aspx" target="left">培训管理</a> | <a href="Menu/Left6.aspx" target="left">职位管理</a> | <a href="Menu/Left7.aspx" target="left">视频管理</a> | <a href="Menu/Left8.aspx" target="left">猎头管理</a> | <a href="Menu/Left9.aspx" target="left">兼职管理</a> | <a href="Menu/Left10.aspx" target="left">资讯管理</a> | <a href="Menu/Left11.aspx" target="left">信息采集</a> | <a href="Menu/Left12.aspx" target="left">其他管理</a> | <a href="Logout.aspx" target="_top">Logout</a>
</body></html>
