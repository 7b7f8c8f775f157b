<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Security_Setting" %>
<html><head><title>Security_Setting</title></head><body>
<form id="Form1" runat="server">
<asp:CheckBoxList id="chk_Setting" runat="server"><asp:ListItem Value="11">查询简历库</asp:ListItem><asp:ListItem Value="12">查询高级人才</asp:ListItem><asp:ListItem Value="13">查询学子简历</asp:ListItem><asp:ListItem Value="14">发送面试邀请</asp:ListItem><asp:ListItem Value="15">应聘简历库</asp:ListItem><asp:ListItem Value="16">企业人才库</asp:ListItem><asp:ListItem Value="17">首页名企招聘</asp:ListItem><asp:ListItem Value="18">首页推荐招聘</asp:ListItem><asp:ListItem Value="19">发布视频招聘</asp:ListItem><asp:ListItem Value="20">制作企业视频</asp:ListItem><asp:ListItem Value="21">发布急聘职位</asp:ListItem><asp:ListItem Value="22">显示联系方式</asp:ListItem><asp:ListItem Value="23">企业自主模板</asp:ListItem><asp:ListItem Value="24">企业电子地图</asp:ListItem></asp:CheckBoxList>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<input type="checkbox" id="chk_All" runat="server"/>
<asp:Label id="lbl_Username" runat="server"/>
</form></body></html>
