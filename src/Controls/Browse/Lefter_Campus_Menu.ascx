<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Browse.Lefter_Campus_Menu" %>
<div><%= pub_Camid %></div>
