<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Campus.Browse.SchoolDetail" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Index" Src="~/C_Controls/Browse/Header_Campus_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Campus_Menu" Src="~/C_Controls/Browse/Lefter_Campus_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Index id="uc_Header_Campus_Index" runat="server"/>
<uc2:Lefter_Campus_Menu id="uc_Lefter_Campus_Menu" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_SchoolName %> <%= pub_Subid %></div>
<asp:DataList id="lit_SchoolDetail" runat="server" OnItemDataBound="SchoolDetail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "Property") %> <%# DataBinder.Eval(Container.DataItem, "Employee") %> <%# DataBinder.Eval(Container.DataItem, "LocusArea") %> <%# DataBinder.Eval(Container.DataItem, "LocusCity") %> <%# DataBinder.Eval(Container.DataItem, "ExistDate") %> <%# DataBinder.Eval(Container.DataItem, "LogoUrl") %> <%# DataBinder.Eval(Container.DataItem, "LogoKeep") %> <%# DataBinder.Eval(Container.DataItem, "SchoolDesc") %> <%# DataBinder.Eval(Container.DataItem, "UserSetting") %> <%# DataBinder.Eval(Container.DataItem, "BeginDate") %> <asp:Label id="lbl_Property" runat="server"/> <asp:Label id="lbl_Employee" runat="server"/> <asp:Label id="lbl_ExistDate" runat="server"/> <asp:Label id="lbl_LocusPlace" runat="server"/> <asp:Label id="lbl_PictureUrl" runat="server"/> <asp:Label id="lbl_SchoolDesc" runat="server"/> <asp:Panel id="pan_Contact" runat="server"><%# DataBinder.Eval(Container.DataItem, "Email") %> <%# DataBinder.Eval(Container.DataItem, "Linkman") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Postcode") %> <%# DataBinder.Eval(Container.DataItem, "Website") %> <%# DataBinder.Eval(Container.DataItem, "Address") %></asp:Panel></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
