<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_EnItem" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DataList id="lit_MyItem" runat="server" OnItemDataBound="lit_MyItem_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "BeginYear") %> <%# DataBinder.Eval(Container.DataItem, "BeginMonth") %> <%# DataBinder.Eval(Container.DataItem, "EndYear") %> <%# DataBinder.Eval(Container.DataItem, "EndMonth") %> <%# DataBinder.Eval(Container.DataItem, "ItemName") %> <%# DataBinder.Eval(Container.DataItem, "Software") %> <%# DataBinder.Eval(Container.DataItem, "Hardware") %> <%# DataBinder.Eval(Container.DataItem, "ToolName") %> <%# DataBinder.Eval(Container.DataItem, "ItemDesc") %> <%# DataBinder.Eval(Container.DataItem, "BurdenDesc") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Date" runat="server"/> <a href="Res_Resume_EnItem.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_EnItem.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:DropDownList id="ddl_eBeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eBeginMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndMonth" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_eBeginYear" runat="server" ControlToValidate="ddl_eBeginYear" ErrorMessage="eBeginYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_eBeginMonth" runat="server" ControlToValidate="ddl_eBeginMonth" ErrorMessage="eBeginMonth" Display="Dynamic"/>
<asp:CheckBox id="chk_State" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:TextBox id="txt_ItemName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ItemName" runat="server" ControlToValidate="txt_ItemName" ErrorMessage="ItemName" Display="Dynamic"/>
<asp:TextBox id="txt_Software" runat="server"/>
<asp:TextBox id="txt_Hardware" runat="server"/>
<asp:TextBox id="txt_ToolName" runat="server"/>
<asp:TextBox id="txt_ItemDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ItemDesc" runat="server" ControlToValidate="txt_ItemDesc" ErrorMessage="ItemDesc" Display="Dynamic"/>
<asp:TextBox id="txt_BurdenDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_BurdenDesc" runat="server" ControlToValidate="txt_BurdenDesc" ErrorMessage="BurdenDesc" Display="Dynamic"/>
<asp:Label id="lbl_DateValid" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
