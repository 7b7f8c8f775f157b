<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Other_Feedback" %>
<html><head><title>Other_Feedback</title></head><body>
<form id="Form1" runat="server">
<asp:DataGrid id="grd_Feedback" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="Feedback_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "QQ") %> <%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Memo").ToString()) %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Other_Feedback_Detail.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'>Detail</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
</form></body></html>
