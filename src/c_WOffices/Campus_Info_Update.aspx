<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Campus_Info_Update" %>
<html><head><title>Campus_Info_Update</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:DropDownList id="ddl_TitleColor" runat="server"><asp:ListItem Value="">-</asp:ListItem><asp:ListItem Value="#FF0000">#FF0000</asp:ListItem><asp:ListItem Value="#0000FF">#0000FF</asp:ListItem><asp:ListItem Value="#008000">#008000</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:TextBox id="txt_PictureUrl" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PictureUrl&amp;ExtName=jpg&amp;UpPath=Campus_Info')"/>
</form></body></html>
