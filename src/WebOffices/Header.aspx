<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Header" %>
