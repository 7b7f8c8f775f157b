<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Video_Resume_Auditing" %>
<html><head><title>Video_Resume_Auditing</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DataGrid id="grd_Video" runat="server" AutoGenerateColumns="false" DataKeyField="Perid" OnItemDataBound="Video_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "ContactWay1") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <a href='Video_Resume_Manage.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Manage</a> <asp:CheckBox id="chk_Perid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn DataField="Sex"/><asp:BoundColumn DataField="Degree"/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
