<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Browse.LessonApply" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/C_Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/C_Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_Traid %></div>
<asp:TextBox id="txt_Title" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Title" runat="server" ControlToValidate="txt_Title" ErrorMessage="Title" Display="Dynamic"/>
<asp:RadioButtonList id="rbn_UserType" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList id="ddl_Property" runat="server"><asp:ListItem Value="1">企业内训</asp:ListItem><asp:ListItem Value="2">资格认证</asp:ListItem><asp:ListItem Value="3">IT培训</asp:ListItem><asp:ListItem Value="4">语言培训</asp:ListItem><asp:ListItem Value="5">学历招生</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Property" runat="server" ControlToValidate="ddl_Property" ErrorMessage="Property" Display="Dynamic"/>
<asp:DropDownList id="ddl_Type" runat="server"><asp:ListItem Value="1">面授</asp:ListItem><asp:ListItem Value="2">函授</asp:ListItem><asp:ListItem Value="3">脱产</asp:ListItem><asp:ListItem Value="4">远程</asp:ListItem><asp:ListItem Value="5">内训</asp:ListItem><asp:ListItem Value="6">公开课</asp:ListItem><asp:ListItem Value="7">晚班</asp:ListItem><asp:ListItem Value="8">周末班</asp:ListItem><asp:ListItem Value="19">其他</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Type" runat="server" ControlToValidate="ddl_Type" ErrorMessage="Type" Display="Dynamic"/>
<asp:DropDownList id="ddl_Mans" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="4">4</asp:ListItem><asp:ListItem Value="5">5</asp:ListItem><asp:ListItem Value="6">6</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="8">8</asp:ListItem><asp:ListItem Value="9">9</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="99">大于10</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:TextBox id="txt_EndDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_EndDate" runat="server" ControlToValidate="txt_EndDate" ErrorMessage="EndDate" Display="Dynamic"/>
<asp:TextBox id="txt_TrainDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_TrainDesc" runat="server" ControlToValidate="txt_TrainDesc" ErrorMessage="TrainDesc" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:TextBox id="txt_Mt" runat="server"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
