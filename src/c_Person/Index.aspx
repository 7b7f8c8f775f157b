<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Person.Index" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/C_Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Person" Src="~/C_Controls/Login_Person.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc4" TagName="Right_Person_Employment" Src="~/C_Controls/Right_Person_Employment.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<uc2:Login_Person id="uc_Login_Person" runat="server"/>
<div><%= pub_Subid %></div>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">行业不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<asp:RadioButton id="rbn_Class1" runat="server" GroupName="KeyClass" Checked="true"/>
<asp:RadioButton id="rbn_Class2" runat="server" GroupName="KeyClass"/>
<input type="text" id="txt_Key" runat="server"/>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:DataList id="lit_Search_JobType" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jid") %> <%# DataBinder.Eval(Container.DataItem, "cnJobName") %> <%# DataBinder.Eval(Container.DataItem, "enJobName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Trade" runat="server" OnItemDataBound="Search_Trade_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Tid") %> <%# DataBinder.Eval(Container.DataItem, "cnName") %> <%# DataBinder.Eval(Container.DataItem, "enName") %> <asp:Label id="lbl_TradeName" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Place" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pid") %> <%# DataBinder.Eval(Container.DataItem, "cnPlaceName") %> <%# DataBinder.Eval(Container.DataItem, "enPlaceName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_Urgent" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList> <a href='Urgent.aspx'>更多</a>
<asp:DataList id="lit_Job_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../c_Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_New" runat="server" OnItemDataBound="Job_New_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <a href='../c_Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CreateDate") %> <asp:Label id="lbl_JobNew_Date" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Lesson_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <%# DataBinder.Eval(Container.DataItem, "LessonName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_185" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_192" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_198" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <%# DataBinder.Eval(Container.DataItem, "AdFile") %></ItemTemplate></asp:DataList>
<input type="button" value="搜索" onclick="var g=function(i){var e=document.getElementById(i);var v=e?e.value:'';return v=='1000'?'':v;};location.href='Per_Search_Quick.aspx?Trade='+g('ddl_Trade')+'&amp;JobType='+(g('hid_JobTypeSub')||g('ddl_JobType'))+'&amp;WorkPlace='+(g('hid_WorkPlaceCity')||g('ddl_WorkPlaceArea'))+'&amp;PublishDate='+g('ddl_PublishDate')+'&amp;KeyClass='+(document.getElementById('rbn_Class2')&amp;&amp;document.getElementById('rbn_Class2').checked?'2':'1')+'&amp;Key='+encodeURIComponent(g('txt_Key'))">
<uc4:Right_Person_Employment id="uc_Right_Person_Employment" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
