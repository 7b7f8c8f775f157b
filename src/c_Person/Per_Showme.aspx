<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Per_Showme" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Person_Service" Src="~/C_Controls/Right_Person_Service.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Panel id="pan_NoShowme" runat="server"><a href="Per_Showme_Add.aspx">申请自荐人才</a></asp:Panel>
<asp:Panel id="pan_Showme" runat="server"><asp:Label id="lbl_Username" runat="server"/><asp:Label id="lbl_ShowmeAds" runat="server"/><asp:Label id="lbl_ShowmeName" runat="server"/><asp:Label id="lbl_BeginDate" runat="server"/><asp:Label id="lbl_EndDate" runat="server"/><asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/></asp:Panel>
<asp:Panel id="pan_ShowmeNoFlag" runat="server">您的自荐申请正在等待审核</asp:Panel>
<uc9:Right_Person_Service id="uc_Right_Person_Service" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
