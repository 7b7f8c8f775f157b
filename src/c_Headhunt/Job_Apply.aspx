<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Headhunt.Job_Apply" %>
