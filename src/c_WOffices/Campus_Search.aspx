<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Campus_Search" %>
<html><head><title>Campus_Search</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">高等院校</asp:ListItem><asp:ListItem Value="2">高职学校</asp:ListItem><asp:ListItem Value="3">中专学校</asp:ListItem><asp:ListItem Value="4">职业技校</asp:ListItem><asp:ListItem Value="5">培训机构</asp:ListItem><asp:ListItem Value="6">其他</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" name="txt_Key"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Campus_Search_Result.aspx?WorkPlace='+encodeURIComponent(document.getElementById('ddl_WorkPlace').value)+'&amp;Property='+encodeURIComponent(document.getElementById('ddl_Property').value)+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
