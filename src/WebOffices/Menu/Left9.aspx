<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Menu.Left9" %>
<html><head><title>兼职管理</title></head><body>
<div>兼职管理</div>
<a href="../Plurality_Company.aspx" target="main">Plurality_Company</a><br/>
<a href="../Plurality_Person.aspx" target="main">Plurality_Person</a><br/>
<a href="../Plurality_Company_Auditing.aspx" target="main">Plurality_Company_Auditing</a><br/>
<a href="../Plurality_Person_Auditing.aspx" target="main">Plurality_Person_Auditing</a><br/>
</body></html>
