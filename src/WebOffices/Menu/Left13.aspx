<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left13" %>
<html><head><title>信息采集</title></head><body>
<div>信息采集</div>
<a href="../Collection_Job.aspx" target="main">Collection_Job</a><br/>
<a href="../Collection_Info.aspx" target="main">Collection_Info</a><br/>
</body></html>
