<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Company_Cert" %>
<html><head><title>Company_Cert</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_CompanyName" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="bnt_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<img id="img_Cert" runat="server" alt=""/>
<asp:DropDownList id="ddl_CertSign" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:DropDownList>
</form></body></html>
