<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Browse.Index" %>
