<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Advance_Update" %>
<html><head><title>Person_Advance_Update</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_WorkYears" runat="server" ControlToValidate="ddl_WorkYears" ErrorMessage="WorkYears" Display="Dynamic"/>
<asp:ListBox id="lib_WishTradeBox" runat="server"></asp:ListBox>
<asp:ListBox id="lib_WishTrade" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:RequiredFieldValidator id="rfv_WishTrade" runat="server" ControlToValidate="lib_WishTrade" ErrorMessage="WishTrade" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishJob" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_WishJobBox" runat="server"></asp:ListBox>
<asp:ListBox id="lib_WishJob" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:RequiredFieldValidator id="rfv_WishJob" runat="server" ControlToValidate="ddl_WishJob" ErrorMessage="WishJob" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_WishWorkPlaceCity" runat="server"></asp:ListBox>
<asp:ListBox id="lib_WishWorkPlace" runat="server" SelectionMode="Multiple"></asp:ListBox>
<asp:RequiredFieldValidator id="rfv_WishWorkPlace" runat="server" ControlToValidate="lib_WishWorkPlace" ErrorMessage="WishWorkPlace" Display="Dynamic"/>
<asp:DropDownList id="ddl_WishPayType" runat="server"><asp:ListItem Value="1">年薪</asp:ListItem><asp:ListItem Value="2">月薪</asp:ListItem><asp:ListItem Value="3">日薪</asp:ListItem><asp:ListItem Value="4">时薪</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WishPayCurrency" runat="server"><asp:ListItem Value="1">人民币</asp:ListItem><asp:ListItem Value="2">美元</asp:ListItem><asp:ListItem Value="3">欧元</asp:ListItem><asp:ListItem Value="4">英镑</asp:ListItem><asp:ListItem Value="5">港币</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_WishPay" runat="server"/>
<asp:CheckBox id="chk_WishConsult" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_WishPay" runat="server" ControlToValidate="txt_WishPay" ErrorMessage="WishPay" Display="Dynamic"/>
<asp:TextBox id="txt_EduDesc" runat="server"/>
<asp:TextBox id="txt_WorkDesc" runat="server"/>
<asp:TextBox id="txt_Achievement" runat="server"/>
<asp:TextBox id="txt_Appraise" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="hidden" id="hid_WishTrade" runat="server"/>
<input type="hidden" id="hid_WishJob" runat="server"/>
<input type="hidden" id="hid_WishWorkPlace" runat="server"/>
<asp:RequiredFieldValidator id="rfv_EduDesc" runat="server" ControlToValidate="txt_EduDesc" ErrorMessage="EduDesc" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_WorkDesc" runat="server" ControlToValidate="txt_WorkDesc" ErrorMessage="WorkDesc" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Achievement" runat="server" ControlToValidate="txt_Achievement" ErrorMessage="Achievement" Display="Dynamic"/>
<input type="hidden" id="hid_Flag" runat="server"/>
</form></body></html>
