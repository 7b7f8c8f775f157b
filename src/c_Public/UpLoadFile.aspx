<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Public.UpLoadFile" %>
<html><head><title>UpLoadFile</title></head><body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<asp:Label id="lbl_Error" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<input type="file" id="UploadFile" runat="server"/>
</form></body></html>
