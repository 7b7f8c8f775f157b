<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.UserCenter" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_UserCenter" Src="~/C_Controls/Right_Person_UserCenter.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<uc2:Right_Person_UserCenter id="uc_Right_Person_UserCenter" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_UserList" runat="server" OnItemDataBound="UserList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <%# DataBinder.Eval(Container.DataItem, "LetterNum") %> <%# DataBinder.Eval(Container.DataItem, "SearcherNum") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoState") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoDays") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeFlag") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeEndDate") %> <%# DataBinder.Eval(Container.DataItem, "ResumeUpdateDate") %> <asp:Label id="lbl_UserLevel" runat="server"/> <asp:Label id="lbl_Advance" runat="server"/> <asp:Label id="lbl_Showme" runat="server"/> <asp:Label id="lbl_PhotoUrl" runat="server"/> <asp:Label id="lbl_Video" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_ResumeNum" runat="server"/>
<asp:Label id="lbl_ResumeAllowNum" runat="server"/>
<asp:Label id="lbl_ResumeVisitNum" runat="server"/>
<asp:Label id="lbl_ResumeCompanyVisitNum" runat="server"/>
<asp:Label id="lbl_ApplyNum" runat="server"/>
<asp:Label id="lbl_ApplyEndNum" runat="server"/>
<asp:Label id="lbl_FavoriteNum" runat="server"/>
<asp:Label id="lbl_FavoriteEndNum" runat="server"/>
<asp:Label id="lbl_InviteNum" runat="server"/>
<asp:Label id="lbl_InviteNewNum" runat="server"/>
<asp:Label id="lbl_SearcherNum" runat="server"/>
<asp:Label id="lbl_JobAgentNum" runat="server"/>
<asp:Label id="lbl_ResumeUpdateDate" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
