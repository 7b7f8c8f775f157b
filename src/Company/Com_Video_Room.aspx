<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Video_Room" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_VideoUrl %></div>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/> <asp:Label id="lbl_Error" runat="server"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/> <asp:Label id="lbl_Error2" runat="server"/></asp:Panel>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:TextBox id="txt_EndDate" runat="server"/>
<asp:DropDownList id="ddl_JobList" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BeginHour" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BeginMinute" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_EndHour" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_Roomname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Roomname" runat="server" ControlToValidate="txt_Roomname" ErrorMessage="Roomname" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobList" runat="server" ControlToValidate="ddl_JobList" ErrorMessage="JobList" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_EndDate" runat="server" ControlToValidate="txt_EndDate" ErrorMessage="EndDate" Display="Dynamic"/>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:DataList id="lit_RoomList" runat="server" OnItemDataBound="RoomList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "RoomName") %> <%# DataBinder.Eval(Container.DataItem, "Password") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "BeginTime") %> <%# DataBinder.Eval(Container.DataItem, "EndTime") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Type") %> <%# DataBinder.Eval(Container.DataItem, "Typeid") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Orderid" runat="server"/> <a href="Com_Video_Room.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">修改</a> <a href="Com_Video_Room.aspx?Action=delete&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">删除</a></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_EndMinute" runat="server"></asp:DropDownList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
