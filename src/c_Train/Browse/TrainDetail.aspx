<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Browse.TrainDetail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/C_Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/C_Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_Traid %></div>
<asp:DataList id="lit_TrainDetail" runat="server" OnItemDataBound="TrainDetail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "ExistDate") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoKeep") %> <%# DataBinder.Eval(Container.DataItem, "TrainDesc") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_ExistDate" runat="server"/> <asp:Label id="lbl_LocusPlace" runat="server"/> <asp:Label id="lbl_PictureUrl" runat="server"/> <asp:Label id="lbl_TrainDesc" runat="server"/> <asp:Panel id="pan_Contact" runat="server"><%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Postcode") %> <%# DataBinder.Eval(Container.DataItem, "Website") %> <%# DataBinder.Eval(Container.DataItem, "Address") %></asp:Panel></ItemTemplate></asp:DataList>
<asp:DataList id="lit_LessonList" runat="server" OnItemDataBound="LessonList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='LessonDetail.aspx?Traid=<%# DataBinder.Eval(Container.DataItem, "Traid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "LessonName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusPlace") %> <%# DataBinder.Eval(Container.DataItem, "Price") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <%# DataBinder.Eval(Container.DataItem, "EndDate") %> <%# DataBinder.Eval(Container.DataItem, "PictureUrl") %> <%# DataBinder.Eval(Container.DataItem, "Teacher") %> <asp:Label id="lbl_Orderid" runat="server"/> <asp:Label id="lbl_LessonProperty" runat="server"/> <asp:Label id="lbl_LessonLocusPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Panel id="pan_Video" runat="server"><%= pub_VideoUrl %></asp:Panel>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
