<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Tra_Service_Apply" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/C_Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Service" Src="~/C_Controls/Right_Train_Service.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_Service id="uc_Right_Train_Service" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:DataGrid id="grd_ServiceList" runat="server" DataKeyField="Levelid" OnItemDataBound="ServiceList_ItemDataBound"><Columns><asp:TemplateColumn><ItemTemplate><asp:RadioButton id="rbn_Levelid" runat="server"/> <asp:Label id="lbl_Setting" runat="server"/> <asp:Label id="lbl_Terms" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
