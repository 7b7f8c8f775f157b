<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Public.UserAgreement" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<h3><%= pub_WebName %>（<%= pub_WebDomain %>）用户注册条款</h3>
<p>注册会员即表示您同意遵守本站的各项服务条款，保证所提交的资料真实有效，并对帐号下的一切行为负责。</p>
</form></body></html>
