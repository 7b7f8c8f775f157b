<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Info_Add" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html><head><title>Info_Add</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<FTB:FreeTextBox id="txt_Content" runat="server"/>
<asp:DropDownList id="ddl_Typeid" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:DropDownList id="ddl_TitleColor" runat="server"><asp:ListItem Value="">-</asp:ListItem><asp:ListItem Value="#FF0000">#FF0000</asp:ListItem><asp:ListItem Value="#0000FF">#0000FF</asp:ListItem><asp:ListItem Value="#008000">#008000</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:RangeValidator id="rav_Typeid" runat="server" ControlToValidate="ddl_Typeid" ErrorMessage="Typeid" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_NewFrom" runat="server"/>
<asp:TextBox id="txt_Author" runat="server"/>
<asp:CheckBox id="chk_Best" runat="server"/>
<asp:CheckBox id="chk_Hot" runat="server"/>
<asp:CheckBox id="chk_Flag" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_TypeSubid" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:DropDownList id="ddl_TypeSubid" runat="server"></asp:DropDownList>
</form></body></html>
