<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Showme" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Showme" Src="~/C_Controls/Header_Company_Showme.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_Showme id="uc_Header_Company_Showme" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="15">15</asp:ListItem><asp:ListItem Value="30">30</asp:ListItem><asp:ListItem Value="60">60</asp:ListItem><asp:ListItem Value="90">90</asp:ListItem></asp:DropDownList>
<input type="text" id="txt_Key" runat="server"/>
<input type="button" id="btn_Search" value="搜索" onclick="var f=document.Form1;location.href='Showme_Search.aspx?Trade='+f.ddl_Trade.value+'&PublishDate='+f.ddl_PublishDate.value+'&Key='+encodeURIComponent(f.txt_Key.value)"/>
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <a href="../c_Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_CurrentJob" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Room_New" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_770" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "AdFile") %></a></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
