<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Train_Group_Update" %>
<html><head><title>Train_Group_Update</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:TextBox id="txt_ServiceName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ServiceName" runat="server" ControlToValidate="txt_ServiceName" ErrorMessage="ServiceName" Display="Dynamic"/>
<asp:TextBox id="txt_Terms" runat="server"/>
<asp:DropDownList id="ddl_TermUnit" runat="server"><asp:ListItem Value="day">天</asp:ListItem><asp:ListItem Value="month">月</asp:ListItem><asp:ListItem Value="year">年</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:TextBox id="txt_Currencys" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+(\.\d+)?" id="rev_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:TextBox id="txt_LessonNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_LessonNum" runat="server" ControlToValidate="txt_LessonNum" ErrorMessage="LessonNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_LessonNum" runat="server" ControlToValidate="txt_LessonNum" ErrorMessage="LessonNum" Display="Dynamic"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">知名机构推荐</asp:ListItem><asp:ListItem Value="12">发布课件信息</asp:ListItem><asp:ListItem Value="13">发布培训讲师</asp:ListItem><asp:ListItem Value="14">发布培训视频</asp:ListItem><asp:ListItem Value="15">查看报名信息</asp:ListItem><asp:ListItem Value="16">查看培训需求</asp:ListItem><asp:ListItem Value="17">显示联系方式</asp:ListItem></asp:CheckBoxList>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
