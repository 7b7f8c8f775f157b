<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Resume_Work" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_Resume" Src="~/C_Controls/Header_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Person_Resume" Src="~/C_Controls/Right_Person_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_Resume id="uc_Header_Person_Resume" runat="server"/>
<uc2:Right_Person_Resume id="uc_Right_Person_Resume" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Label id="lbl_Error" runat="server"/>
<asp:DropDownList id="ddl_wBeginYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wBeginMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wEndYear" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_wEndMonth" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_CompanyTrade" runat="server"></asp:DropDownList>
<asp:RequiredFieldValidator id="rfv_wBeginYear" runat="server" ControlToValidate="ddl_wBeginYear" ErrorMessage="wBeginYear" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_wBeginMonth" runat="server" ControlToValidate="ddl_wBeginMonth" ErrorMessage="wBeginMonth" Display="Dynamic"/>
<asp:TextBox id="txt_CompanyName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_CompanyName" runat="server" ControlToValidate="txt_CompanyName" ErrorMessage="CompanyName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_CompanyTrade" runat="server" ControlToValidate="ddl_CompanyTrade" ErrorMessage="CompanyTrade" Display="Dynamic"/>
<asp:DropDownList id="ddl_CompanyProperty" runat="server"><asp:ListItem Value="1">国有企业</asp:ListItem><asp:ListItem Value="2">外商独资．外企办事处</asp:ListItem><asp:ListItem Value="3">中外合营(合资．合作)</asp:ListItem><asp:ListItem Value="4">私营．民营企业</asp:ListItem><asp:ListItem Value="5">上市公司</asp:ListItem><asp:ListItem Value="6">股份制企业</asp:ListItem><asp:ListItem Value="7">集体企业</asp:ListItem><asp:ListItem Value="8">乡镇企业</asp:ListItem><asp:ListItem Value="9">行政机关</asp:ListItem><asp:ListItem Value="10">社会团体．非盈利机构</asp:ListItem><asp:ListItem Value="11">事业单位</asp:ListItem><asp:ListItem Value="12">跨国企业(集团)</asp:ListItem><asp:ListItem Value="20">其他</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_CompanyEmployee" runat="server"><asp:ListItem Value="9">10人以下</asp:ListItem><asp:ListItem Value="49">10～50人</asp:ListItem><asp:ListItem Value="199">50～200人</asp:ListItem><asp:ListItem Value="499">200～500人</asp:ListItem><asp:ListItem Value="999">500～1000人</asp:ListItem><asp:ListItem Value="1000">1000人以上</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_WorkPlace" runat="server"/>
<asp:TextBox id="txt_Department" runat="server"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobName" runat="server" ControlToValidate="txt_JobName" ErrorMessage="JobName" Display="Dynamic"/>
<asp:TextBox id="txt_JobDesc" runat="server"/>
<asp:TextBox id="txt_LeaveReason" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:DataList id="lit_MyWork" runat="server" OnItemDataBound="lit_MyWork_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "BeginYear") %> <%# DataBinder.Eval(Container.DataItem, "BeginMonth") %> <%# DataBinder.Eval(Container.DataItem, "EndYear") %> <%# DataBinder.Eval(Container.DataItem, "EndMonth") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "CompanyTrade") %> <%# DataBinder.Eval(Container.DataItem, "CompanyProperty") %> <%# DataBinder.Eval(Container.DataItem, "CompanyEmployee") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Department") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "JobDesc") %> <%# DataBinder.Eval(Container.DataItem, "LeaveReason") %> <%# DataBinder.Eval(Container.DataItem, "Lang") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_Date" runat="server"/> <a href="Res_Resume_Work.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=update">修改</a> <a href="Res_Resume_Work.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>&amp;Action=delete">删除</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Label id="lbl_DateValid" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
