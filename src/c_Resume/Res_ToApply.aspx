<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_ToApply" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:DropDownList id="ddl_Letter" runat="server"></asp:DropDownList>
<asp:Label id="lbl_LetterDesc" runat="server"/>
<asp:CheckBox id="chk_Letter" runat="server"/>
<asp:TextBox id="txt_Letter" runat="server" TextMode="MultiLine"/>
<asp:DataList id="lit_JobList" runat="server" DataKeyField="Jobid" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:CheckBox id="chk_Jobid" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_ResumeList" runat="server" DataKeyField="Resid" OnItemDataBound="ResumeList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ResumeName") %> <%# DataBinder.Eval(Container.DataItem, "LanguageSign") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitState") %> <%# DataBinder.Eval(Container.DataItem, "DefaultSign") %> <%# DataBinder.Eval(Container.DataItem, "cnResume") %> <%# DataBinder.Eval(Container.DataItem, "StateBasic") %> <%# DataBinder.Eval(Container.DataItem, "StateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "ResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "enResume") %> <%# DataBinder.Eval(Container.DataItem, "EnStateBasic") %> <%# DataBinder.Eval(Container.DataItem, "EnStateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "EnResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <asp:RadioButton id="rbn_Resid" runat="server"/> <asp:Panel id="pan_CnResume" runat="server"><asp:CheckBox id="chk_CnResume" runat="server"/><asp:Label id="lbl_CnLevel" runat="server"/></asp:Panel> <asp:Panel id="pan_EnResume" runat="server"><asp:CheckBox id="chk_EnResume" runat="server"/><asp:Label id="lbl_EnLevel" runat="server"/></asp:Panel> </ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
<script type="text/javascript">
function LetterChanged(){var c=document.getElementById('chk_Letter').checked;document.getElementById('txt_Letter').disabled=!c;document.getElementById('ddl_Letter').disabled=!c;}
function ChangeLetter(n){var d=document.getElementById('ddl_Letter'),h=document.getElementsByName('Hidden'+d.value);if(h.length)document.getElementById('txt_Letter').value=h[0].value;}
</script>
</form></body></html>
