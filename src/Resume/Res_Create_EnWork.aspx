<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Create_EnWork" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:DropDownList id="ddl_eBeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eBeginMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_eEndMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wBeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wBeginMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wEndYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wEndMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_SpecialtyType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LanguageName" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Mastery" runat="server"><asp:ListItem Value="1">一般</asp:ListItem><asp:ListItem Value="2">良好</asp:ListItem><asp:ListItem Value="3">熟练</asp:ListItem><asp:ListItem Value="4">精通</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CompanyTrade" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_eBeginYear" runat="server" ControlToValidate="ddl_eBeginYear" ErrorMessage="eBeginYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_eBeginMonth" runat="server" ControlToValidate="ddl_eBeginMonth" ErrorMessage="eBeginMonth" Display="Dynamic"/>
<asp:TextBox id="txt_SchoolName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SchoolName" runat="server" ControlToValidate="txt_SchoolName" ErrorMessage="SchoolName" Display="Dynamic"/>
<asp:TextBox id="txt_SchoolPlace" runat="server"/>
<asp:RequiredFieldValidator id="rfv_SpecialtyType" runat="server" ControlToValidate="ddl_SpecialtyType" ErrorMessage="SpecialtyType" Display="Dynamic"/>
<asp:TextBox id="txt_Specialty" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Specialty" runat="server" ControlToValidate="txt_Specialty" ErrorMessage="Specialty" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Degree" runat="server" ControlToValidate="ddl_Degree" ErrorMessage="Degree" Display="Dynamic"/>
<asp:TextBox id="txt_CertNo" runat="server"/>
<asp:TextBox id="txt_SpecialtyDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_wBeginYear" runat="server" ControlToValidate="ddl_wBeginYear" ErrorMessage="wBeginYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_wBeginMonth" runat="server" ControlToValidate="ddl_wBeginMonth" ErrorMessage="wBeginMonth" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_LanguageName" runat="server" ControlToValidate="ddl_LanguageName" ErrorMessage="LanguageName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Mastery" runat="server" ControlToValidate="ddl_Mastery" ErrorMessage="Mastery" Display="Dynamic"/>
<asp:TextBox id="txt_CompanyName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_CompanyName" runat="server" ControlToValidate="txt_CompanyName" ErrorMessage="CompanyName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_CompanyTrade" runat="server" ControlToValidate="ddl_CompanyTrade" ErrorMessage="CompanyTrade" Display="Dynamic"/>
<asp:DropDownList id="ddl_CompanyProperty" runat="server"><asp:ListItem Value="1">国有企业</asp:ListItem><asp:ListItem Value="2">外商独资．外企办事处</asp:ListItem><asp:ListItem Value="3">中外合营(合资．合作)</asp:ListItem><asp:ListItem Value="4">私营．民营企业</asp:ListItem><asp:ListItem Value="5">上市公司</asp:ListItem><asp:ListItem Value="6">股份制企业</asp:ListItem><asp:ListItem Value="7">集体企业</asp:ListItem><asp:ListItem Value="8">乡镇企业</asp:ListItem><asp:ListItem Value="9">行政机关</asp:ListItem><asp:ListItem Value="10">社会团体．非盈利机构</asp:ListItem><asp:ListItem Value="11">事业单位</asp:ListItem><asp:ListItem Value="12">跨国企业(集团)</asp:ListItem><asp:ListItem Value="20">其他</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CompanyEmployee" runat="server"><asp:ListItem Value="9">10人以下</asp:ListItem><asp:ListItem Value="49">10～50人</asp:ListItem><asp:ListItem Value="199">50～200人</asp:ListItem><asp:ListItem Value="499">200～500人</asp:ListItem><asp:ListItem Value="999">500～1000人</asp:ListItem><asp:ListItem Value="1000">1000人以上</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_WorkPlace" runat="server"/>
<asp:TextBox id="txt_Department" runat="server"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobName" runat="server" ControlToValidate="txt_JobName" ErrorMessage="JobName" Display="Dynamic"/>
<asp:TextBox id="txt_JobDesc" runat="server"/>
<asp:TextBox id="txt_LeaveReason" runat="server"/>
<asp:Label id="lbl_eDateValid" runat="server"/>
<asp:Label id="lbl_wDateValid" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
