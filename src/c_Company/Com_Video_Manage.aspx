<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Video_Manage" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Video" Src="~/C_Controls/Right_Company_Video.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Video id="uc_Right_Company_Video" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_VideoUrl %> <%= pub_Subid %></div>
<asp:Panel id="pan_Video" runat="server">
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_DelPhoto" runat="server" Text="DelPhoto" OnClick="btn_DelPhoto_Click"/>
<asp:Label id="lbl_VideoString" runat="server"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:RequiredFieldValidator id="rfv_PhotoUrl" runat="server" ControlToValidate="txt_PhotoUrl" ErrorMessage="PhotoUrl" Display="Dynamic"/>
<asp:CheckBox id="chk_PhotoKeep" runat="server"/>
<img id="img_Photo" runat="server" alt=""/>
<asp:RadioButtonList id="rbl_VideoState" runat="server"><asp:ListItem Value="1">完全公开</asp:ListItem><asp:ListItem Value="2">会员公开</asp:ListItem><asp:ListItem Value="3">完全保密</asp:ListItem></asp:RadioButtonList>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Company_VideoPhoto')"/>
</asp:Panel>
<asp:Panel id="pan_UnVideo" runat="server">您还没有制作企业视频 <a href="Com_Video_Record.aspx">录制视频</a> <a href="Com_Video_Upload.aspx">上传视频</a></asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
