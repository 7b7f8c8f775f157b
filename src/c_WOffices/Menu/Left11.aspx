<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left11" %>
<html><head><title>信息采集</title></head><body>
<div><%= pub_Subid %></div>
<div>信息采集</div>
<a href="../Collection_Job.aspx" target="main">Collection_Job</a><br/>
<a href="../Collection_Info.aspx" target="main">Collection_Info</a><br/>
</body></html>
