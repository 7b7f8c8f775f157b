<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Headhunt.Index" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Headhunt_Company" Src="~/Controls/Login_Headhunt_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Login_Headhunt_Person" Src="~/Controls/Login_Headhunt_Person.ascx" %>
<%@ Register TagPrefix="uc4" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<uc2:Login_Headhunt_Company id="uc_Login_Headhunt_Company" runat="server"/>
<uc3:Login_Headhunt_Person id="uc_Login_Headhunt_Person" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Contact" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_New" runat="server" OnItemDataBound="Job_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "YearPay") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Person_New" runat="server" OnItemDataBound="Person_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Advid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "WorkYears") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "WishWorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_WorkYears" runat="server"/> <asp:Label id="lbl_WishJob" runat="server"/> <asp:Label id="lbl_WishWorkPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_1045" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Info_1047" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Nid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:DataList id="lit_AdsList_185" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_192" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<uc4:Footer id="uc_Footer" runat="server"/>
</form></body></html>
