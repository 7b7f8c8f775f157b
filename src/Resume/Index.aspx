<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Index" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Person" Src="~/Controls/Login_Person.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<uc2:Login_Person id="uc_Login_Person" runat="server"/>
<asp:Label id="lbl_ResumeNum" runat="server"/>
<asp:Label id="lbl_ResumeUpdateDate" runat="server"/>
<asp:DataList id="lit_Resume" runat="server" DataKeyField="Resid" OnItemDataBound="lit_Resume_ItemDataBound" OnItemCommand="lit_Resume_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ResumeName") %> <%# DataBinder.Eval(Container.DataItem, "LanguageSign") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitState") %> <%# DataBinder.Eval(Container.DataItem, "DefaultSign") %> <%# DataBinder.Eval(Container.DataItem, "ResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "cnResume") %> <%# DataBinder.Eval(Container.DataItem, "enResume") %> <%# DataBinder.Eval(Container.DataItem, "EnResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "StateBasic") %> <%# DataBinder.Eval(Container.DataItem, "StateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "EnStateBasic") %> <%# DataBinder.Eval(Container.DataItem, "EnStateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "TemplateID") %> <asp:Label id="lbl_Default" runat="server"/> <asp:Label id="lbl_CnLanguage" runat="server"/> <asp:Label id="lbl_EnLanguage" runat="server"/> <asp:Label id="lbl_CnLevel" runat="server"/> <asp:Label id="lbl_EnLevel" runat="server"/> <asp:Label id="lbl_VisitState" runat="server"/> <asp:Panel id="pan_CnOperate" runat="server"></asp:Panel> <asp:Panel id="pan_EnOperate" runat="server"></asp:Panel> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="delete" CausesValidation="false"/> <asp:LinkButton id="cmd_refresh" runat="server" CommandName="refresh" Text="refresh" CausesValidation="false"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
