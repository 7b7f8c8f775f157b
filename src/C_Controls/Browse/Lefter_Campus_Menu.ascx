<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Browse.Lefter_Campus_Menu" %>
<div><%= pub_Camid %></div>
<div><a href="Index.aspx?Camid=<%= pub_Camid %>">学校首页</a> <a href="InfoList.aspx?Camid=<%= pub_Camid %>">校园资讯</a> <a href="StudentList.aspx?Camid=<%= pub_Camid %>">学生</a></div>
