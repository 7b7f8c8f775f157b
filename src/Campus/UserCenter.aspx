<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.UserCenter" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<div><a href="Cam_Account_Basic.aspx">基本资料</a> <a href="Cam_Account_Logo.aspx">学校标志</a> <a href="Cam_Account_Password.aspx">修改密码</a> <a href="Cam_Account_Service.aspx">我的服务</a> <a href="Cam_Service_Apply.aspx">申请服务</a> <a href="Cam_Info.aspx">资讯管理</a> <a href="Cam_Info_Publish.aspx">发布资讯</a> <a href="Cam_Student.aspx">学生管理</a> <a href="Cam_Student_Publish.aspx">添加学生</a> <a href="Logout.aspx">退出</a></div>
<asp:DataList id="lit_UserList" runat="server" OnItemDataBound="UserList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoKeep") %> <%# DataBinder.Eval(Container.DataItem, "StudentNum") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "UserLevel") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <asp:Label id="lbl_UserLevel" runat="server"/> <asp:Label id="lbl_Video" runat="server"/> <asp:Label id="lbl_LogoUrl" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_StudentNum" runat="server"/>
<asp:Label id="lbl_InfoNum" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
