<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_ResumeAgent_Bespeak" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_SearchName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SearchName" runat="server" ControlToValidate="txt_SearchName" ErrorMessage="SearchName" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_AgentFlag" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList id="ddl_MaxNum" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem><asp:ListItem Value="100">100</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_AcceptMail" runat="server"/>
<asp:Label id="lbl_AcceptMail" runat="server"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_AcceptMail" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
