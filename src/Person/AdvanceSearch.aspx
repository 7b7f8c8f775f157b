<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Person.AdvanceSearch" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">行业不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_MinAge" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_MaxAge" runat="server"></asp:DropDownList>
<asp:RadioButton id="rbn_Class1" runat="server" GroupName="KeyClass" Checked="true"/>
<asp:RadioButton id="rbn_Class2" runat="server" GroupName="KeyClass"/>
<input type="text" id="txt_Key" runat="server"/>
<asp:DropDownList id="ddl_JobProperty" runat="server"><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MonthPay" runat="server"><asp:ListItem Value="999">1000以下</asp:ListItem><asp:ListItem Value="1999">1000～1999</asp:ListItem><asp:ListItem Value="2999">2000～2999</asp:ListItem><asp:ListItem Value="3999">3000～3999</asp:ListItem><asp:ListItem Value="4999">4000～4999</asp:ListItem><asp:ListItem Value="5999">5000～5999</asp:ListItem><asp:ListItem Value="7999">6000～7999</asp:ListItem><asp:ListItem Value="9999">8000～9999</asp:ListItem><asp:ListItem Value="14999">10000～14999</asp:ListItem><asp:ListItem Value="19999">15000～19999</asp:ListItem><asp:ListItem Value="29999">20000～29999</asp:ListItem><asp:ListItem Value="49999">30000～49999</asp:ListItem><asp:ListItem Value="50000">50000以上</asp:ListItem></asp:DropDownList>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<input type="button" value="搜索" onclick="var g=function(i){var e=document.getElementById(i);var v=e?e.value:'';return v=='1000'?'':v;};location.href='Per_Search_Quick.aspx?Trade='+g('ddl_Trade')+'&amp;JobType='+(g('hid_JobTypeSub')||g('ddl_JobType'))+'&amp;WorkPlace='+(g('hid_WorkPlaceCity')||g('ddl_WorkPlaceArea'))+'&amp;PublishDate='+g('ddl_PublishDate')+'&amp;KeyClass='+(document.getElementById('rbn_Class2')&amp;&amp;document.getElementById('rbn_Class2').checked?'2':'1')+'&amp;Key='+encodeURIComponent(g('txt_Key'))">
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
