<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Video_Company_Manage" %>
<html><head><title>Video_Company_Manage</title></head><body>
<form id="Form1" runat="server">
<asp:Panel id="pan_Video" runat="server">
<div><%= pub_VideoUrl %></div>
<img id="img_Photo" runat="server" alt=""/>
<asp:Button id="btn_DelPhoto" runat="server" Text="DelPhoto"/>
<asp:RadioButtonList id="rbl_VideoState" runat="server"><asp:ListItem Value="1">完全公开</asp:ListItem><asp:ListItem Value="2">会员公开</asp:ListItem><asp:ListItem Value="3">完全保密</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList id="ddl_VideoFlag" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_VideoDate" runat="server"/>
<asp:TextBox id="txt_VideoEndDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_VideoDate" runat="server" ControlToValidate="txt_VideoDate" ErrorMessage="VideoDate" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_VideoEndDate" runat="server" ControlToValidate="txt_VideoEndDate" ErrorMessage="VideoEndDate" Display="Dynamic"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
</asp:Panel>
<asp:Panel id="pan_UnVideo" runat="server">
<asp:TextBox id="txt_VideoUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_VideoUrl" runat="server" ControlToValidate="txt_VideoUrl" ErrorMessage="VideoUrl" Display="Dynamic"/>
<input type="button" id="btn_UpLoad" runat="server" value="UpLoad" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_VideoUrl&amp;ExtName=flv&amp;UpPath=Company_Video')"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_PhotoUrl" runat="server" ControlToValidate="txt_PhotoUrl" ErrorMessage="PhotoUrl" Display="Dynamic"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Company_VideoPhoto')"/>
<asp:Button id="btn_Load" runat="server" Text="Load" OnClick="btn_Load_Click"/>
</asp:Panel>
</form></body></html>
