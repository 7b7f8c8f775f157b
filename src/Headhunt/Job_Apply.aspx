<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Headhunt.Job_Apply" %>
