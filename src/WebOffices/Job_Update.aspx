<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Job_Update" %>
<html><head><title>Job_Update</title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:RadioButtonList id="rbn_JobProperty" runat="server"><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:RadioButtonList>
<asp:TextBox id="txt_JobNo" runat="server"/>
<asp:TextBox id="txt_ValidityDays" runat="server"/>
<asp:TextBox id="txt_Mans" runat="server"/>
<asp:TextBox id="txt_JobDesc" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Language" runat="server"/>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_JobTypeBox" runat="server"></asp:ListBox>
<asp:ListBox id="lib_JobType" runat="server" SelectionMode="Multiple"></asp:ListBox>
<input type="hidden" id="hid_JobType" runat="server"/>
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:ListBox id="lib_WorkPlaceBox" runat="server"></asp:ListBox>
<asp:ListBox id="lib_WorkPlace" runat="server" SelectionMode="Multiple"></asp:ListBox>
<input type="hidden" id="hid_WorkPlace" runat="server"/>
<asp:DropDownList id="ddl_Department" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_MinAge" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_MaxAge" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LanguageSign" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_JobName" runat="server" ControlToValidate="txt_JobName" ErrorMessage="JobName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_ValidityDays" runat="server" ControlToValidate="txt_ValidityDays" ErrorMessage="ValidityDays" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_ValidityDays" runat="server" ControlToValidate="txt_ValidityDays" ErrorMessage="ValidityDays" Display="Dynamic"/>
<asp:RangeValidator id="rav_ValidityDays" runat="server" ControlToValidate="txt_ValidityDays" ErrorMessage="ValidityDays" Display="Dynamic" MinimumValue="0" MaximumValue="2147483647" Type="Integer"/>
<asp:RequiredFieldValidator id="rfv_Mans" runat="server" ControlToValidate="txt_Mans" ErrorMessage="Mans" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Mans" runat="server" ControlToValidate="txt_Mans" ErrorMessage="Mans" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_JobType" runat="server" ControlToValidate="ddl_JobType" ErrorMessage="JobType" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_WorkPlace" runat="server" ControlToValidate="ddl_WorkPlace" ErrorMessage="WorkPlace" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_JobDesc" runat="server" ControlToValidate="txt_JobDesc" ErrorMessage="JobDesc" Display="Dynamic"/>
<asp:DropDownList id="ddl_MonthPay" runat="server"><asp:ListItem Value="999">1000以下</asp:ListItem><asp:ListItem Value="1999">1000～1999</asp:ListItem><asp:ListItem Value="2999">2000～2999</asp:ListItem><asp:ListItem Value="3999">3000～3999</asp:ListItem><asp:ListItem Value="4999">4000～4999</asp:ListItem><asp:ListItem Value="5999">5000～5999</asp:ListItem><asp:ListItem Value="7999">6000～7999</asp:ListItem><asp:ListItem Value="9999">8000～9999</asp:ListItem><asp:ListItem Value="14999">10000～14999</asp:ListItem><asp:ListItem Value="19999">15000～19999</asp:ListItem><asp:ListItem Value="29999">20000～29999</asp:ListItem><asp:ListItem Value="49999">30000～49999</asp:ListItem><asp:ListItem Value="50000">50000以上</asp:ListItem></asp:DropDownList>
<asp:CheckBox id="chk_Astalk" runat="server"/>
<asp:RequiredFieldValidator id="rfv_MonthPay" runat="server" ControlToValidate="ddl_MonthPay" ErrorMessage="MonthPay" Display="Dynamic"/>
<asp:TextBox id="txt_OtherPay" runat="server"/>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Linkman" runat="server"/>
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
<asp:TextBox id="txt_PostCode" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d{6}" id="rev_PostCode" runat="server" ControlToValidate="txt_PostCode" ErrorMessage="PostCode" Display="Dynamic"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_TestAddress" runat="server"/>
<asp:CheckBox id="chk_Accept" runat="server"/>
<asp:CheckBox id="chk_AutoReply" runat="server"/>
<asp:CheckBox id="chk_AllUpdate" runat="server"/>
<asp:DropDownList id="ddl_ResumeLang" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">中文</asp:ListItem><asp:ListItem Value="2">英文</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_LanguageLevel" runat="server"><asp:ListItem Value="1">一般</asp:ListItem><asp:ListItem Value="2">良好</asp:ListItem><asp:ListItem Value="3">熟练</asp:ListItem><asp:ListItem Value="4">精通</asp:ListItem></asp:DropDownList>
<asp:CheckBox id="chk_BestFlag" runat="server"/>
</form></body></html>
