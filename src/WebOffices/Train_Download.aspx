<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Train_Download" %>
<html><head><title>Train_Download</title></head><body>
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
<asp:DataGrid id="grd_DownloadList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="DownloadList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Filename") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Commend") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <a href='Train_Download_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
