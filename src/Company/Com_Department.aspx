<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Department" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Department" runat="server" DataKeyField="Mid" OnItemDataBound="lit_Department_ItemDataBound" OnItemCommand="lit_Department_ItemCommand"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "DeName") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:LinkButton id="lbn_Delete" runat="server" Text="Delete" CommandName="Delete" CausesValidation="false"/> <a href="Com_Department.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">Update</a></ItemTemplate></asp:DataList>
<asp:TextBox id="txt_DeName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_DeName" runat="server" ControlToValidate="txt_DeName" ErrorMessage="DeName" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Operate" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
