<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Resume.Res_Letter_Index" %>
<%@ Register TagPrefix="uc1" TagName="Header_Person_User" Src="~/C_Controls/Header_Person_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Person_User id="uc_Header_Person_User" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DataList id="lit_MyLetter" runat="server" OnItemDataBound="lit_MyLetter_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "LetterName") %> <%# DataBinder.Eval(Container.DataItem, "LetterDesc") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Orderid" runat="server"/> <a href="Res_Letter_Index.aspx?Action=update&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">Update</a> <a href="Res_Letter_Index.aspx?Action=delete&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>">Delete</a></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:TextBox id="txt_LetterName" runat="server"/>
<asp:TextBox id="txt_LetterDesc" runat="server" TextMode="MultiLine"/>
<asp:RequiredFieldValidator id="rfv_LetterName" runat="server" ControlToValidate="txt_LetterName" ErrorMessage="LetterName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_LetterDesc" runat="server" ControlToValidate="txt_LetterDesc" ErrorMessage="LetterDesc" Display="Dynamic"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
