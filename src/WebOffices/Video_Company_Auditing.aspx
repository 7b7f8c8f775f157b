<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Video_Company_Auditing" %>
<html><head><title>Video_Company_Auditing</title></head><body>
<form id="Form1" runat="server">
<asp:DataGrid id="grd_Video" runat="server" AutoGenerateColumns="false" DataKeyField="Comid" OnItemDataBound="Video_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <a href='Video_Company_Manage.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Manage</a> <asp:CheckBox id="chk_Comid" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
</form></body></html>
