<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Security_Log" %>
<html><head><title>Security_Log</title></head><body>
<form id="Form1" runat="server">
<asp:DataGrid id="grd_LogList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="LogList_ItemDataBound"><Columns><asp:BoundColumn/><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Result") %> <%# DataBinder.Eval(Container.DataItem, "ErrorPass") %> <%# DataBinder.Eval(Container.DataItem, "OsType") %> <%# DataBinder.Eval(Container.DataItem, "LoginIp") %> <%# DataBinder.Eval(Container.DataItem, "LoginDate") %> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
