<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Security_Manage" %>
<html><head><title>Security_Manage</title></head><body>
<form id="Form1" runat="server">
<a href='Security_Update.aspx'>Add</a>
<asp:DataGrid id="grd_ManageList" runat="server" AutoGenerateColumns="false" DataKeyField="Secid" OnItemDataBound="ManageList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Secid") %> <%# DataBinder.Eval(Container.DataItem, "Groupid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "LastIp") %> <%# DataBinder.Eval(Container.DataItem, "LastDate") %> <%# DataBinder.Eval(Container.DataItem, "GroupName") %> <a href='Security_Update.aspx?Action=update&amp;Secid=<%# DataBinder.Eval(Container.DataItem, "Secid") %>'>Update</a> <a href='Security_Setting.aspx?Secid=<%# DataBinder.Eval(Container.DataItem, "Secid") %>'>Setting</a> <asp:CheckBox id="chk_Secid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
