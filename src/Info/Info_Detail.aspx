<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Info.Info_Detail" %>
