<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_EnWish" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:RadioButtonList id="rbn_Abroad" runat="server"><asp:ListItem Value="1">有</asp:ListItem><asp:ListItem Value="0">没有</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList id="ddl_CurrentPayType" runat="server"><asp:ListItem Value="1">年薪</asp:ListItem><asp:ListItem Value="2">月薪</asp:ListItem><asp:ListItem Value="3">日薪</asp:ListItem><asp:ListItem Value="4">时薪</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CurrentPayCurrency" runat="server"><asp:ListItem Value="1">人民币</asp:ListItem><asp:ListItem Value="2">美元</asp:ListItem><asp:ListItem Value="3">欧元</asp:ListItem><asp:ListItem Value="4">英镑</asp:ListItem><asp:ListItem Value="5">港币</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CurrentTrade" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_OnJobYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_OnJobMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_OnJobDay" runat="server"></asp:DropDownList>
<asp:TextBox id="txt_CurrentPay" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_CurrentPay" runat="server" ControlToValidate="txt_CurrentPay" ErrorMessage="CurrentPay" Display="Dynamic"/>
<asp:TextBox id="txt_Require" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<input type="hidden" id="hid_CurrentJob" runat="server"/>
<input type="hidden" id="hid_WishTrade" runat="server"/>
<input type="hidden" id="hid_WishJob" runat="server"/>
<input type="hidden" id="hid_WishWorkPlace" runat="server"/>
<asp:DropDownList id="ddl_CurrentJobLevel" runat="server"><asp:ListItem Value="1">实习生</asp:ListItem><asp:ListItem Value="2">初级职位(两年以下工作经验)</asp:ListItem><asp:ListItem Value="3">中级职位(两年以上工作经验)</asp:ListItem><asp:ListItem Value="5">高级职位(非管理类)</asp:ListItem><asp:ListItem Value="7">高级职位(管理类)</asp:ListItem><asp:ListItem Value="9">高级决策层(CEO,EVP,GM...)</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CurrentJobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_CurrentJob" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_CurrentJobLevel" runat="server" ControlToValidate="ddl_CurrentJobLevel" ErrorMessage="CurrentJobLevel" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RequiredFieldValidator id="rfv_WorkYears" runat="server" ControlToValidate="ddl_WorkYears" ErrorMessage="WorkYears" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishPayType" runat="server"><asp:ListItem Value="1">年薪</asp:ListItem><asp:ListItem Value="2">月薪</asp:ListItem><asp:ListItem Value="3">日薪</asp:ListItem><asp:ListItem Value="4">时薪</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WishPayCurrency" runat="server"><asp:ListItem Value="1">人民币</asp:ListItem><asp:ListItem Value="2">美元</asp:ListItem><asp:ListItem Value="3">欧元</asp:ListItem><asp:ListItem Value="4">英镑</asp:ListItem><asp:ListItem Value="5">港币</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_WishPay" runat="server"/>
<asp:CheckBox id="chk_WishConsult" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_WishPay" runat="server" ControlToValidate="txt_WishPay" ErrorMessage="WishPay" Display="Dynamic"/>
<asp:DropDownList id="ddl_OnJobType" runat="server"><asp:ListItem Value="7">1周以内</asp:ListItem><asp:ListItem Value="14">2周以内</asp:ListItem><asp:ListItem Value="30">1个月内</asp:ListItem><asp:ListItem Value="60">1～3个月</asp:ListItem><asp:ListItem Value="90">3个月后</asp:ListItem><asp:ListItem Value="99">面谈</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_CurrentTrade" runat="server" ControlToValidate="ddl_CurrentTrade" ErrorMessage="CurrentTrade" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_WishWorkPlaceCity" runat="server"></asp:ListBox>
<asp:RequiredFieldValidator id="rfv_WishWorkPlace" runat="server" ControlToValidate="lib_WishWorkPlace" ErrorMessage="WishWorkPlace" Display="Dynamic"/>
<asp:ListBox id="lib_WishWorkPlace" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:ListBox id="lib_WishTradeBox" runat="server"></asp:ListBox>
<asp:ListBox id="lib_WishTrade" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:DropDownList id="ddl_WishJob" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_WishJobBox" runat="server"></asp:ListBox>
<asp:RangeValidator id="rav_CurrentJobType" runat="server" ControlToValidate="ddl_CurrentJobType" ErrorMessage="CurrentJobType" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_CurrentJob" runat="server" ControlToValidate="ddl_CurrentJob" ErrorMessage="CurrentJob" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RadioButtonList id="rbn_WishJobProperty" runat="server"><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:RadioButtonList>
<asp:RequiredFieldValidator id="rfv_WishTrade" runat="server" ControlToValidate="lib_WishTrade" ErrorMessage="WishTrade" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_WishJob" runat="server" ControlToValidate="ddl_WishJob" ErrorMessage="WishJob" Display="Dynamic"/>
<asp:ListBox id="lib_WishJob" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
