<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Menu.Left12" %>
<html><head><title>其他管理</title></head><body>
<div><%= pub_Subid %></div>
<div>其他管理</div>
<a href="../Other_Ads.aspx" target="main">Other_Ads</a><br/>
<a href="../Other_Ads_Update.aspx" target="main">Other_Ads_Update</a><br/>
<a href="../Other_Friend.aspx" target="main">Other_Friend</a><br/>
<a href="../Other_Friend_Update.aspx" target="main">Other_Friend_Update</a><br/>
<a href="../Other_Link.aspx" target="main">Other_Link</a><br/>
<a href="../Other_Link_Update.aspx" target="main">Other_Link_Update</a><br/>
<a href="../Other_Feedback.aspx" target="main">Other_Feedback</a><br/>
<a href="../Other_SendMail.aspx" target="main">Other_SendMail</a><br/>
</body></html>
