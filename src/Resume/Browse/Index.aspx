<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Browse.Index" %>
