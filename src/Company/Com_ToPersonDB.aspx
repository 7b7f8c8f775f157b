<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_ToPersonDB" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:CheckBoxList id="chk_Resume" runat="server"></asp:CheckBoxList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:DropDownList id="ddl_DbClass" runat="server"></asp:DropDownList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
