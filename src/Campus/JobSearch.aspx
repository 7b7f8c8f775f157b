<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.JobSearch" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_JobSearch" Src="~/Controls/Header_Campus_JobSearch.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_JobSearch id="uc_Header_Campus_JobSearch" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" runat="server"/>
<input type="button" value="搜索" onclick="location.href='JobSearch_Result.aspx?Trade='+document.getElementById('ddl_Trade').value+'&amp;JobType='+document.getElementById('hid_JobTypeSub').value+'&amp;WorkPlace='+document.getElementById('hid_WorkPlaceCity').value+'&amp;PublishDate='+document.getElementById('ddl_PublishDate').value+'&amp;Key='+encodeURIComponent(document.getElementById('txt_Key').value)">
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:DataList id="lit_Info_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <a href='Browse/InfoDetail.aspx?Camid=<%# DataBinder.Eval(Container.DataItem, "Camid") %>&amp;Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_JobList" runat="server" OnItemDataBound="JobList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlace") %> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <asp:Label id="lbl_Mans" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/></ItemTemplate></asp:DataList> <a href="JobSearch_List.aspx">更多</a>
<asp:DataList id="lit_Job_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
