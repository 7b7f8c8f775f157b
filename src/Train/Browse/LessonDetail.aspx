<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Browse.LessonDetail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_LessonName %></div>
<asp:DataList id="lit_LessonDetail" runat="server" OnItemDataBound="LessonDetail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "LessonName") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "LocusPlace") %> <%# DataBinder.Eval(Container.DataItem, "Address") %> <%# DataBinder.Eval(Container.DataItem, "Price") %> <%# DataBinder.Eval(Container.DataItem, "Objects") %> <%# DataBinder.Eval(Container.DataItem, "Cause") %> <%# DataBinder.Eval(Container.DataItem, "Content") %> <%# DataBinder.Eval(Container.DataItem, "Memo") %> <%# DataBinder.Eval(Container.DataItem, "Numbers") %> <%# DataBinder.Eval(Container.DataItem, "Languages") %> <%# DataBinder.Eval(Container.DataItem, "Teacher") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_Address" runat="server"/> <asp:Label id="lbl_Objects" runat="server"/> <asp:Label id="lbl_Cause" runat="server"/> <asp:Label id="lbl_Content" runat="server"/> <asp:Label id="lbl_Memo" runat="server"/> <asp:Panel id="pan_Contact" runat="server"></asp:Panel></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
