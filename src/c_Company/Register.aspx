<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Register" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Index" Src="~/C_Controls/Header_Company_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_Index id="uc_Header_Company_Index" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:TextBox id="txt_Username" runat="server"/>
<input type="button" id="btn_CheckUsername" value="检测用户名" onclick="window.open('Register_Check.aspx?Type=username&amp;Value='+encodeURIComponent(document.Form1.txt_Username.value),'Register_Check','width=320,height=160')"/>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\w{4,20}" id="rev_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="Username" Display="Dynamic"/>
<asp:TextBox id="txt_Password" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\S{6,20}" id="rev_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="Password" Display="Dynamic"/>
<asp:TextBox id="txt_Password2" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Password2" runat="server" ControlToValidate="txt_Password2" ErrorMessage="Password2" Display="Dynamic"/>
<asp:CompareValidator id="cov_Password2" runat="server" ControlToValidate="txt_Password2" ErrorMessage="Password2" Display="Dynamic" ControlToCompare="txt_Password"/>
<asp:TextBox id="txt_Email" runat="server"/>
<input type="button" id="btn_CheckEmail" value="检测邮箱" onclick="window.open('Register_Check.aspx?Type=email&amp;Value='+encodeURIComponent(document.Form1.txt_Email.value),'Register_Check','width=320,height=160')"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:CheckBox id="chk_Agree" runat="server" Text="我已阅读并同意"/><a href="../c_Public/UserAgreement.aspx" target="_blank">《用户注册条款》</a>
<asp:ImageButton id="img_Submit" runat="server" AlternateText="Submit" OnClick="img_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
