<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Video.Train_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Train" Src="~/C_Controls/Header_Video_Train.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Train" Src="~/C_Controls/Login_Video_Train.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Train id="uc_Header_Video_Train" runat="server"/>
<uc2:Login_Video_Train id="uc_Login_Video_Train" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:DataList id="lit_Lesson_Commend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='../c_Train/Browse/LessonDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "LessonName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<input type="text" id="Key" name="Key"/> <select id="PublishDate" name="PublishDate"><option value="0">不限</option><option value="1">1</option><option value="3">3</option><option value="7">7</option><option value="15">15</option><option value="30">30</option><option value="60">60</option><option value="90">90</option></select> <input type="button" id="btn_Search" value="搜索" onclick="location.href='Train_Search.aspx?PublishDate='+document.Form1.PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Train" runat="server" OnItemDataBound="Video_Train_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Train_Play.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'><%# DataBinder.Eval(Container.DataItem, "TrainName") %></a> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <asp:Label id="lbl_PropertyNew" runat="server"/> <asp:Label id="lbl_LocusNew" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
