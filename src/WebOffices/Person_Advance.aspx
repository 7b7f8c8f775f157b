<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Person_Advance" %>
<html><head><title>Person_Advance</title></head><body>
<form id="Form1" runat="server">
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag" OnClick="btn_NoFlag_Click"/>
<asp:DataGrid id="grd_PersonList" runat="server" AutoGenerateColumns="false" DataKeyField="Advid" OnItemDataBound="PersonList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Advid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "BirthDate") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "WorkYears") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Person_Advance_Update.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>&amp;Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <asp:CheckBox id="chk_Advid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_Page" runat="server"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
</form></body></html>
