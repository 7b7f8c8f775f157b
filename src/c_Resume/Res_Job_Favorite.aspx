<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Job_Favorite" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:DataList id="lit_Favorite" runat="server" DataKeyField="Mid" OnItemDataBound="Favorite_ItemDataBound" OnItemCommand="Favorite_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <asp:Label id="lbl_JobName" runat="server"/> <asp:Label id="lbl_EndDate" runat="server"/> <asp:Label id="lbl_Apply" runat="server"/> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Browse" runat="server" Text="Browse" OnClick="btn_Browse_Click"/>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
