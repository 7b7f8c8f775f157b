<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Account_Logo" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_LogoUrl" runat="server"/>
<img id="img_Logo" runat="server" alt=""/>
<asp:CheckBox id="chk_LogoKeep" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LogoUrl" runat="server" ControlToValidate="txt_LogoUrl" ErrorMessage="LogoUrl" Display="Dynamic"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_LogoUrl&amp;ExtName=jpg&amp;UpPath=Campus_Logo')"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
