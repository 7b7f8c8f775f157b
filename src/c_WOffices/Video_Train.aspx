<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Video_Train" %>
<html><head><title>Video_Train</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DataGrid id="grd_Video" runat="server" AutoGenerateColumns="false" DataKeyField="Traid" OnItemDataBound="Video_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoDays") %> <%# DataBinder.Eval(Container.DataItem, "VideoState") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <a href='Video_Train_Manage.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Manage</a> <asp:CheckBox id="chk_Traid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn DataField="VideoState"/><asp:BoundColumn DataField="VideoFlag"/></Columns></asp:DataGrid>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
<asp:Button id="btn_Comment" runat="server" Text="Comment" OnClick="btn_Comment_Click"/>
<asp:Button id="btn_NoComment" runat="server" Text="NoComment" OnClick="btn_NoComment_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</form></body></html>
