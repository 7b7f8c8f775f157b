<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Job_Search" %>
<html><head><title>Job_Search</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" runat="server"/>
<asp:DropDownList id="ddl_JobProperty" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:DropDownList>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Job_Search_Result.aspx?JobType='+encodeURIComponent((document.getElementById('hid_JobTypeSub').value||document.getElementById('ddl_JobType').value))+'&amp;WorkPlace='+encodeURIComponent((document.getElementById('hid_WorkPlaceCity').value||document.getElementById('ddl_WorkPlaceArea').value))+'&amp;Trade='+encodeURIComponent(document.getElementById('ddl_Trade').value)+'&amp;JobProperty='+encodeURIComponent(document.getElementById('ddl_JobProperty').value)+'&amp;PublishDate='+encodeURIComponent(document.getElementById('ddl_PublishDate').value)+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
