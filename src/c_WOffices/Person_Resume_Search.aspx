<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Resume_Search" %>
<html><head><title>Person_Resume_Search</title><script>var XmlPostParam={WishWorkPlaceCity:"wishworkplace"};</script><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<input type="hidden" id="hid_WishWorkPlaceCity" runat="server"/>
<asp:DropDownList id="ddl_JobProperty" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MinAge" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MaxAge" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceCity" runat="server"></asp:DropDownList>
<asp:CheckBox id="chk_EnResume" runat="server"/>
<asp:DropDownList id="ddl_Language" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_VisitState" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">对所有公开</asp:ListItem><asp:ListItem Value="2">对网站公开</asp:ListItem><asp:ListItem Value="3">完全保密</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" runat="server"/>
<input type="button" id="btn_Search" value="Search" onclick="location.href='Person_Resume_SearchResult.aspx?JobType='+encodeURIComponent((document.getElementById('hid_JobTypeSub').value||document.getElementById('ddl_JobType').value))+'&amp;WishWorkPlace='+encodeURIComponent((document.getElementById('hid_WishWorkPlaceCity').value||document.getElementById('ddl_WishWorkPlaceArea').value))+'&amp;Trade='+encodeURIComponent(document.getElementById('ddl_Trade').value)+'&amp;JobProperty='+encodeURIComponent(document.getElementById('ddl_JobProperty').value)+'&amp;Degree='+encodeURIComponent(document.getElementById('ddl_Degree').value)+'&amp;WorkYears='+encodeURIComponent(document.getElementById('ddl_WorkYears').value)+'&amp;Sex='+encodeURIComponent(document.getElementById('ddl_Sex').value)+'&amp;MinAge='+encodeURIComponent(document.getElementById('ddl_MinAge').value)+'&amp;MaxAge='+encodeURIComponent(document.getElementById('ddl_MaxAge').value)+'&amp;Language='+encodeURIComponent((document.getElementById('chk_EnResume').checked?2:0))+'&amp;VisitState='+encodeURIComponent(document.getElementById('ddl_VisitState').value)+'&amp;PublishDate='+encodeURIComponent(document.getElementById('ddl_PublishDate').value)+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value);"/>
</form></body></html>
