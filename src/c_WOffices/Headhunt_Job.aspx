<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Headhunt_Job" %>
<html><head><title>Headhunt_Job</title></head><body>
<form id="Form1" runat="server">
<a href='Headhunt_Job_Add.aspx'>Add</a>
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
<asp:DataGrid id="grd_Headhunt" runat="server" AutoGenerateColumns="false" DataKeyField="Heaid" OnItemDataBound="Headhunt_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "YearPay") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "SendNum") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <a href='Headhunt_Job_Update.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'>Update</a> <a href='Headhunt_Job_AppList.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'>AppList</a> <asp:CheckBox id="chk_Heaid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn DataField="Mans"/></Columns></asp:DataGrid>
</form></body></html>
