<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left1" %>
<html><head><title>系统设置</title></head><body>
<div><%= pub_Subid %></div>
<div>系统设置</div>
<a href="../System_Base.aspx" target="main">System_Base</a><br/>
<a href="../System_Other.aspx" target="main">System_Other</a><br/>
<a href="../System_HtmlUpdate.aspx" target="main">System_HtmlUpdate</a><br/>
<a href="../System_JobAgent.aspx" target="main">System_JobAgent</a><br/>
<a href="../System_ResumeAgent.aspx" target="main">System_ResumeAgent</a><br/>
<a href="../System_Manage.aspx" target="main">System_Manage</a><br/>
</body></html>
