<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Train_Level" %>
<html><head><title>Train_Level</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_UserLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="UserLevel_Changed"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_LessonNum" runat="server" ControlToValidate="txt_LessonNum" ErrorMessage="LessonNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_LessonNum" runat="server" ControlToValidate="txt_LessonNum" ErrorMessage="LessonNum" Display="Dynamic"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">知名机构推荐</asp:ListItem><asp:ListItem Value="12">发布课件信息</asp:ListItem><asp:ListItem Value="13">发布培训讲师</asp:ListItem><asp:ListItem Value="14">发布培训视频</asp:ListItem><asp:ListItem Value="15">查看报名信息</asp:ListItem><asp:ListItem Value="16">查看培训需求</asp:ListItem><asp:ListItem Value="17">显示联系方式</asp:ListItem></asp:CheckBoxList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Username" runat="server"/>
<asp:TextBox id="txt_LessonNum" runat="server"/>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_UserLevel" runat="server" ControlToValidate="ddl_UserLevel" ErrorMessage="UserLevel" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:Label id="lbl_TrainName" runat="server"/>
</form></body></html>
