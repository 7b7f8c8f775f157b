<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Headhunt_Order" %>
<html><head><title>Headhunt_Order</title></head><body>
<form id="Form1" runat="server">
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
<asp:DataGrid id="grd_Order" runat="server" AutoGenerateColumns="false" DataKeyField="Heaid" OnItemDataBound="Order_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Headhunt_Order_Read.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'>Read</a> <asp:CheckBox id="chk_Heaid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn DataField="State"/></Columns></asp:DataGrid>
<asp:Button id="btn_State" runat="server" Text="State" OnClick="btn_State_Click"/>
</form></body></html>
