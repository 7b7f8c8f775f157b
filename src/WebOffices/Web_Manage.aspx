<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Web_Manage" %>
<html><head><title>Web_Manage</title></head><body>
<form id="Form1" runat="server">
<a href='Web_Manage_Add.aspx'>Add</a>
<asp:DataGrid id="grd_WebList" runat="server" AutoGenerateColumns="false" DataKeyField="Webid" OnItemDataBound="WebList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Webid") %> <%# DataBinder.Eval(Container.DataItem, "cnName") %> <%# DataBinder.Eval(Container.DataItem, "enName") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "SupperName") %> <%# DataBinder.Eval(Container.DataItem, "Orderid") %> <%# DataBinder.Eval(Container.DataItem, "DomainName") %> <a href='Web_Manage_Update.aspx?Webid=<%# DataBinder.Eval(Container.DataItem, "Webid") %>'>Update</a> <asp:CheckBox id="chk_Webid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
