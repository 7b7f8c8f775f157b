<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Train_Search" %>
<html><head><title>Train_Search</title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">企业内训</asp:ListItem><asp:ListItem Value="2">资格认证</asp:ListItem><asp:ListItem Value="3">IT培训</asp:ListItem><asp:ListItem Value="4">语言培训</asp:ListItem><asp:ListItem Value="5">学历招生</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" name="txt_Key"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Train_Search_Result.aspx?WorkPlace='+encodeURIComponent(document.getElementById('ddl_WorkPlace').value)+'&amp;Property='+encodeURIComponent(document.getElementById('ddl_Property').value)+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
