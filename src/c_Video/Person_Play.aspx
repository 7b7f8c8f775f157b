<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Video.Person_Play" %>
<%@ Register TagPrefix="uc1" TagName="Header_Video_Person" Src="~/C_Controls/Header_Video_Person.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Video_Person" Src="~/C_Controls/Login_Video_Person.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Video_Person id="uc_Header_Video_Person" runat="server"/>
<uc2:Login_Video_Person id="uc_Login_Video_Person" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %> <%= pub_WebUrl %> <%= pub_Perid %> <%= pub_Realname %> <%= pub_VideoUrl %></div>
<asp:DataList id="lit_Video_Play" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Person_Basic" runat="server" OnItemDataBound="Person_Basic_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Marriage") %> <%# DataBinder.Eval(Container.DataItem, "BirthDate") %> <%# DataBinder.Eval(Container.DataItem, "Stature") %> <%# DataBinder.Eval(Container.DataItem, "Nation") %> <%# DataBinder.Eval(Container.DataItem, "Polity") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "HomePlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "HomePlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Graduate") %> <%# DataBinder.Eval(Container.DataItem, "Country") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Marriage" runat="server"/> <asp:Label id="lbl_Nation" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_HomePlace" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_Polity" runat="server"/> <asp:Label id="lbl_Graduate" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
