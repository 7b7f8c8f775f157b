<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left1" %>
<html><head><title>系统设置</title></head><body>
<div>系统设置</div>
<a href="../System_Base.aspx" target="main">System_Base</a><br/>
<a href="../System_Other.aspx" target="main">System_Other</a><br/>
<a href="../System_Trade.aspx" target="main">System_Trade</a><br/>
<a href="../System_JobType.aspx" target="main">System_JobType</a><br/>
<a href="../System_Specialty.aspx" target="main">System_Specialty</a><br/>
<a href="../System_Place.aspx" target="main">System_Place</a><br/>
<a href="../System_HtmlUpdate.aspx" target="main">System_HtmlUpdate</a><br/>
<a href="../System_JobAgent.aspx" target="main">System_JobAgent</a><br/>
<a href="../System_ResumeAgent.aspx" target="main">System_ResumeAgent</a><br/>
</body></html>
