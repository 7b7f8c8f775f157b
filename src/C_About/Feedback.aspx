<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_About.Feedback" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_TypeName %> <%= pub_Subid %></div>
<asp:DropDownList id="ddl_Typeid" runat="server"><asp:ListItem Value="1">服务申请</asp:ListItem><asp:ListItem Value="2">业务投诉</asp:ListItem><asp:ListItem Value="3">建议意见</asp:ListItem><asp:ListItem Value="4">操作帮助</asp:ListItem><asp:ListItem Value="5">合作意向</asp:ListItem><asp:ListItem Value="6">其他信息</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Typeid" runat="server" ControlToValidate="ddl_Typeid" ErrorMessage="Typeid" Display="Dynamic"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Memo" runat="server" ControlToValidate="txt_Memo" ErrorMessage="Memo" Display="Dynamic"/>
<asp:TextBox id="txt_Realname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:TextBox id="txt_QQ" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
