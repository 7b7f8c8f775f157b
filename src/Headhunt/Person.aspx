<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Headhunt.Person" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Headhunt_Person" Src="~/Controls/Login_Headhunt_Person.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<uc2:Login_Headhunt_Person id="uc_Login_Headhunt_Person" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>'><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="Key" name="Key"/> <input type="button" id="btn_SearchPerson" value="搜索人才" onclick="location.href='Person_Search.aspx?Trade='+document.Form1.ddl_Trade.value+'&amp;WorkPlace='+document.Form1.ddl_WorkPlace.value+'&amp;PublishDate='+document.Form1.ddl_PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Person_New" runat="server" OnItemDataBound="Person_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Advid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <a href='Person_Detail.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>'><%# DataBinder.Eval(Container.DataItem, "RealName") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "WorkYears") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "WishWorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_WorkYears" runat="server"/> <asp:Label id="lbl_WishJob" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList> <a href='Person_List.aspx'>更多人才</a>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
