<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Video.Index" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Index" Src="~/C_Controls/Header_Video_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Company" Src="~/C_Controls/Login_Video_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Login_Video_Person" Src="~/C_Controls/Login_Video_Person.ascx" %>
<%@ Register TagPrefix="uc4" TagName="Login_Video_Train" Src="~/C_Controls/Login_Video_Train.ascx" %>
<%@ Register TagPrefix="uc5" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Index id="uc_Header_Video_Index" runat="server"/>
<uc2:Login_Video_Company id="uc_Login_Video_Company" runat="server"/>
<uc3:Login_Video_Person id="uc_Login_Video_Person" runat="server"/>
<uc4:Login_Video_Train id="uc_Login_Video_Train" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "LinkName") %> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Room_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "RoomName") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "BeginTime") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_CompanyPlay" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Company" runat="server" OnItemDataBound="Video_Company_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Trade" runat="server"/> <asp:Label id="lbl_Locus" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Person" runat="server" OnItemDataBound="Video_Person_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Train" runat="server" OnItemDataBound="Video_Train_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "TrainName") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "VideoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_TrainLocus" runat="server"/></ItemTemplate></asp:DataList>
<uc5:Footer id="uc_Footer" runat="server"/>
</form></body></html>
