<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Headhunt_Job_AppList" %>
<html><head><title>Headhunt_Job_AppList</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataGrid id="grd_PersonList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="PersonList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Heaid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Advid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <a href='Person_Advance_Update.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>&amp;Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Contactway1") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "WorkYears") %> <%# DataBinder.Eval(Container.DataItem, "ApplyClick") %> <%# DataBinder.Eval(Container.DataItem, "ApplyDate") %> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
