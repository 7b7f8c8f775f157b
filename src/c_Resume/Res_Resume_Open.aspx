<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_Open" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Panel id="pan_Resume" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/><asp:DropDownList id="ddl_Resume" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Resume_SelectedIndexChanged"></asp:DropDownList><asp:Label id="lbl_CutResume" runat="server"/><asp:RadioButtonList id="rbn_VisitState" runat="server"><asp:ListItem Value="1">对所有公开</asp:ListItem><asp:ListItem Value="2">对网站公开</asp:ListItem><asp:ListItem Value="3">完全保密</asp:ListItem></asp:RadioButtonList></asp:Panel>
<asp:Panel id="pan_UnResume" runat="server"><a href="Res_Create_Resume.aspx">创建简历</a></asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
