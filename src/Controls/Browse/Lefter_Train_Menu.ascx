<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Browse.Lefter_Train_Menu" %>
<div><%= pub_Traid %></div>
