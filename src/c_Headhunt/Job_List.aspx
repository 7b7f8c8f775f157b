<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Headhunt.Job_List" %>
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
<asp:DataList id="lit_Job" runat="server" OnItemDataBound="Job_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <a href='Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Trade") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "YearPay") %> <%# DataBinder.Eval(Container.DataItem, "Subid") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <%# DataBinder.Eval(Container.DataItem, "SendNum") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_PageNo" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
