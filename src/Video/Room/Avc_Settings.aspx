<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Video.Room.Avc_Settings" %>
