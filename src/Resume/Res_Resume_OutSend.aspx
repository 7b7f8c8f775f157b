<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Resume.Res_Resume_OutSend" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<asp:TextBox id="txt_AcceptMail" runat="server"/>
<asp:TextBox id="txt_Subject" runat="server"/>
<asp:RequiredFieldValidator id="rfv_AcceptMail" runat="server" ControlToValidate="txt_AcceptMail" ErrorMessage="AcceptMail" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Subject" runat="server" ControlToValidate="txt_Subject" ErrorMessage="Subject" Display="Dynamic"/>
<asp:Button id="btn_Send" runat="server" Text="Send" OnClick="btn_Send_Click"/>
<asp:DropDownList id="ddl_Letter" runat="server"></asp:DropDownList>
<asp:Label id="lbl_LetterDesc" runat="server"/>
<asp:CheckBox id="chk_Letter" runat="server"/>
<asp:TextBox id="txt_Letter" runat="server" TextMode="MultiLine"/>
<asp:RegularExpressionValidator id="rev_AcceptMail" runat="server" ControlToValidate="txt_AcceptMail" ErrorMessage="AcceptMail" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:DataList id="lit_ResumeList" runat="server" DataKeyField="Resid" OnItemDataBound="ResumeList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ResumeName") %> <%# DataBinder.Eval(Container.DataItem, "LanguageSign") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitState") %> <%# DataBinder.Eval(Container.DataItem, "DefaultSign") %> <%# DataBinder.Eval(Container.DataItem, "cnResume") %> <%# DataBinder.Eval(Container.DataItem, "StateBasic") %> <%# DataBinder.Eval(Container.DataItem, "StateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "ResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "enResume") %> <%# DataBinder.Eval(Container.DataItem, "EnStateBasic") %> <%# DataBinder.Eval(Container.DataItem, "EnStateWishJob") %> <%# DataBinder.Eval(Container.DataItem, "EnResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <asp:RadioButton id="rbn_Resid" runat="server"/> <asp:Panel id="pan_CnResume" runat="server"><asp:CheckBox id="chk_CnResume" runat="server"/><asp:Label id="lbl_CnLevel" runat="server"/></asp:Panel> <asp:Panel id="pan_EnResume" runat="server"><asp:CheckBox id="chk_EnResume" runat="server"/><asp:Label id="lbl_EnLevel" runat="server"/></asp:Panel> </ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
<script type="text/javascript">
function LetterChanged(){var c=document.getElementById('chk_Letter').checked;document.getElementById('txt_Letter').disabled=!c;document.getElementById('ddl_Letter').disabled=!c;}
function ChangeLetter(n){var d=document.getElementById('ddl_Letter'),h=document.getElementsByName('Hidden'+d.value);if(h.length)document.getElementById('txt_Letter').value=h[0].value;}
</script>
</form></body></html>
