<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.BrandCompany" %>
