<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Register_Ok" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_CompanyName" runat="server"/>
<asp:DropDownList id="ddl_Trade" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Trade" runat="server" ControlToValidate="ddl_Trade" ErrorMessage="Trade" Display="Dynamic"/>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">国有企业</asp:ListItem><asp:ListItem Value="2">外商独资．外企办事处</asp:ListItem><asp:ListItem Value="3">中外合营(合资．合作)</asp:ListItem><asp:ListItem Value="4">私营．民营企业</asp:ListItem><asp:ListItem Value="5">上市公司</asp:ListItem><asp:ListItem Value="6">股份制企业</asp:ListItem><asp:ListItem Value="7">集体企业</asp:ListItem><asp:ListItem Value="8">乡镇企业</asp:ListItem><asp:ListItem Value="9">行政机关</asp:ListItem><asp:ListItem Value="10">社会团体．非盈利机构</asp:ListItem><asp:ListItem Value="11">事业单位</asp:ListItem><asp:ListItem Value="12">跨国企业(集团)</asp:ListItem><asp:ListItem Value="20">其他</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Property" runat="server" ControlToValidate="ddl_Property" ErrorMessage="Property" Display="Dynamic"/>
<asp:DropDownList id="ddl_Employee" runat="server"><asp:ListItem Value="9">10人以下</asp:ListItem><asp:ListItem Value="49">10～50人</asp:ListItem><asp:ListItem Value="199">50～200人</asp:ListItem><asp:ListItem Value="499">200～500人</asp:ListItem><asp:ListItem Value="999">500～1000人</asp:ListItem><asp:ListItem Value="1000">1000人以上</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Employee" runat="server" ControlToValidate="ddl_Employee" ErrorMessage="Employee" Display="Dynamic"/>
<asp:DropDownList id="ddl_LocusArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LocusCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_LocusArea" runat="server" ControlToValidate="ddl_LocusArea" ErrorMessage="LocusArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_LocusCity" runat="server" ControlToValidate="ddl_LocusCity" ErrorMessage="LocusCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<input type="hidden" id="hid_LocusCity" runat="server"/>
<asp:TextBox id="txt_CompanyMemo" runat="server" TextMode="MultiLine"/>
<asp:RequiredFieldValidator id="rfv_CompanyMemo" runat="server" ControlToValidate="txt_CompanyMemo" ErrorMessage="CompanyMemo" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:RadioButton id="rbn_Gender1" runat="server" GroupName="Gender"/>
<asp:RadioButton id="rbn_Gender2" runat="server" GroupName="Gender"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:CheckBox id="chk_PhoneKeep" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:CheckBox id="chk_EmailKeep" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_WebSite" runat="server"/>
<asp:TextBox id="txt_PostCode" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d{6}" id="rev_PostCode" runat="server" ControlToValidate="txt_PostCode" ErrorMessage="PostCode" Display="Dynamic"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Address" runat="server" ControlToValidate="txt_Address" ErrorMessage="Address" Display="Dynamic"/>
<asp:ImageButton id="img_Submit" runat="server" AlternateText="Submit" OnClick="img_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
