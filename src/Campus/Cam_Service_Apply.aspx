<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Service_Apply" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/Controls/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:DataGrid id="grd_ServiceList" runat="server" DataKeyField="Levelid" OnItemDataBound="ServiceList_ItemDataBound"><Columns><asp:TemplateColumn><ItemTemplate><asp:RadioButton id="rbn_Levelid" runat="server"/> <asp:Label id="lbl_Setting" runat="server"/> <asp:Label id="lbl_Terms" runat="server"/></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
