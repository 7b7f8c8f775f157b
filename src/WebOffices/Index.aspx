<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Index" %>
<html><head><title><%= pub_WebName %></title></head>
<frameset rows="60,*,30"><frame name="top" src="Header.aspx"/>
<frameset cols="180,*"><frame name="left" src="Menu/Left1.aspx"/><frame name="main" src="Right.aspx"/></frameset>
<frame name="bottom" src="Footer.aspx"/></frameset></html>
