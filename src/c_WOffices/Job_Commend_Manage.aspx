<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Job_Commend_Manage" %>
<html><head><title>Job_Commend_Manage</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_JobName" runat="server"/>
<asp:RadioButtonList id="rbn_TopFlag" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_TopFlag" runat="server" ControlToValidate="rbn_TopFlag" ErrorMessage="TopFlag" Display="Dynamic"/>
<asp:TextBox id="txt_TopDate" runat="server"/>
<asp:TextBox id="txt_TopDays" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
