<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Browse.Index" %>
