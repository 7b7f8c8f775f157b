<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_EnCert" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DataList id="lit_MyCertificate" runat="server" OnItemDataBound="lit_MyCertificate_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "ObtainYear") %> <%# DataBinder.Eval(Container.DataItem, "ObtainMonth") %> <%# DataBinder.Eval(Container.DataItem, "CertType") %> <%# DataBinder.Eval(Container.DataItem, "CertSub") %> <%# DataBinder.Eval(Container.DataItem, "CertName") %> <%# DataBinder.Eval(Container.DataItem, "Grade") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_ObtainDate" runat="server"/> <asp:Label id="lbl_CertName" runat="server"/> <a href="Res_Resume_EnCert.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_EnCert.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:DropDownList id="ddl_BeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BeginMonth" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_BeginMonth" runat="server" ControlToValidate="ddl_BeginMonth" ErrorMessage="BeginMonth" Display="Dynamic"/>
<asp:Label id="lbl_DateValid" runat="server"/>
<asp:DropDownList id="ddl_CertType" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_CertType" runat="server" ControlToValidate="ddl_CertType" ErrorMessage="CertType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:DropDownList id="ddl_CertSub" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_CertSub" runat="server" ControlToValidate="ddl_CertSub" ErrorMessage="CertSub" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_CertName" runat="server"/>
<asp:TextBox id="txt_Grade" runat="server"/>
<asp:CheckBox id="chk_State" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:RequiredFieldValidator id="rfv_BeginYear" runat="server" ControlToValidate="ddl_BeginYear" ErrorMessage="BeginYear" Display="Dynamic"/>
<input type="hidden" id="hid_CertSub" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
