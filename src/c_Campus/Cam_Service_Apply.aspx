<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Cam_Service_Apply" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_User" Src="~/C_Controls/Header_Campus_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Campus_Service" Src="~/C_Controls/Right_Campus_Service.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_User id="uc_Header_Campus_User" runat="server"/>
<uc2:Right_Campus_Service id="uc_Right_Campus_Service" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:DataGrid id="grd_ServiceList" runat="server" DataKeyField="Levelid" OnItemDataBound="ServiceList_ItemDataBound"><Columns><asp:TemplateColumn><ItemTemplate><asp:RadioButton id="rbn_Levelid" runat="server"/> <asp:Label id="lbl_Setting" runat="server"/> <asp:Label id="lbl_Terms" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
