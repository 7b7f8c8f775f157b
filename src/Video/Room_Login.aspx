<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Room_Login" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Room" Src="~/Controls/Header_Video_Room.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Room id="uc_Header_Video_Room" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_RoomName" runat="server"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
