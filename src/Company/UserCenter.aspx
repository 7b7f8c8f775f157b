<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.UserCenter" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<div><a href="UserCenter.aspx">用户中心</a> <a href="Logout.aspx">退出</a></div>
<div><a href="Com_Account.aspx">帐号信息</a> <a href="Com_Account_Basic.aspx">基本资料</a> <a href="Com_Account_Password.aspx">修改密码</a></div>
<div><a href="Com_Department.aspx">部门管理</a> <a href="Com_Picture_Logo.aspx">企业标志</a> <a href="Com_Picture_Cert.aspx">营业执照</a> <a href="Com_Mail_Template.aspx">回复邮件模板</a> <a href="Com_Template.aspx">企业模板</a></div>
<div><a href="Com_Job_Publish.aspx">发布职位</a> <a href="Com_Job_Manage.aspx">职位管理</a> <a href="Com_Job_Template.aspx">职位模板</a> <a href="Com_Job_TemplateAdd.aspx">新增职位模板</a> <a href="Com_Job_Report.aspx">职位统计</a></div>
<div><a href="Com_Resume_Accept.aspx">收到的简历</a> <a href="Com_Resume_Interview.aspx">面试邀请</a> <a href="Com_Resume_Favorite.aspx">收藏的简历</a> <a href="Com_Resume_Database.aspx">人才库</a> <a href="Com_Resume_DbClass.aspx">人才库分类</a> <a href="Com_Resume_Download.aspx">下载的简历</a> <a href="Com_Resume_Recycle.aspx">回收站</a></div>
<div><a href="Search.aspx">搜索简历</a> <a href="AdvanceSearch.aspx">高级搜索</a> <a href="ClassSearch.aspx">分类搜索</a> <a href="Showme.aspx">人才展示</a> <a href="Showme_List.aspx">全部人才展示</a></div>
<div><a href="Com_ResumeAgent.aspx">简历订阅</a> <a href="Com_Searcher.aspx">搜索器</a> <a href="Com_Searcher_Add.aspx">新增搜索器</a></div>
<div><a href="Com_Service.aspx">会员服务</a> <a href="Com_Service_Apply.aspx">申请服务</a> <a href="Com_Service_NetPay.aspx">在线支付</a></div>
<div><a href="Com_Plurality_Publish.aspx">发布兼职</a> <a href="Com_Plurality_Manage.aspx">兼职管理</a> <a href="Com_Plurality_Search.aspx">搜索兼职</a></div>
<div><a href="Com_Video_Upload.aspx">上传视频</a> <a href="Com_Video_Record.aspx">录制视频</a> <a href="Com_Video_Manage.aspx">视频管理</a> <a href="Com_Video_UpPhoto.aspx">视频图片</a> <a href="Com_Video_Room.aspx">面试房间</a> <a href="Com_Video_Invite.aspx">视频面试邀请</a> <a href="Com_Video_Apply.aspx">视频面试申请</a></div>
<asp:Label id="lbl_JobTotal" runat="server"/>
<asp:Label id="lbl_JobNum" runat="server"/>
<asp:Label id="lbl_Job1" runat="server"/>
<asp:Label id="lbl_Job2" runat="server"/>
<asp:Label id="lbl_JobVisitNum" runat="server"/>
<asp:Label id="lbl_ResumeTotal" runat="server"/>
<asp:Label id="lbl_ResumeNum" runat="server"/>
<asp:Label id="lbl_AcceptNum" runat="server"/>
<asp:Label id="lbl_AcceptNew" runat="server"/>
<asp:Label id="lbl_PersonDB" runat="server"/>
<asp:Label id="lbl_Favorite" runat="server"/>
<asp:Label id="lbl_Interview" runat="server"/>
<asp:Label id="lbl_ChatSign" runat="server"/>
<asp:DataList id="lit_UserList" runat="server" OnItemDataBound="UserList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoKeep") %> <%# DataBinder.Eval(Container.DataItem, "JobNum") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "UserLevel") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "JobTotal") %> <%# DataBinder.Eval(Container.DataItem, "ResumeTotal") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoDays") %> <asp:Label id="lbl_UserLevel" runat="server"/> <asp:Label id="lbl_Video" runat="server"/> <asp:Label id="lbl_LogoUrl" runat="server"/> <asp:Label id="lbl_Map" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
