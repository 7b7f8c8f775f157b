<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Web_Manage_Update" %>
<html><head><title>Web_Manage_Update</title></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_cnName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_cnName" runat="server" ControlToValidate="txt_cnName" ErrorMessage="cnName" Display="Dynamic"/>
<asp:TextBox id="txt_enName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_enName" runat="server" ControlToValidate="txt_enName" ErrorMessage="enName" Display="Dynamic"/>
<asp:TextBox id="txt_SupperName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SupperName" runat="server" ControlToValidate="txt_SupperName" ErrorMessage="SupperName" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:TextBox id="txt_LogoUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LogoUrl" runat="server" ControlToValidate="txt_LogoUrl" ErrorMessage="LogoUrl" Display="Dynamic"/>
<asp:DropDownList id="ddl_Flag" runat="server"><asp:ListItem Value="0">待审核</asp:ListItem><asp:ListItem Value="1">已审核</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Orderid" runat="server"/>
<asp:TextBox id="txt_DomainName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<img id="img_Logo" runat="server" alt=""/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_LogoUrl&amp;ExtName=jpg&amp;UpPath=City_Logo')"/>
</form></body></html>
