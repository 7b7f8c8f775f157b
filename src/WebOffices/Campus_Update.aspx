<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Update" %>
<html><head><title>Campus_Update</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_SchoolName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SchoolName" runat="server" ControlToValidate="txt_SchoolName" ErrorMessage="SchoolName" Display="Dynamic"/>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">高等院校</asp:ListItem><asp:ListItem Value="2">高职学校</asp:ListItem><asp:ListItem Value="3">中专学校</asp:ListItem><asp:ListItem Value="4">职业技校</asp:ListItem><asp:ListItem Value="5">培训机构</asp:ListItem><asp:ListItem Value="6">其他</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Property" runat="server" ControlToValidate="ddl_Property" ErrorMessage="Property" Display="Dynamic"/>
<asp:DropDownList id="ddl_Employee" runat="server"><asp:ListItem Value="9">10人以下</asp:ListItem><asp:ListItem Value="49">10～50人</asp:ListItem><asp:ListItem Value="199">50～200人</asp:ListItem><asp:ListItem Value="499">200～500人</asp:ListItem><asp:ListItem Value="999">500～1000人</asp:ListItem><asp:ListItem Value="1000">1000人以上</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Employee" runat="server" ControlToValidate="ddl_Employee" ErrorMessage="Employee" Display="Dynamic"/>
<asp:DropDownList id="ddl_ExistYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_ExistMonth" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_ExistYear" runat="server" ControlToValidate="ddl_ExistYear" ErrorMessage="ExistYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_ExistMonth" runat="server" ControlToValidate="ddl_ExistMonth" ErrorMessage="ExistMonth" Display="Dynamic"/>
<asp:DropDownList id="ddl_LocusArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LocusCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_LocusArea" runat="server" ControlToValidate="ddl_LocusArea" ErrorMessage="LocusArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_SchoolDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SchoolDesc" runat="server" ControlToValidate="txt_SchoolDesc" ErrorMessage="SchoolDesc" Display="Dynamic"/>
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
