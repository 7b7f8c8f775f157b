<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Security_Group" %>
<html><head><title>Security_Group</title></head><body>
<form id="Form1" runat="server">
<a href='Security_Group_Update.aspx'>Add</a>
<asp:DataGrid id="grd_GroupList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="GroupList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "GroupName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Security_Group_Update.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'>Update</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
