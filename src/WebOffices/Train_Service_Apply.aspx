<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Train_Service_Apply" %>
<html><head><title>Train_Service_Apply</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataGrid id="grd_TrainList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="TrainList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Levelid") %> <%# DataBinder.Eval(Container.DataItem, "UpFlag") %> <%# DataBinder.Eval(Container.DataItem, "ApplyDate") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <a href='Train_Service_Up.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>'>Up</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
