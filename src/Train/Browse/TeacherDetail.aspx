<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Browse.TeacherDetail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_TeacherName %></div>
<asp:DataList id="lit_TeacherDetail" runat="server" OnItemDataBound="TeacherDetail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Lessons") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "ResumeDesc") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_ResumeDesc" runat="server"/> <asp:Label id="lbl_PhotoUrl" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
