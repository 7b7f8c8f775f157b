<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Video_UpPhoto" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Video" Src="~/Controls/Right_Train_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_Video id="uc_Right_Train_Video" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete"/>
<asp:RequiredFieldValidator id="rfv_PhotoUrl" runat="server" ControlToValidate="txt_PhotoUrl" ErrorMessage="PhotoUrl" Display="Dynamic"/>
<asp:CheckBox id="chk_PhotoKeep" runat="server"/>
<img id="img_Photo" runat="server" alt=""/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Train_VideoPhoto&amp;ImageName=img_Photo')"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
