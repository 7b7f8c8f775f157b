<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Search_Auto" %>
<html><head><title>Person_Search_Auto</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag"/>
<asp:Button id="btn_Best" runat="server" Text="Best"/>
<asp:Button id="btn_Hot" runat="server" Text="Hot"/>
<asp:Button id="btn_Refresh" runat="server" Text="Refresh"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:DataGrid id="grd_JobList" runat="server" AutoGenerateColumns="false" DataKeyField="Jobid" OnItemDataBound="JobList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "Employee") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "MonthPay") %> <%# DataBinder.Eval(Container.DataItem, "AsTalk") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "JobDesc") %> <%# DataBinder.Eval(Container.DataItem, "TopFlag") %> <%# DataBinder.Eval(Container.DataItem, "TopDate") %> <%# DataBinder.Eval(Container.DataItem, "TopDays") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:CheckBox id="ckb_Email" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
