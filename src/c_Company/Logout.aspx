<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Logout" %>
