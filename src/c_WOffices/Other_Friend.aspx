<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Other_Friend" %>
<html><head><title>Other_Friend</title></head><body>
<form id="Form1" runat="server">
<a href='Other_Friend_Update.aspx'>Add</a>
<div><%= pub_Subid %></div>
<asp:DataGrid id="grd_Link" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="Link_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "LinkName") %> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoFile") %> <%# DataBinder.Eval(Container.DataItem, "Classid") %> <%# DataBinder.Eval(Container.DataItem, "Style") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "OrderNum") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Other_Friend_Update.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'>Update</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="Style"/><asp:BoundColumn DataField="Flag"/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
