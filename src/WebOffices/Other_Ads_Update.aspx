<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Other_Ads_Update" %>
<html><head><title>Other_Ads_Update</title></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_AdName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AdName" runat="server" ControlToValidate="txt_AdName" ErrorMessage="AdName" Display="Dynamic"/>
<asp:DropDownList id="ddl_Pageid" runat="server"><asp:ListItem Value="1">首页</asp:ListItem><asp:ListItem Value="2">职位搜索</asp:ListItem><asp:ListItem Value="3">急聘专区</asp:ListItem><asp:ListItem Value="4">企业服务</asp:ListItem><asp:ListItem Value="5">英才自荐</asp:ListItem><asp:ListItem Value="6">猎头服务</asp:ListItem><asp:ListItem Value="7">猎聘职位</asp:ListItem><asp:ListItem Value="8">猎聘英才</asp:ListItem><asp:ListItem Value="9">兼职招聘</asp:ListItem><asp:ListItem Value="10">兼职求职</asp:ListItem><asp:ListItem Value="11">校园招聘</asp:ListItem><asp:ListItem Value="12">培训机构</asp:ListItem><asp:ListItem Value="13">课件下载</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Pageid" runat="server" ControlToValidate="ddl_Pageid" ErrorMessage="Pageid" Display="Dynamic"/>
<asp:TextBox id="txt_AdWidth" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AdWidth" runat="server" ControlToValidate="txt_AdWidth" ErrorMessage="AdWidth" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_AdWidth" runat="server" ControlToValidate="txt_AdWidth" ErrorMessage="AdWidth" Display="Dynamic"/>
<asp:TextBox id="txt_AdHeight" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AdHeight" runat="server" ControlToValidate="txt_AdHeight" ErrorMessage="AdHeight" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_AdHeight" runat="server" ControlToValidate="txt_AdHeight" ErrorMessage="AdHeight" Display="Dynamic"/>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:TextBox id="txt_EndDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_EndDate" runat="server" ControlToValidate="txt_EndDate" ErrorMessage="EndDate" Display="Dynamic"/>
<asp:TextBox id="txt_AdUrl" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AdUrl" runat="server" ControlToValidate="txt_AdUrl" ErrorMessage="AdUrl" Display="Dynamic"/>
<asp:TextBox id="txt_AdFile" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AdFile" runat="server" ControlToValidate="txt_AdFile" ErrorMessage="AdFile" Display="Dynamic"/>
<asp:TextBox id="txt_Orderid" runat="server"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Orderid" runat="server" ControlToValidate="txt_Orderid" ErrorMessage="Orderid" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Error2" runat="server"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_AdFile&amp;ExtName=jpg&amp;UpPath=AdFile_Picture')"/>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
</form></body></html>
