<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Headhunt.Job" %>
<%@ Register TagPrefix="uc1" TagName="Header_Headhunt_Job" Src="~/C_Controls/Header_Headhunt_Job.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Headhunt_Job id="uc_Header_Headhunt_Job" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="Key" name="Key"/> <input type="button" id="btn_SearchJob" value="搜索职位" onclick="location.href='Job_Search.aspx?Trade='+document.Form1.ddl_Trade.value+'&amp;WorkPlace='+document.Form1.ddl_WorkPlace.value+'&amp;PublishDate='+document.Form1.ddl_PublishDate.value+'&amp;Key='+encodeURIComponent(document.Form1.Key.value)"/>
<asp:DataList id="lit_Job_New" runat="server" OnItemDataBound="Job_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <a href='Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "YearPay") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList> <a href='Job_List.aspx'>更多职位</a>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
