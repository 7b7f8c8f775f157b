<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Auditing" %>
<html><head><title>Campus_Auditing</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing" OnClick="btn_Auditing_Click"/>
<asp:Button id="btn_Password" runat="server" Text="Password" OnClick="btn_Password_Click"/>
<asp:DataGrid id="grd_CampusList" runat="server" AutoGenerateColumns="false" DataKeyField="Camid" OnItemDataBound="CampusList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <asp:Label id="lbl_StudentCount" runat="server"/> <a href='Campus_Update.aspx?Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <a href='Campus_Level.aspx?Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>'>Level</a> <asp:CheckBox id="chk_Camid" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
</form></body></html>
