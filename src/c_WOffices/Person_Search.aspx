<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Search" %>
<html><head><title>Person_Search</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" name="txt_Key"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Person_Search_Result.aspx?WorkPlace='+encodeURIComponent(document.getElementById('ddl_WorkPlace').value)+'&amp;Sex='+encodeURIComponent(document.getElementById('ddl_Sex').value)+'&amp;Degree='+encodeURIComponent(document.getElementById('ddl_Degree').value)+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
