<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.UserCenter" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_UserCenter" Src="~/Controls/Right_Train_UserCenter.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_UserCenter id="uc_Right_Train_UserCenter" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_UserList" runat="server" OnItemDataBound="UserList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoKeep") %> <%# DataBinder.Eval(Container.DataItem, "LessonNum") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "UserLevel") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoDays") %> <%# DataBinder.Eval(Container.DataItem, "VideoState") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <asp:Label id="lbl_UserLevel" runat="server"/> <asp:Label id="lbl_Video" runat="server"/> <asp:Label id="lbl_LogoUrl" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_LessonNum" runat="server"/>
<asp:Label id="lbl_ActionNum" runat="server"/>
<asp:Label id="lbl_ActionNewNum" runat="server"/>
<asp:Label id="lbl_ApplyNum" runat="server"/>
<asp:Label id="lbl_ApplyNewNum" runat="server"/>
<asp:Label id="lbl_DownloadNum" runat="server"/>
<asp:Label id="lbl_TeacherNum" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
