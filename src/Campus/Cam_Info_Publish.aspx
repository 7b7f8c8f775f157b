<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Info_Publish" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Info" Src="~/Controls/Header_Campus_Info.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Info id="uc_Header_Campus_Info" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:DropDownList id="ddl_TitleColor" runat="server"><asp:ListItem Value="">-</asp:ListItem><asp:ListItem Value="#FF0000">#FF0000</asp:ListItem><asp:ListItem Value="#0000FF">#0000FF</asp:ListItem><asp:ListItem Value="#008000">#008000</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:TextBox id="txt_PictureUrl" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PictureUrl&amp;ExtName=jpg&amp;UpPath=Campus_Info')"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
