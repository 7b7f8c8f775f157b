<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Right_Train_Account" %>
<div><%= pub_Traid %></div>
