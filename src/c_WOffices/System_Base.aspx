<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.System_Base" %>
<html><head><title>System_Base</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:TextBox id="txt_WebName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WebName" runat="server" ControlToValidate="txt_WebName" ErrorMessage="WebName" Display="Dynamic"/>
<asp:RadioButton id="rbn_WebState1" runat="server" GroupName="WebState"/>
<asp:RadioButton id="rbn_WebState2" runat="server" GroupName="WebState"/>
<asp:TextBox id="txt_CloseInfo" runat="server"/>
<asp:TextBox id="txt_WebDomain" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WebDomain" runat="server" ControlToValidate="txt_WebDomain" ErrorMessage="WebDomain" Display="Dynamic"/>
<asp:TextBox id="txt_WebUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WebUrl" runat="server" ControlToValidate="txt_WebUrl" ErrorMessage="WebUrl" Display="Dynamic"/>
<asp:TextBox id="txt_CopyRight" runat="server"/>
<asp:RequiredFieldValidator id="rfv_CopyRight" runat="server" ControlToValidate="txt_CopyRight" ErrorMessage="CopyRight" Display="Dynamic"/>
<asp:TextBox id="txt_WebTitle" runat="server"/>
<asp:RequiredFieldValidator id="rfv_WebTitle" runat="server" ControlToValidate="txt_WebTitle" ErrorMessage="WebTitle" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:TextBox id="txt_Msn" runat="server"/>
<asp:TextBox id="txt_PostCode" runat="server"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_IcpCode" runat="server"/>
<asp:TextBox id="txt_MetaKeyword" runat="server"/>
<asp:DropDownList id="ddl_BbsFlag" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="0">0</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_MetaDesc" runat="server"/>
<asp:TextBox id="txt_Payid" runat="server"/>
<asp:TextBox id="txt_Paykey" runat="server"/>
<asp:TextBox id="txt_FmsServer" runat="server"/>
<asp:RequiredFieldValidator id="rfv_IcpCode" runat="server" ControlToValidate="txt_IcpCode" ErrorMessage="IcpCode" Display="Dynamic"/>
<asp:TextBox id="txt_MailSmtp" runat="server"/>
<asp:RequiredFieldValidator id="rfv_MailStmp" runat="server" ControlToValidate="txt_MailSmtp" ErrorMessage="MailStmp" Display="Dynamic"/>
<asp:TextBox id="txt_MailUsername" runat="server"/>
<asp:RequiredFieldValidator id="rfv_MailUsername" runat="server" ControlToValidate="txt_MailUsername" ErrorMessage="MailUsername" Display="Dynamic"/>
<asp:TextBox id="txt_MailPassword" runat="server"/>
<asp:RequiredFieldValidator id="rfv_MailPassword" runat="server" ControlToValidate="txt_MailPassword" ErrorMessage="MailPassword" Display="Dynamic"/>
<asp:TextBox id="txt_MailFrom" runat="server"/>
<asp:RequiredFieldValidator id="rfv_MailFrom" runat="server" ControlToValidate="txt_MailFrom" ErrorMessage="MailFrom" Display="Dynamic"/>
<asp:RadioButton id="rbn_MailRegister1" runat="server" GroupName="MailRegister"/>
<asp:RadioButton id="rbn_MailRegister2" runat="server" GroupName="MailRegister"/>
<asp:RadioButton id="rbn_CompanyContact1" runat="server" GroupName="CompanyContact"/>
<asp:RadioButton id="rbn_CompanyContact2" runat="server" GroupName="CompanyContact"/>
<asp:TextBox id="txt_VideoRecordPath" runat="server"/>
<asp:TextBox id="txt_VideoRoomPath" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:RequiredFieldValidator id="rfv_Payid" runat="server" ControlToValidate="txt_Payid" ErrorMessage="Payid" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Paykey" runat="server" ControlToValidate="txt_Paykey" ErrorMessage="Paykey" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_FmsServer" runat="server" ControlToValidate="txt_FmsServer" ErrorMessage="FmsServer" Display="Dynamic"/>
</form></body></html>
