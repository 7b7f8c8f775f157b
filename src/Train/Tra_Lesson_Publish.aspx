<%@ Page Language="C#" AutoEventWireup="true" Inherits="DranoVio.Train.Tra_Lesson_Publish" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Lesson" Src="~/Controls/Header_Train_Lesson.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Lesson" Src="~/Controls/Right_Train_Lesson.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Lesson id="uc_Header_Train_Lesson" runat="server"/>
<uc2:Right_Train_Lesson id="uc_Right_Train_Lesson" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:TextBox id="txt_LessonName" runat="server"/>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">企业内训</asp:ListItem><asp:ListItem Value="2">资格认证</asp:ListItem><asp:ListItem Value="3">IT培训</asp:ListItem><asp:ListItem Value="4">语言培训</asp:ListItem><asp:ListItem Value="5">学历招生</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Property" runat="server" ControlToValidate="ddl_Property" ErrorMessage="Property" Display="Dynamic"/>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:TextBox id="txt_EndDate" runat="server"/>
<asp:DropDownList id="ddl_LocusPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_LocusPlaceCity" runat="server"></asp:DropDownList>
<asp:RangeValidator id="rav_LocusPlaceArea" runat="server" ControlToValidate="ddl_LocusPlaceArea" ErrorMessage="LocusPlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:RangeValidator id="rav_LocusPlaceCity" runat="server" ControlToValidate="ddl_LocusPlaceCity" ErrorMessage="LocusPlaceCity" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_Price" runat="server"/>
<asp:TextBox id="txt_PictureUrl" runat="server"/>
<asp:TextBox id="txt_Objects" runat="server"/>
<asp:TextBox id="txt_Cause" runat="server"/>
<asp:TextBox id="txt_Content" runat="server"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:TextBox id="txt_Numbers" runat="server"/>
<asp:TextBox id="txt_Teacher" runat="server"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LessonName" runat="server" ControlToValidate="txt_LessonName" ErrorMessage="LessonName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Price" runat="server" ControlToValidate="txt_Price" ErrorMessage="Price" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+(\.\d+)?" id="rev_Price" runat="server" ControlToValidate="txt_Price" ErrorMessage="Price" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Address" runat="server" ControlToValidate="txt_Address" ErrorMessage="Address" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Objects" runat="server" ControlToValidate="txt_Objects" ErrorMessage="Objects" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Cause" runat="server" ControlToValidate="txt_Cause" ErrorMessage="Cause" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Content" runat="server" ControlToValidate="txt_Content" ErrorMessage="Content" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_EndDate" runat="server" ControlToValidate="txt_EndDate" ErrorMessage="EndDate" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Numbers" runat="server" ControlToValidate="txt_Numbers" ErrorMessage="Numbers" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Numbers" runat="server" ControlToValidate="txt_Numbers" ErrorMessage="Numbers" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_PictureUrl&amp;ExtName=jpg&amp;UpPath=Train_Lesson')"/>
<asp:TextBox id="txt_Languages" runat="server"/>
<input type="hidden" id="hid_LocusPlaceCity" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
