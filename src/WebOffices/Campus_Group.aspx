<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Group" %>
<html><head><title>Campus_Group</title></head><body>
<form id="Form1" runat="server">
<a href='Campus_Group_Update.aspx'>Add</a>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing"/>
<asp:Button id="btn_Password" runat="server" Text="Password"/>
<asp:DataGrid id="grd_ServiceList" runat="server" AutoGenerateColumns="false" DataKeyField="Levelid" OnItemDataBound="ServiceList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Levelid") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <%# DataBinder.Eval(Container.DataItem, "Setting") %> <%# DataBinder.Eval(Container.DataItem, "Terms") %> <%# DataBinder.Eval(Container.DataItem, "TermUnit") %> <%# DataBinder.Eval(Container.DataItem, "Currencys") %> <%# DataBinder.Eval(Container.DataItem, "StudentNum") %> <asp:Label id="lbl_Terms" runat="server"/> <a href='Campus_Group_Update.aspx?Action=update&amp;Levelid=<%# DataBinder.Eval(Container.DataItem, "Levelid") %>'>Update</a> <asp:CheckBox id="chk_Levelid" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
</form></body></html>
