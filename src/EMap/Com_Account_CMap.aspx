<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.EMap.Com_Account_CMap" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<input type="text" id="cityName" runat="server"/>
<input type="text" id="name" runat="server"/>
<input type="text" id="address" runat="server"/>
<input type="text" id="phone" runat="server"/>
<input type="text" id="nid" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
