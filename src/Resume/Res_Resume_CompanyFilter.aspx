<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_CompanyFilter" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Panel id="pan_CompanySearch" runat="server"><asp:DataList id="lit_CompanySearch" runat="server" DataKeyField="Comid"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <asp:CheckBox id="chk_Comid" runat="server"/></ItemTemplate></asp:DataList><asp:Button id="btn_Filter" runat="server" Text="Filter" OnClick="btn_Filter_Click"/></asp:Panel>
<asp:TextBox id="txt_Key" runat="server"/>
<asp:Button id="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click"/>
<asp:Button id="btn_NoFilter" runat="server" Text="NoFilter" OnClick="btn_NoFilter_Click"/>
<asp:RequiredFieldValidator id="rfv_Key" runat="server" ControlToValidate="txt_Key" ErrorMessage="Key" Display="Dynamic"/>
<asp:ValidationSummary id="vas_Search" runat="server"/>
<input type="checkbox" id="chk_All" runat="server"/>
<asp:DataList id="lit_CompanyFilter" runat="server" DataKeyField="Mid" OnItemCommand="CompanyFilter_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <asp:CheckBox id="chk_Mid" runat="server"/> <asp:LinkButton id="cmd_Delete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
