<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Train_Play" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Train" Src="~/Controls/Header_Video_Train.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Train id="uc_Header_Video_Train" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Traid %> <%= pub_TrainName %> <%= pub_VideoUrl %></div>
<asp:DataList id="lit_Video_Play" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<asp:DataList id="lit_LessonList" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='../Train/Browse/LessonDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "LessonName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
