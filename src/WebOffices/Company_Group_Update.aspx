<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Company_Group_Update" %>
<html><head><title>Company_Group_Update</title></head><body>
<form id="Form1" runat="server">
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:TextBox id="txt_ServiceName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ServiceName" runat="server" ControlToValidate="txt_ServiceName" ErrorMessage="ServiceName" Display="Dynamic"/>
<asp:TextBox id="txt_Terms" runat="server"/>
<asp:DropDownList id="ddl_TermUnit" runat="server"><asp:ListItem Value="day">天</asp:ListItem><asp:ListItem Value="month">月</asp:ListItem><asp:ListItem Value="year">年</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Terms" runat="server" ControlToValidate="txt_Terms" ErrorMessage="Terms" Display="Dynamic"/>
<asp:TextBox id="txt_Currencys" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+(\.\d+)?" id="rev_Currencys" runat="server" ControlToValidate="txt_Currencys" ErrorMessage="Currencys" Display="Dynamic"/>
<asp:TextBox id="txt_JobNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobNum" runat="server" ControlToValidate="txt_JobNum" ErrorMessage="JobNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_JobNum" runat="server" ControlToValidate="txt_JobNum" ErrorMessage="JobNum" Display="Dynamic"/>
<asp:TextBox id="txt_ResumeNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeNum" runat="server" ControlToValidate="txt_ResumeNum" ErrorMessage="ResumeNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_ResumeNum" runat="server" ControlToValidate="txt_ResumeNum" ErrorMessage="ResumeNum" Display="Dynamic"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">查询简历库</asp:ListItem><asp:ListItem Value="12">查询高级人才</asp:ListItem><asp:ListItem Value="13">查询学子简历</asp:ListItem><asp:ListItem Value="14">发送面试邀请</asp:ListItem><asp:ListItem Value="15">应聘简历库</asp:ListItem><asp:ListItem Value="16">企业人才库</asp:ListItem><asp:ListItem Value="17">首页名企招聘</asp:ListItem><asp:ListItem Value="18">首页推荐招聘</asp:ListItem><asp:ListItem Value="19">发布视频招聘</asp:ListItem><asp:ListItem Value="20">制作企业视频</asp:ListItem><asp:ListItem Value="21">发布急聘职位</asp:ListItem><asp:ListItem Value="22">显示联系方式</asp:ListItem><asp:ListItem Value="23">企业自主模板</asp:ListItem><asp:ListItem Value="24">企业电子地图</asp:ListItem></asp:CheckBoxList>
<asp:Label id="lbl_Error" runat="server"/>
</form></body></html>
