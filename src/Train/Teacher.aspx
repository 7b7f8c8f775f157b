<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Teacher" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Teacher" Src="~/Controls/Header_Train_Teacher.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Teacher id="uc_Header_Train_Teacher" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Lesson_Commend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/LessonDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "LessonName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_TeacherList" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <a href='Browse/TeacherDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "RealName") %></a> <%# DataBinder.Eval(Container.DataItem, "Lessons") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList> <a href="Teacher_List.aspx">更多</a>
<asp:DataList id="lit_Teacher_Commend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Browse/TeacherDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "RealName") %></a> <%# DataBinder.Eval(Container.DataItem, "Lessons") %> <%# DataBinder.Eval(Container.DataItem, "ResumeDesc") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
