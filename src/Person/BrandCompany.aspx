<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.BrandCompany" %>
