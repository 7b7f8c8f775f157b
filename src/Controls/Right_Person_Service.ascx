<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Right_Person_Service" %>
