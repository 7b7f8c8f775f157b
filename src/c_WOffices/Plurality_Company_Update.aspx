<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Plurality_Company_Update" %>
<html><head><title>Plurality_Company_Update</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_WorkPlaceArea" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobName" runat="server" ControlToValidate="txt_JobName" ErrorMessage="JobName" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_JobProperty" runat="server"><asp:ListItem Value="1">周末</asp:ListItem><asp:ListItem Value="2">晚上</asp:ListItem><asp:ListItem Value="3">机动</asp:ListItem><asp:ListItem Value="4">其他</asp:ListItem></asp:RadioButtonList>
<asp:RangeValidator id="rav_WorkPlaceArea" runat="server" ControlToValidate="ddl_WorkPlaceArea" ErrorMessage="WorkPlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_WorkPlaceCity" runat="server" ControlToValidate="ddl_WorkPlaceCity" ErrorMessage="WorkPlaceCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:DropDownList id="ddl_ValidityDays" runat="server"><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem><asp:ListItem Value="180">180</asp:ListItem><asp:ListItem Value="365">365</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Treatment" runat="server"/>
<asp:TextBox id="txt_JobDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobDesc" runat="server" ControlToValidate="txt_JobDesc" ErrorMessage="JobDesc" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobType" runat="server" ControlToValidate="ddl_JobType" ErrorMessage="JobType" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
