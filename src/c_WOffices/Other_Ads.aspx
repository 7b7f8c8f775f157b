<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Other_Ads" %>
<html><head><title>Other_Ads</title></head><body>
<form id="Form1" runat="server">
<a href='Other_Ads_Update.aspx'>Add</a>
<div><%= pub_Subid %></div>
<asp:DataGrid id="grd_Ads" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="Ads_ItemDataBound"><Columns><asp:BoundColumn/><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdName") %> <%# DataBinder.Eval(Container.DataItem, "Pageid") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "Orderid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Other_Ads_Update.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'>Update</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
