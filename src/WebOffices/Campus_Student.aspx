<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Student" %>
<html><head><title>Campus_Student</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag" OnClick="btn_NoFlag_Click"/>
<asp:Button id="btn_Commend" runat="server" Text="Commend" OnClick="btn_Commend_Click"/>
<asp:Button id="btn_NoCommend" runat="server" Text="NoCommend" OnClick="btn_NoCommend_Click"/>
<asp:DataGrid id="grd_StudentList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="StudentList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Specialty") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Graduate") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Commend") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Campus_Student_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
