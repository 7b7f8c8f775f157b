<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Student" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Student" Src="~/Controls/Header_Campus_Student.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Student id="uc_Header_Campus_Student" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "LinkName") %> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Degree" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" runat="server"/>
<asp:DataList id="lit_Info_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Student_New" runat="server" OnItemDataBound="Student_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <%# DataBinder.Eval(Container.DataItem, "Realname") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "WishWorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Graduate") %> <%# DataBinder.Eval(Container.DataItem, "SchoolName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_WishJob" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_JobList" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
