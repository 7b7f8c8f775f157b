<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Video_Upload" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_VideoUrl %></div>
<asp:TextBox id="txt_VideoUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_VideoUrl" runat="server" ControlToValidate="txt_VideoUrl" ErrorMessage="VideoUrl" Display="Dynamic"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_PhotoUrl" runat="server" ControlToValidate="txt_PhotoUrl" ErrorMessage="PhotoUrl" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_VideoUrl&amp;ExtName=flv&amp;UpPath=Company_Video')"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Company_VideoPhoto')"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
