<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Job_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<a href="Com_Job_TemplateAdd.aspx">新增职位模板</a>
<asp:DataList id="lit_TemplateList" runat="server" DataKeyField="Tmpid" OnItemDataBound="TemplateList_ItemDataBound" OnItemCommand="TemplateList_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Tmpid") %> <a href="Com_Job_TemplateUpdate.aspx?Tmpid=<%# DataBinder.Eval(Container.DataItem, "Tmpid") %>"><%# DataBinder.Eval(Container.DataItem, "TemplateName") %></a> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <asp:CheckBox id="chk_Tmpid" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
