<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Browse.LessonList" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_Traid %></div>
<asp:DataList id="lit_TrainDetail" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<asp:DataList id="lit_LessonList" runat="server" OnItemDataBound="LessonList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='LessonDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "LessonName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusPlace") %> <%# DataBinder.Eval(Container.DataItem, "Price") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "PictureUrl") %> <%# DataBinder.Eval(Container.DataItem, "Teacher") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_LessonProperty" runat="server"/> <asp:Label id="lbl_LessonLocusPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
