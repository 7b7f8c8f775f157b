<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_ItSkill" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:DataList id="lit_MyItSkill" runat="server" OnItemDataBound="lit_MyItSkill_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "SkillType") %> <%# DataBinder.Eval(Container.DataItem, "SkillName") %> <%# DataBinder.Eval(Container.DataItem, "Mastery") %> <%# DataBinder.Eval(Container.DataItem, "UseMonth") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_SkillName" runat="server"/> <asp:Label id="lbl_Mastery" runat="server"/> <a href="Res_Resume_ItSkill.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_ItSkill.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:DropDownList id="ddl_Mastery" runat="server"><asp:ListItem Value="1">一般</asp:ListItem><asp:ListItem Value="2">良好</asp:ListItem><asp:ListItem Value="3">熟练</asp:ListItem><asp:ListItem Value="4">精通</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_SkillType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_SkillName" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_SkillType" runat="server" ControlToValidate="ddl_SkillType" ErrorMessage="SkillType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_SkillName" runat="server" ControlToValidate="ddl_SkillName" ErrorMessage="SkillName" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RequiredFieldValidator id="rfv_Mastery" runat="server" ControlToValidate="ddl_Mastery" ErrorMessage="Mastery" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_UseMonth" runat="server" ControlToValidate="txt_UseMonth" ErrorMessage="UseMonth" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_UseMonth" runat="server" ControlToValidate="txt_UseMonth" ErrorMessage="UseMonth" Display="Dynamic"/>
<input type="hidden" id="hid_SkillName" runat="server"/>
<asp:TextBox id="txt_UseMonth" runat="server"/>
<asp:CheckBox id="chk_State" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
