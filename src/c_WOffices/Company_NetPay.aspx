<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Company_NetPay" %>
<html><head><title>Company_NetPay</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Succeed" runat="server" Text="Succeed" OnClick="btn_Succeed_Click"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing"/>
<asp:Button id="btn_Password" runat="server" Text="Password"/>
<asp:DataGrid id="grd_PayList" runat="server" AutoGenerateColumns="false" DataKeyField="Pid" OnItemDataBound="PayList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <%# DataBinder.Eval(Container.DataItem, "v_amount") %> <%# DataBinder.Eval(Container.DataItem, "PayState") %> <%# DataBinder.Eval(Container.DataItem, "UpState") %> <%# DataBinder.Eval(Container.DataItem, "PayDate") %> <%# DataBinder.Eval(Container.DataItem, "v_oid") %> <%# DataBinder.Eval(Container.DataItem, "Levelid") %> <%# DataBinder.Eval(Container.DataItem, "Memo") %> <a href='Company_NetPay_Detail.aspx?Pid=<%# DataBinder.Eval(Container.DataItem, "Pid") %>'>Detail</a> <a href='Company_NetPay_Up.aspx?Pid=<%# DataBinder.Eval(Container.DataItem, "Pid") %>&amp;Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'>Up</a> <asp:CheckBox id="chk_Pid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
