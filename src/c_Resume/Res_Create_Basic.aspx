<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_Basic" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_Realname" runat="server"/>
<a href="Res_Create_Wish.aspx?Resid=<%= Server.UrlEncode(Request["Resid"]) %>">下一步</a>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:DropDownList id="ddl_Marriage" runat="server"><asp:ListItem Value="1">保密</asp:ListItem><asp:ListItem Value="2">未婚</asp:ListItem><asp:ListItem Value="3">已婚</asp:ListItem><asp:ListItem Value="4">离异</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_BirthYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BirthMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BirthDay" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Nation" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_Stature" runat="server"/>
<asp:TextBox id="txt_Country" runat="server"/>
<asp:DropDownList id="ddl_BYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Contact1" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Contact2" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Contact3" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_IdType" runat="server"><asp:ListItem Value="1">身份证</asp:ListItem><asp:ListItem Value="2">护照</asp:ListItem><asp:ListItem Value="3">军官证</asp:ListItem><asp:ListItem Value="4">其他</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_HomePlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_HomePlaceCity" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_IdCode" runat="server"/>
<asp:DropDownList id="ddl_Polity" runat="server"><asp:ListItem Value="1">党员</asp:ListItem><asp:ListItem Value="2">团员</asp:ListItem><asp:ListItem Value="3">群众</asp:ListItem><asp:ListItem Value="4">民主党派</asp:ListItem><asp:ListItem Value="10">其他</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Contactway1" runat="server"/>
<asp:TextBox id="txt_Contactway2" runat="server"/>
<asp:TextBox id="txt_Contactway3" runat="server"/>
<asp:TextBox id="txt_PostCode" runat="server"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_HomePage" runat="server"/>
<asp:Label id="lbl_WebPhone" runat="server"/>
<asp:Label id="lbl_Email" runat="server"/>
<asp:Label id="lbl_IdCode" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<input type="hidden" id="hid_HomePlaceCity" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_Sex" runat="server"><asp:ListItem Value="True">男</asp:ListItem><asp:ListItem Value="False">女</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_Sex" runat="server" ControlToValidate="rbn_Sex" ErrorMessage="Sex" Display="Dynamic"/>
<asp:RangeValidator id="rav_WorkPlaceArea" runat="server" ControlToValidate="ddl_WorkPlaceArea" ErrorMessage="WorkPlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_HomePlaceArea" runat="server" ControlToValidate="ddl_HomePlaceArea" ErrorMessage="HomePlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RequiredFieldValidator id="rfv_Contactway1" runat="server" ControlToValidate="txt_Contactway1" ErrorMessage="Contactway1" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Stature" runat="server" ControlToValidate="txt_Stature" ErrorMessage="Stature" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d{6}" id="rev_PostCode" runat="server" ControlToValidate="txt_PostCode" ErrorMessage="PostCode" Display="Dynamic"/>
<asp:RangeValidator id="rav_WorkPlaceCity" runat="server" ControlToValidate="ddl_WorkPlaceCity" ErrorMessage="WorkPlaceCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_HomePlaceCity" runat="server" ControlToValidate="ddl_HomePlaceCity" ErrorMessage="HomePlaceCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RegularExpressionValidator ValidationExpression="\S+" id="rev_Contactway1" runat="server" ControlToValidate="txt_Contactway1" ErrorMessage="Contactway1" Display="Dynamic"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
