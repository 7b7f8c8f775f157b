<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Controls.Right_Company_Basic" %>
<div><%= pub_Comid %></div>
