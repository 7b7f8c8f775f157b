<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Info_Search_Result" %>
<html><head><title>Info_Search_Result</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DataGrid id="grd_Information" runat="server" AutoGenerateColumns="false" DataKeyField="Nid" OnItemDataBound="Information_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "TypeName") %> <%# DataBinder.Eval(Container.DataItem, "Author") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Best") %> <%# DataBinder.Eval(Container.DataItem, "Hot") %> <%# DataBinder.Eval(Container.DataItem, "Hits") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "TypeSubid") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Info_Update.aspx?Nid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'>Update</a> <a href='../c_Info/Info_Detail.aspx?Nid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'>Detail</a> <asp:CheckBox id="chk_Nid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn DataField="Flag"/><asp:BoundColumn DataField="Best"/><asp:BoundColumn DataField="Hot"/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag" OnClick="btn_NoFlag_Click"/>
<asp:Button id="btn_Commend" runat="server" Text="Commend" OnClick="btn_Commend_Click"/>
<asp:Button id="btn_Hot" runat="server" Text="Hot" OnClick="btn_Hot_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
