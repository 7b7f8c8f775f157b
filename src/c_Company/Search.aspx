<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Search" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Search" Src="~/C_Controls/Header_Company_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Search_Person_Showme" Src="~/C_Controls/Search_Person_Showme.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_Search id="uc_Header_Company_Search" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DropDownList id="ddl_JobType" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_JobTypeSub" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="hidden" id="hid_JobTypeSub" runat="server"/>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<input type="text" id="txt_Key" runat="server"/>
<input type="button" id="btn_Search" value="搜索" onclick="var f=document.Form1,j=f.ddl_JobType.value,s=f.ddl_JobTypeSub.value,p=f.ddl_WorkPlaceArea.value,c=f.ddl_WorkPlaceCity.value;location.href='Com_Search_Quick.aspx?JobType='+(j=='1000'?'':j+(s=='1000'||s==j?'':'-'+s))+'&WorkPlace='+(p=='1000'?'':p+(c=='1000'||c==p?'':'-'+c))+'&Trade='+f.ddl_Trade.value+'&PublishDate='+f.ddl_PublishDate.value+'&Key='+encodeURIComponent(f.txt_Key.value)"/>
<asp:DataList id="lit_Search_JobType" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Jid") %> <a href="Com_Search_JobType.aspx?JobType=<%# DataBinder.Eval(Container.DataItem, "Jid") %>"><%# DataBinder.Eval(Container.DataItem, "cnJobName") %></a> <%# DataBinder.Eval(Container.DataItem, "enJobName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Trade" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Tid") %> <a href="Com_Search_Trade.aspx?Trade=<%# DataBinder.Eval(Container.DataItem, "Tid") %>"><%# DataBinder.Eval(Container.DataItem, "cnName") %></a> <%# DataBinder.Eval(Container.DataItem, "enName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Search_Place" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pid") %> <a href="Com_Search_Place.aspx?WorkPlace=<%# DataBinder.Eval(Container.DataItem, "Pid") %>"><%# DataBinder.Eval(Container.DataItem, "cnPlaceName") %></a> <%# DataBinder.Eval(Container.DataItem, "enPlaceName") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <a href="../c_Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <asp:Label id="lbl_CurrentJob" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Search_Person_Showme id="uc_Search_Person_Showme" runat="server"/>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form>
</body></html>
