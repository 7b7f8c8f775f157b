<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Public.ReadClick" %>
