<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Logout" %>
