<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Job_Template" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Job" Src="~/C_Controls/Right_Company_Job.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Job id="uc_Right_Company_Job" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<a href="Com_Job_TemplateAdd.aspx">新增职位模板</a>
<asp:DataList id="lit_TemplateList" runat="server" DataKeyField="Tmpid" OnItemDataBound="TemplateList_ItemDataBound" OnItemCommand="TemplateList_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Tmpid") %> <a href="Com_Job_TemplateUpdate.aspx?Tmpid=<%# DataBinder.Eval(Container.DataItem, "Tmpid") %>"><%# DataBinder.Eval(Container.DataItem, "TemplateName") %></a> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "JobType") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <asp:CheckBox id="chk_Tmpid" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
