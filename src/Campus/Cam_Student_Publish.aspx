<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Student_Publish" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Student" Src="~/Controls/Header_Campus_Student.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Student id="uc_Header_Campus_Student" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_Realname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_Sex" runat="server"><asp:ListItem Value="True">男</asp:ListItem><asp:ListItem Value="False">女</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_Sex" runat="server" ControlToValidate="rbn_Sex" ErrorMessage="Sex" Display="Dynamic"/>
<asp:DropDownList id="ddl_Marriage" runat="server"><asp:ListItem Value="1">保密</asp:ListItem><asp:ListItem Value="2">未婚</asp:ListItem><asp:ListItem Value="3">已婚</asp:ListItem><asp:ListItem Value="4">离异</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_BirthYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BirthMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BirthDay" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_HomePlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_HomePlaceCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_HomePlaceArea" runat="server" ControlToValidate="ddl_HomePlaceArea" ErrorMessage="HomePlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_HomePlaceCity" runat="server" ControlToValidate="ddl_HomePlaceCity" ErrorMessage="HomePlaceCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_Specialty" runat="server"/>
<asp:DropDownList id="ddl_BYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_BMonth" runat="server"></asp:DropDownList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Specialty" runat="server" ControlToValidate="txt_Specialty" ErrorMessage="Specialty" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishJobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishJob" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_WishJobType" runat="server" ControlToValidate="ddl_WishJobType" ErrorMessage="WishJobType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_WishJob" runat="server" ControlToValidate="ddl_WishJob" ErrorMessage="WishJob" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:DropDownList id="ddl_WishPay" runat="server"><asp:ListItem Value="999">1000以下</asp:ListItem><asp:ListItem Value="1999">1000～2000</asp:ListItem><asp:ListItem Value="2999">2000～3000</asp:ListItem><asp:ListItem Value="3999">3000～4000</asp:ListItem><asp:ListItem Value="4999">4000～5000</asp:ListItem><asp:ListItem Value="5999">5000～6000</asp:ListItem><asp:ListItem Value="6999">6000～7000</asp:ListItem><asp:ListItem Value="7999">7000～8000</asp:ListItem><asp:ListItem Value="9999">8000～10000</asp:ListItem><asp:ListItem Value="10000">10000以上</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_OnJobDate" runat="server"/>
<input type="hidden" id="hid_WishJob" runat="server"/>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_WishWorkPlaceArea" runat="server" ControlToValidate="ddl_WishWorkPlaceArea" ErrorMessage="WishWorkPlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<input type="hidden" id="hid_WishWorkPlaceCity" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WishPay" runat="server" ControlToValidate="ddl_WishPay" ErrorMessage="WishPay" Display="Dynamic"/>
<asp:TextBox id="txt_GradeDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_GradeDesc" runat="server" ControlToValidate="txt_GradeDesc" ErrorMessage="GradeDesc" Display="Dynamic"/>
<asp:TextBox id="txt_WorkDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WorkDesc" runat="server" ControlToValidate="txt_WorkDesc" ErrorMessage="WorkDesc" Display="Dynamic"/>
<asp:TextBox id="txt_SkillDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SkillDesc" runat="server" ControlToValidate="txt_SkillDesc" ErrorMessage="SkillDesc" Display="Dynamic"/>
<asp:TextBox id="txt_CertDesc" runat="server"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Mt" runat="server"/>
<asp:TextBox id="txt_Postcode" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d{6}" id="rev_PostCode" runat="server" ControlToValidate="txt_Postcode" ErrorMessage="PostCode" Display="Dynamic"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Campus_Student')"/>
<input type="hidden" id="hid_HomePlaceCity" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
