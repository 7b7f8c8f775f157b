<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Right" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Username %> <%= pub_Subid %></div>
<asp:Label id="lbl_Copyright" runat="server"/>
<asp:Label id="lbl_Company" runat="server"/>
<asp:Label id="lbl_Job" runat="server"/>
<asp:Label id="lbl_Person" runat="server"/>
<asp:Label id="lbl_Train" runat="server"/>
<asp:Label id="lbl_Campus" runat="server"/>
<asp:Label id="lbl_Video" runat="server"/>
<asp:Label id="lbl_Headhunt" runat="server"/>
</form></body></html>
