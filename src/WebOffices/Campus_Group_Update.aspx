<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Campus_Group_Update" %>
<html><head><title>Campus_Group_Update</title></head><body>
<form id="Form1" runat="server">
<asp:TextBox id="txt_ServiceName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ServiceName" runat="server" ControlToValidate="txt_ServiceName" ErrorMessage="ServiceName" Display="Dynamic"/>
<asp:TextBox id="txt_Terms" runat="server"/>
<asp:DropDownList id="ddl_TermUnit" runat="server"><asp:ListItem Value="day">天</asp:ListItem><asp:ListItem Value="month">月</asp:ListItem><asp:ListItem Value="year">年</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:TextBox id="txt_Currencys" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+(\.\d+)?" id="rev_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:TextBox id="txt_StudentNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_StudentNum" runat="server" ControlToValidate="txt_StudentNum" ErrorMessage="StudentNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_StudentNum" runat="server" ControlToValidate="txt_StudentNum" ErrorMessage="StudentNum" Display="Dynamic"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">高校联盟推荐</asp:ListItem><asp:ListItem Value="12">发布校园活动</asp:ListItem><asp:ListItem Value="13">显示联系方式</asp:ListItem></asp:CheckBoxList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Save" runat="server" Text="Save" OnClick="btn_Save_Click"/></asp:Panel>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
