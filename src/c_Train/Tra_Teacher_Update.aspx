<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Tra_Teacher_Update" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Teacher" Src="~/C_Controls/Header_Train_Teacher.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Teacher" Src="~/C_Controls/Right_Train_Teacher.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Teacher id="uc_Header_Train_Teacher" runat="server"/>
<uc2:Right_Train_Teacher id="uc_Right_Train_Teacher" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:TextBox id="txt_Realname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:TextBox id="txt_Lessons" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Lessons" runat="server" ControlToValidate="txt_Lessons" ErrorMessage="Lessons" Display="Dynamic"/>
<asp:TextBox id="txt_ResumeDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeDesc" runat="server" ControlToValidate="txt_ResumeDesc" ErrorMessage="ResumeDesc" Display="Dynamic"/>
<asp:TextBox id="txt_PhotoUrl" runat="server"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../c_Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PhotoUrl&amp;ExtName=jpg&amp;UpPath=Train_Teacher')"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
