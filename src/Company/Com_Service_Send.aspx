<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Service_Send" %>
