<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Resume_DbClass" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Resume" Src="~/C_Controls/Right_Company_Resume.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Resume id="uc_Right_Company_Resume" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:Label id="lbl_Operate" runat="server"/>
<asp:TextBox id="txt_ClassName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_ClassName" runat="server" ControlToValidate="txt_ClassName" ErrorMessage="ClassName" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:Panel id="pan_Add" runat="server"><asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/></asp:Panel>
<asp:Label id="lbl_Error2" runat="server"/>
<asp:Panel id="pan_Update" runat="server"><asp:Button id="btn_Update" runat="server" Text="Update" OnClick="btn_Update_Click"/></asp:Panel>
<asp:DataList id="lit_DbClass" runat="server" OnItemDataBound="DbClass_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Cid") %> <a href="Com_Resume_Database.aspx?Classid=<%# DataBinder.Eval(Container.DataItem, "Cid") %>"><%# DataBinder.Eval(Container.DataItem, "ClassName") %></a> <asp:Label id="lbl_Orderid" runat="server"/> <a href="Com_Resume_DbClass.aspx?Action=update&amp;Cid=<%# DataBinder.Eval(Container.DataItem, "Cid") %>">Update</a> <a href="Com_Resume_DbClass.aspx?Action=delete&amp;Cid=<%# DataBinder.Eval(Container.DataItem, "Cid") %>">Delete</a></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
