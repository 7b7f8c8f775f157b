<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Cam_Info_Update" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Info" Src="~/C_Controls/Header_Campus_Info.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Campus_Info" Src="~/C_Controls/Right_Campus_Info.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Info id="uc_Header_Campus_Info" runat="server"/>
<uc2:Right_Campus_Info id="uc_Right_Campus_Info" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:DropDownList id="ddl_TitleColor" runat="server"><asp:ListItem Value="">-</asp:ListItem><asp:ListItem Value="#FF0000">#FF0000</asp:ListItem><asp:ListItem Value="#0000FF">#0000FF</asp:ListItem><asp:ListItem Value="#008000">#008000</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:TextBox id="txt_PictureUrl" runat="server"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PictureUrl&amp;ExtName=jpg&amp;UpPath=Campus_Info')"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
