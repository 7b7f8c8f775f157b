<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.UserCenter" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_UserCenter" Src="~/C_Controls/Right_Company_UserCenter.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_UserCenter id="uc_Right_Company_UserCenter" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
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
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
