<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Tra_Action_Read" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/C_Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Action" Src="~/C_Controls/Right_Train_Action.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_Action id="uc_Right_Train_Action" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:DataList id="lit_Action" runat="server" OnItemDataBound="Action_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Aid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Lessonid") %> <%# DataBinder.Eval(Container.DataItem, "LessonName") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Mt") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "Address") %> <%# DataBinder.Eval(Container.DataItem, "Memo") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Mans" runat="server"/> <asp:Label id="lbl_Memo" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
