<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.C_Controls.Right_Campus_Account" %>
<div><%= pub_Camid %></div>
