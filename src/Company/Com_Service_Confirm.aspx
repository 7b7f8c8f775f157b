<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Service_Confirm" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:DataList id="lit_Service" runat="server" OnItemDataBound="Service_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Levelid") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <%# DataBinder.Eval(Container.DataItem, "Setting") %> <%# DataBinder.Eval(Container.DataItem, "Terms") %> <%# DataBinder.Eval(Container.DataItem, "TermUnit") %> <%# DataBinder.Eval(Container.DataItem, "Currencys") %> <%# DataBinder.Eval(Container.DataItem, "JobNum") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <asp:Label id="lbl_UserTerm" runat="server"/> <asp:Label id="lbl_UserSetting" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
