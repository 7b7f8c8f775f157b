<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Person_Showme" %>
<html><head><title>Person_Showme</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:DataGrid id="grd_PersonList" runat="server" AutoGenerateColumns="false" DataKeyField="Perid" OnItemDataBound="PersonList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeFlag") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeId") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeEndDate") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <a href='Person_Showme_Manage.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>'>Manage</a> <asp:CheckBox id="chk_Perid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Button id="btn_NoShowme" runat="server" Text="NoShowme" OnClick="btn_NoShowme_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing"/>
<asp:Button id="btn_Password" runat="server" Text="Password"/>
</form></body></html>
