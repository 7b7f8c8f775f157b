<%@ Application Inherits="DranoVio.Global" %>
