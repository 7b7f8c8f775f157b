<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Info_Search" %>
<html><head><title>Info_Search</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_Typeid" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_TypeSubid" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_TypeSubid" runat="server"/>
<input type="text" id="txt_Key" name="txt_Key"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Info_Search_Result.aspx?Typeid='+encodeURIComponent((document.getElementById('hid_TypeSubid').value||document.getElementById('ddl_Typeid').value))+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
