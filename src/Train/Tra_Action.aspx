<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Action" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_User" Src="~/Controls/Header_Train_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Action" Src="~/Controls/Right_Train_Action.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_User id="uc_Header_Train_User" runat="server"/>
<uc2:Right_Train_Action id="uc_Right_Train_Action" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataList id="lit_Action" runat="server" DataKeyField="Aid" OnItemDataBound="Action_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Aid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Lessonid") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "LessonName") %> <asp:Label id="lbl_Flag" runat="server"/> <asp:Label id="lbl_Mans" runat="server"/> <asp:Label id="lbl_Read" runat="server"/> <asp:CheckBox id="chk_Aid" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
