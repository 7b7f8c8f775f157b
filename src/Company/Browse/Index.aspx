<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Browse.Index" %>
