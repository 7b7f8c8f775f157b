<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Company_NetPay_Up" %>
<html><head><title>Company_NetPay_Up</title></head><body>
<form id="Form1" runat="server">
<asp:DropDownList id="ddl_UserLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="UserLevel_Changed"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_JobNum" runat="server" ControlToValidate="txt_JobNum" ErrorMessage="JobNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_JobNum" runat="server" ControlToValidate="txt_JobNum" ErrorMessage="JobNum" Display="Dynamic"/>
<asp:TextBox id="txt_ResumeNum" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeNum" runat="server" ControlToValidate="txt_ResumeNum" ErrorMessage="ResumeNum" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_ResumeNum" runat="server" ControlToValidate="txt_ResumeNum" ErrorMessage="ResumeNum" Display="Dynamic"/>
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">查询简历库</asp:ListItem><asp:ListItem Value="12">查询高级人才</asp:ListItem><asp:ListItem Value="13">查询学子简历</asp:ListItem><asp:ListItem Value="14">发送面试邀请</asp:ListItem><asp:ListItem Value="15">应聘简历库</asp:ListItem><asp:ListItem Value="16">企业人才库</asp:ListItem><asp:ListItem Value="17">首页名企招聘</asp:ListItem><asp:ListItem Value="18">首页推荐招聘</asp:ListItem><asp:ListItem Value="19">发布视频招聘</asp:ListItem><asp:ListItem Value="20">制作企业视频</asp:ListItem><asp:ListItem Value="21">发布急聘职位</asp:ListItem><asp:ListItem Value="22">显示联系方式</asp:ListItem><asp:ListItem Value="23">企业自主模板</asp:ListItem><asp:ListItem Value="24">企业电子地图</asp:ListItem></asp:CheckBoxList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Label id="lbl_Username" runat="server"/>
<asp:TextBox id="txt_JobTotal" runat="server"/>
<asp:TextBox id="txt_JobNum" runat="server"/>
<asp:TextBox id="txt_BeginDate" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobTotal" runat="server" ControlToValidate="txt_JobTotal" ErrorMessage="JobTotal" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_JobTotal" runat="server" ControlToValidate="txt_JobTotal" ErrorMessage="JobTotal" Display="Dynamic"/>
<asp:TextBox id="txt_ResumeTotal" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ResumeTotal" runat="server" ControlToValidate="txt_ResumeTotal" ErrorMessage="ResumeTotal" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_ResumeTotal" runat="server" ControlToValidate="txt_ResumeTotal" ErrorMessage="ResumeTotal" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_UserLevel" runat="server" ControlToValidate="ddl_UserLevel" ErrorMessage="UserLevel" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_BeginDate" runat="server" ControlToValidate="txt_BeginDate" ErrorMessage="BeginDate" Display="Dynamic"/>
<asp:TextBox id="txt_LogoIndexUrl" runat="server"/>
<input type="button" id="btn_UpPhoto" runat="server" value="UpPhoto" onclick="window.open('../Public/UpLoadFile.aspx?FormName=Form1&amp;EditName=txt_LogoIndexUrl&amp;ExtName=jpg&amp;UpPath=Company_LogoIndex')"/>
<asp:Label id="lbl_CompanyName" runat="server"/>
</form></body></html>
