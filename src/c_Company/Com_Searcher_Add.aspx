<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Searcher_Add" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Search" Src="~/C_Controls/Header_Company_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script>var XmlPostParam={WishWorkPlaceCity:"wishworkplace"};</script><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_Search id="uc_Header_Company_Search" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_SearchName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SearchName" runat="server" ControlToValidate="txt_SearchName" ErrorMessage="SearchName" Display="Dynamic"/>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceCity" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Trade" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobProperty" runat="server"><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MinAge" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_MaxAge" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Key" runat="server"/>
<asp:RadioButtonList id="rbn_AgentFlag" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList id="ddl_MaxNum" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem><asp:ListItem Value="100">100</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_AcceptMail" runat="server"/>
<asp:Label id="lbl_AcceptMail" runat="server"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_AcceptMail" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<input type="hidden" id="hid_WishWorkPlaceCity" runat="server"/>
<asp:RangeValidator id="rav_JobType" runat="server" ControlToValidate="ddl_JobType" ErrorMessage="JobType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_JobTypeSub" runat="server" ControlToValidate="ddl_JobTypeSub" ErrorMessage="JobTypeSub" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:CheckBox id="chk_EnResume" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
