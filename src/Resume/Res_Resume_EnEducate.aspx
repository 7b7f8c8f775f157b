<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_EnEducate" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:DropDownList id="ddl_eBeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eBeginMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_SpecialtyType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_eBeginYear" runat="server" ControlToValidate="ddl_eBeginYear" ErrorMessage="eBeginYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_eBeginMonth" runat="server" ControlToValidate="ddl_eBeginMonth" ErrorMessage="eBeginMonth" Display="Dynamic"/>
<asp:TextBox id="txt_SchoolName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SchoolName" runat="server" ControlToValidate="txt_SchoolName" ErrorMessage="SchoolName" Display="Dynamic"/>
<asp:TextBox id="txt_SchoolPlace" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SpecialtyType" runat="server" ControlToValidate="ddl_SpecialtyType" ErrorMessage="SpecialtyType" Display="Dynamic"/>
<asp:TextBox id="txt_Specialty" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Specialty" runat="server" ControlToValidate="txt_Specialty" ErrorMessage="Specialty" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Degree" runat="server" ControlToValidate="ddl_Degree" ErrorMessage="Degree" Display="Dynamic"/>
<asp:TextBox id="txt_CertNo" runat="server"/>
<asp:TextBox id="txt_SpecialtyDesc" runat="server"/>
<asp:CheckBox id="chk_State" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:DataList id="lit_MyEducate" runat="server" OnItemDataBound="lit_MyEducate_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "BeginYear") %> <%# DataBinder.Eval(Container.DataItem, "BeginMonth") %> <%# DataBinder.Eval(Container.DataItem, "EndYear") %> <%# DataBinder.Eval(Container.DataItem, "EndMonth") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Specialty") %> <%# DataBinder.Eval(Container.DataItem, "SchoolPlace") %> <%# DataBinder.Eval(Container.DataItem, "CertNo") %> <%# DataBinder.Eval(Container.DataItem, "SpecialtyType") %> <%# DataBinder.Eval(Container.DataItem, "SpecialtyDesc") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Date" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <a href="Res_Resume_EnEducate.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_EnEducate.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Label id="lbl_eDateValid" runat="server"/>
<asp:Label id="lbl_DateValid" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
