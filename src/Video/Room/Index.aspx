<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Room.Index" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_WebDomain %> <%= pub_CompanyName %> <%= pub_RoomName %></div>
</form></body></html>
