<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_Showme_Add" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Person_Service" Src="~/C_Controls/Right_Person_Service.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_Realname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Username" runat="server"/>
<asp:TextBox id="txt_ShowmeAds" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ShowmeAds" runat="server" ControlToValidate="txt_ShowmeAds" ErrorMessage="ShowmeAds" Display="Dynamic"/>
<asp:DropDownList id="ddl_Showmeid" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Showmeid" runat="server" ControlToValidate="ddl_Showmeid" ErrorMessage="Showmeid" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc9:Right_Person_Service id="uc_Right_Person_Service" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
