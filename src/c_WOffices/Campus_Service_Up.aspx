<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Campus_Service_Up" %>
<html><head><title>Campus_Service_Up</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_UserLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="UserLevel_Changed"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_StudentNum" runat="server" ControlToValidate="txt_StudentNum" ErrorMessage="StudentNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_StudentNum" runat="server" ControlToValidate="txt_StudentNum" ErrorMessage="StudentNum" Display="Dynamic"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">高校联盟推荐</asp:ListItem><asp:ListItem Value="12">发布校园活动</asp:ListItem><asp:ListItem Value="13">显示联系方式</asp:ListItem></asp:CheckBoxList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Username" runat="server"/>
<asp:TextBox id="txt_StudentNum" runat="server"/>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_UserLevel" runat="server" ControlToValidate="ddl_UserLevel" ErrorMessage="UserLevel" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:Label id="lbl_SchoolName" runat="server"/>
</form></body></html>
