<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Controls.Template.Headhunt_PersonSearch" %>
<html><head><title>Headhunt_PersonSearch</title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<input type="text" id="Key" name="Key"/> <input type="button" id="btn_SearchPerson" value="搜索人才" onclick="window.open('../../Headhunt/Person_Search.aspx?Trade='+document.Form1.ddl_Trade.value+'&amp;WorkPlace='+document.Form1.ddl_WorkPlace.value+'&amp;PublishDate='+document.Form1.ddl_PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value))"/>
</form></body></html>
