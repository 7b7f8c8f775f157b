<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Service_NetPay" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Service" Src="~/C_Controls/Right_Company_Service.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Service id="uc_Right_Company_Service" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:DataGrid id="grd_ServiceList" runat="server" DataKeyField="Levelid" OnItemDataBound="ServiceList_ItemDataBound"><Columns><asp:TemplateColumn><ItemTemplate><asp:RadioButton id="rbn_Levelid" runat="server"/> <asp:Label id="lbl_Setting" runat="server"/> <asp:Label id="lbl_Terms" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
