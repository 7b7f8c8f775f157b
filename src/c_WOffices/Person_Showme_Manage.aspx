<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Showme_Manage" %>
<html><head><title>Person_Showme_Manage</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Username" runat="server"/>
<asp:TextBox id="txt_ShowmeAds" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ShowmeAds" runat="server" ControlToValidate="txt_ShowmeAds" ErrorMessage="ShowmeAds" Display="Dynamic"/>
<asp:DropDownList id="ddl_Showmeid" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Showmeid" runat="server" ControlToValidate="ddl_Showmeid" ErrorMessage="Showmeid" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_ShowmeFlag" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_ShowmeFlag" runat="server" ControlToValidate="rbn_ShowmeFlag" ErrorMessage="ShowmeFlag" Display="Dynamic"/>
<asp:TextBox id="txt_ShowmeDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ShowmeDate" runat="server" ControlToValidate="txt_ShowmeDate" ErrorMessage="ShowmeDate" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
