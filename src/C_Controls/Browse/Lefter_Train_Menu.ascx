<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Browse.Lefter_Train_Menu" %>
<div><%= pub_Traid %></div>
<div><a href="Index.aspx?Traid=<%= pub_Traid %>">机构首页</a> <a href="LessonList.aspx?Traid=<%= pub_Traid %>">培训课程</a> <a href="TeacherList.aspx?Traid=<%= pub_Traid %>">培训讲师</a> <a href="DownloadList.aspx?Traid=<%= pub_Traid %>">课件下载</a> <a href="LessonApply.aspx?Traid=<%= pub_Traid %>">培训需求</a></div>
