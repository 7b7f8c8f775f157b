<%@ Control Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Right_Train_Video" %>
