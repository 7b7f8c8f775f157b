<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Video_Record" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Video" Src="~/Controls/Right_Train_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_Video id="uc_Right_Train_Video" runat="server"/>
<div><%= pub_WebDomain %></div>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
