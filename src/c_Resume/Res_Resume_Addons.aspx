<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_Addons" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_MyAddons" runat="server" OnItemDataBound="lit_MyAddons_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Topic") %> <%# DataBinder.Eval(Container.DataItem, "AddonsDesc") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <%# DataBinder.Eval(Container.DataItem, "State") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Topic" runat="server"/> <a href="Res_Resume_Addons.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_Addons.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:DropDownList id="ddl_Topic" runat="server"><asp:ListItem Value="1">兴趣爱好</asp:ListItem><asp:ListItem Value="2">获得荣誉</asp:ListItem><asp:ListItem Value="3">特长</asp:ListItem><asp:ListItem Value="4">特殊技能</asp:ListItem><asp:ListItem Value="5">著作/论文</asp:ListItem><asp:ListItem Value="6">专利</asp:ListItem><asp:ListItem Value="7">宗教信仰</asp:ListItem><asp:ListItem Value="9">其他</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Topic" runat="server" ControlToValidate="ddl_Topic" ErrorMessage="Topic" Display="Dynamic"/>
<asp:TextBox id="txt_AddonsDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AddonsDesc" runat="server" ControlToValidate="txt_AddonsDesc" ErrorMessage="AddonsDesc" Display="Dynamic"/>
<asp:CheckBox id="chk_State" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
