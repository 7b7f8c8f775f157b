<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Video_Record" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Video" Src="~/Controls/Right_Person_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<uc2:Right_Person_Video id="uc_Right_Person_Video" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
