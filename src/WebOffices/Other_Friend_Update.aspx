<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Other_Friend_Update" %>
<html><head><title>Other_Friend_Update</title></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_LinkName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LinkName" runat="server" ControlToValidate="txt_LinkName" ErrorMessage="LinkName" Display="Dynamic"/>
<asp:RadioButton id="rbn_Style1" runat="server" GroupName="Style"/>
<asp:RadioButton id="rbn_Style2" runat="server" GroupName="Style"/>
<asp:TextBox id="txt_WebUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WebUrl" runat="server" ControlToValidate="txt_WebUrl" ErrorMessage="WebUrl" Display="Dynamic"/>
<asp:TextBox id="txt_LogoFile" runat="server"/>
<asp:DropDownList id="ddl_Flag" runat="server"><asp:ListItem Value="0">待审核</asp:ListItem><asp:ListItem Value="1">已审核</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_OrderNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_OrderNum" runat="server" ControlToValidate="txt_OrderNum" ErrorMessage="OrderNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_OrderNum" runat="server" ControlToValidate="txt_OrderNum" ErrorMessage="OrderNum" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_LogoFile&amp;ExtName=jpg&amp;UpPath=Link_Logo')"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
<asp:Label id="lbl_Operate" runat="server"/>
<img id="img_Logo" runat="server" alt=""/>
</form></body></html>
