<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Video.Room.Avc_Settings" %>
