<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_Language" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DropDownList id="ddl_LanguageName" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Mastery" runat="server"><asp:ListItem Value="1">一般</asp:ListItem><asp:ListItem Value="2">良好</asp:ListItem><asp:ListItem Value="3">熟练</asp:ListItem><asp:ListItem Value="4">精通</asp:ListItem></asp:DropDownList>
<asp:DataList id="lit_MyLanguage" runat="server" OnItemDataBound="lit_MyLanguage_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "LanguageName") %> <%# DataBinder.Eval(Container.DataItem, "Mastery") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_LanguageName" runat="server"/> <asp:Label id="lbl_Mastery" runat="server"/> <a href="Res_Resume_Language.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_Language.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:RequiredFieldValidator id="rfv_LanguageName" runat="server" ControlToValidate="ddl_LanguageName" ErrorMessage="LanguageName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Mastery" runat="server" ControlToValidate="ddl_Mastery" ErrorMessage="Mastery" Display="Dynamic"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
