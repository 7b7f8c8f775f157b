<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Search_Result" %>
<html><head><title>Person_Search_Result</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:DataGrid id="grd_PersonList" runat="server" AutoGenerateColumns="false" DataKeyField="Perid" OnItemDataBound="PersonList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "ResumeNum") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "BirthDate") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "RegDate") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "LoginNum") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <asp:Label id="lbl_ResumeNum" runat="server"/> <a href='Person_Update.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>'>Update</a> <asp:CheckBox id="chk_Perid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag" OnClick="btn_NoFlag_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail" OnClick="btn_SendMail_Click"/>
<asp:Button id="btn_Auditing" runat="server" Text="Auditing"/>
<asp:Button id="btn_Password" runat="server" Text="Password" OnClick="btn_Password_Click"/>
</form></body></html>
