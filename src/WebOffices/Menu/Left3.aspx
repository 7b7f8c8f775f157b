<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left3" %>
<html><head><title>个人管理</title></head><body>
<div>个人管理</div>
<a href="../Person_All.aspx" target="main">Person_All</a><br/>
<a href="../Person_Resume.aspx" target="main">Person_Resume</a><br/>
<a href="../Person_Advance.aspx" target="main">Person_Advance</a><br/>
<a href="../Person_Showme.aspx" target="main">Person_Showme</a><br/>
<a href="../Person_Search.aspx" target="main">Person_Search</a><br/>
<a href="../Person_Resume_Search.aspx" target="main">Person_Resume_Search</a><br/>
<a href="../Person_Resume_SearchResult.aspx" target="main">Person_Resume_SearchResult</a><br/>
<a href="../Person_Auditing.aspx" target="main">Person_Auditing</a><br/>
<a href="../Person_Resume_Auditing.aspx" target="main">Person_Resume_Auditing</a><br/>
<a href="../Person_Advance_Auditing.aspx" target="main">Person_Advance_Auditing</a><br/>
<a href="../Person_Showme_Auditing.aspx" target="main">Person_Showme_Auditing</a><br/>
</body></html>
