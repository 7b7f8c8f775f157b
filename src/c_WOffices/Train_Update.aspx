<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Train_Update" %>
<html><head><title>Train_Update</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_TrainName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_TrainName" runat="server" ControlToValidate="txt_TrainName" ErrorMessage="TrainName" Display="Dynamic"/>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">企业内训</asp:ListItem><asp:ListItem Value="2">资格认证</asp:ListItem><asp:ListItem Value="3">IT培训</asp:ListItem><asp:ListItem Value="4">语言培训</asp:ListItem><asp:ListItem Value="5">学历招生</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Property" runat="server" ControlToValidate="ddl_Property" ErrorMessage="Property" Display="Dynamic"/>
<asp:DropDownList id="ddl_ExistYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_ExistMonth" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_ExistYear" runat="server" ControlToValidate="ddl_ExistYear" ErrorMessage="ExistYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_ExistMonth" runat="server" ControlToValidate="ddl_ExistMonth" ErrorMessage="ExistMonth" Display="Dynamic"/>
<asp:DropDownList id="ddl_LocusArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LocusCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_LocusArea" runat="server" ControlToValidate="ddl_LocusArea" ErrorMessage="LocusArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_TrainDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_TrainDesc" runat="server" ControlToValidate="txt_TrainDesc" ErrorMessage="TrainDesc" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Website" runat="server"/>
<asp:TextBox id="txt_Postcode" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Postcode" runat="server" ControlToValidate="txt_Postcode" ErrorMessage="Postcode" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d{6}" id="rev_PostCode" runat="server" ControlToValidate="txt_Postcode" ErrorMessage="PostCode" Display="Dynamic"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Address" runat="server" ControlToValidate="txt_Address" ErrorMessage="Address" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_LocusCity" runat="server"/>
</form></body></html>
