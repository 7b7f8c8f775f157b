<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Job_Auditing" %>
<html><head><title>Job_Auditing</title></head><body>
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
<asp:Button id="btn_Best" runat="server" Text="Best" OnClick="btn_Best_Click"/>
<asp:Button id="btn_Hot" runat="server" Text="Hot" OnClick="btn_Hot_Click"/>
<asp:DataGrid id="grd_JobList" runat="server" AutoGenerateColumns="false" DataKeyField="Jobid" OnItemDataBound="JobList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "JobProperty") %> <%# DataBinder.Eval(Container.DataItem, "JobFlag") %> <%# DataBinder.Eval(Container.DataItem, "BestFlag") %> <%# DataBinder.Eval(Container.DataItem, "TopFlag") %> <%# DataBinder.Eval(Container.DataItem, "HotFlag") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <%# DataBinder.Eval(Container.DataItem, "ValidityDays") %> <a href='Job_Update.aspx?Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>&amp;Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <a href='Job_Commend_Manage.aspx?Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>&amp;Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'>Commend</a> <a href='../Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'>Detail</a> <asp:CheckBox id="chk_Jobid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
