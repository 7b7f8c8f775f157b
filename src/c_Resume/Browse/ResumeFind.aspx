<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Browse.ResumeFind" %>
