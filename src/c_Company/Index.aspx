<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Index" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Index" Src="~/C_Controls/Header_Company_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Login_Company" Src="~/C_Controls/Login_Company.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<%@ Register TagPrefix="uc9" TagName="Right_Company_Hr" Src="~/C_Controls/Right_Company_Hr.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_Index id="uc_Header_Company_Index" runat="server"/>
<uc2:Login_Company id="uc_Login_Company" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_WebName2 %> <%= pub_Subid %></div>
<asp:DataList id="lit_Person_Advance" runat="server" OnItemDataBound="Person_Advance_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Advid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <a href='../c_Headhunt/Person_Detail.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>'><%# DataBinder.Eval(Container.DataItem, "RealName") %></a> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_WishJob" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Contact" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %></ItemTemplate></asp:DataList>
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
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <a href="../c_Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_CurrentJob" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Room_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <a href='../c_Video/Room_Login.aspx?Roomid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "RoomName") %></a> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "BeginTime") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_90" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "AdUrl") %> <%# DataBinder.Eval(Container.DataItem, "AdWidth") %> <%# DataBinder.Eval(Container.DataItem, "AdHeight") %> <a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "AdFile") %></a></ItemTemplate></asp:DataList>
<uc9:Right_Company_Hr id="uc_Right_Company_Hr" runat="server"/>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
