<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Plurality_Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Plurality" Src="~/C_Controls/Right_Company_Plurality.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Plurality id="uc_Right_Company_Plurality" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DropDownList id="ddl_JobType" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Key" runat="server"/>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<input type="button" id="btn_Search" value="搜索" onclick="var f=document.Form1;location.href='../c_Plurality/Company_Search.aspx?JobType='+f.ddl_JobType.value+'&WorkPlace='+f.ddl_WorkPlace.value+'&PublishDate='+f.ddl_PublishDate.value+'&Key='+encodeURIComponent(f.txt_Key.value)"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
