<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Download_Publish" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Download" Src="~/Controls/Header_Train_Download.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Download" Src="~/Controls/Right_Train_Download.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Download id="uc_Header_Train_Download" runat="server"/>
<uc2:Right_Train_Download id="uc_Right_Train_Download" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:TextBox id="txt_Filename" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Filename" runat="server" ControlToValidate="txt_Filename" ErrorMessage="Filename" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_Filename&amp;ExtName=rar&amp;UpPath=Train_Download')"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
