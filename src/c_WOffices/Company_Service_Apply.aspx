<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Company_Service_Apply" %>
<html><head><title>Company_Service_Apply</title></head><body>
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
<asp:Button id="btn_SendMail" runat="server" Text="SendMail"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing"/>
<asp:Button id="btn_Password" runat="server" Text="Password"/>
<asp:DataGrid id="grd_CompanyList" runat="server" AutoGenerateColumns="false" DataKeyField="Mid" OnItemDataBound="CompanyList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <%# DataBinder.Eval(Container.DataItem, "UpFlag") %> <%# DataBinder.Eval(Container.DataItem, "ApplyDate") %> <%# DataBinder.Eval(Container.DataItem, "Levelid") %> <asp:Label id="lbl_JobCount" runat="server"/> <a href='Company_Service_Up.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'>Up</a> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
