<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Collection_Job" %>
<html><head><title>Collection_Job</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_SourceWeb" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Typeid" runat="server"/>
<asp:RangeValidator id="rav_Typeid" runat="server" ControlToValidate="txt_Typeid" ErrorMessage="Typeid" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:TextBox id="txt_IDMin" runat="server"/>
<asp:TextBox id="txt_IDMax" runat="server"/>
<asp:TextBox id="txt_DateMin" runat="server"/>
<asp:TextBox id="txt_DateMax" runat="server"/>
<asp:RequiredFieldValidator id="rfv_IDMin" runat="server" ControlToValidate="txt_IDMin" ErrorMessage="IDMin" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_IDMax" runat="server" ControlToValidate="txt_IDMax" ErrorMessage="IDMax" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_IDMin" runat="server" ControlToValidate="txt_IDMin" ErrorMessage="IDMin" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_IDMax" runat="server" ControlToValidate="txt_IDMax" ErrorMessage="IDMax" Display="Dynamic"/>
<asp:RangeValidator id="rav_JobType" runat="server" ControlToValidate="ddl_JobType" ErrorMessage="JobType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_Key" runat="server"/>
</form></body></html>
