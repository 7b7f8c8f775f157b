<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Browse.Index" %>
