<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Train_Download_Update" %>
<html><head><title>Train_Download_Update</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:TextBox id="txt_Filename" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Filename" runat="server" ControlToValidate="txt_Filename" ErrorMessage="Filename" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_Filename&amp;ExtName=rar&amp;UpPath=Train_Download')"/>
</form></body></html>
