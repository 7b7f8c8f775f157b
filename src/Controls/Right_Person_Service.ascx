<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Right_Person_Service" %>
<div><a href="../Person/Per_Advance.aspx">高级人才推荐</a> <a href="../Person/Per_Showme.aspx">个人自荐</a> <a href="../Person/Per_JobAgent.aspx">职位订阅</a></div>
