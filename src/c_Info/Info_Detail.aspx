<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Info.Info_Detail" %>
