<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.AdvanceSearch" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_Search" Src="~/C_Controls/Header_Company_Search.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script>var XmlPostParam={WishWorkPlaceCity:"wishworkplace"};</script><script src="../Js/XmlPost.js"></script></head><body>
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
<input type="hidden" id="hid_WishWorkPlaceCity" runat="server"/>
<asp:DropDownList id="ddl_JobProperty" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">全职</asp:ListItem><asp:ListItem Value="2">兼职</asp:ListItem><asp:ListItem Value="3">临时</asp:ListItem><asp:ListItem Value="4">实习</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Degree" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkYears" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="-2">在校学生</asp:ListItem><asp:ListItem Value="-1">应届毕业生</asp:ListItem><asp:ListItem Value="1">1年以上</asp:ListItem><asp:ListItem Value="2">2年以上</asp:ListItem><asp:ListItem Value="3">3年以上</asp:ListItem><asp:ListItem Value="4">4年以上</asp:ListItem><asp:ListItem Value="5">5年以上</asp:ListItem><asp:ListItem Value="8">8年以上</asp:ListItem><asp:ListItem Value="10">10年以上</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_Sex" runat="server"><asp:ListItem Value="0">不限</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem><asp:ListItem Value="2">女</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MinAge" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_MaxAge" runat="server"><asp:ListItem Value="0">不限</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WishWorkPlaceCity" runat="server"></asp:DropDownList>
<asp:CheckBox id="chk_EnResume" runat="server"/>
<input type="text" id="txt_Key" runat="server"/>
<input type="button" id="btn_Search" value="搜索" onclick="var f=document.Form1,j=f.ddl_JobType.value,s=f.ddl_JobTypeSub.value,p=f.ddl_WorkPlaceArea.value,c=f.ddl_WorkPlaceCity.value;var wp=f.ddl_WishWorkPlaceArea.value,wc=f.ddl_WishWorkPlaceCity.value;location.href='Com_Search_Advance.aspx?JobType='+(j=='1000'?'':j+(s=='1000'||s==j?'':'-'+s))+'&WishWorkPlace='+(wp=='1000'?'':wp+(wc=='1000'||wc==wp?'':'-'+wc))+'&Trade='+f.ddl_Trade.value+'&JobProperty='+f.ddl_JobProperty.value+'&Degree='+f.ddl_Degree.value+'&WorkYears='+f.ddl_WorkYears.value+'&Sex='+f.ddl_Sex.value+'&MinAge='+f.ddl_MinAge.value+'&MaxAge='+f.ddl_MaxAge.value+'&WorkPlace='+(p=='1000'?'':p+(c=='1000'||c==p?'':'-'+c))+'&PublishDate='+f.ddl_PublishDate.value+'&EnResume='+(f.chk_EnResume.checked?1:0)+'&Key='+encodeURIComponent(f.txt_Key.value)"/>
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <a href="../c_Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "ShowmeAds") %> <%# DataBinder.Eval(Container.DataItem, "ShowmeDate") %> <asp:Label id="lbl_CurrentJob" runat="server"/></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Friend" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a> <%# DataBinder.Eval(Container.DataItem, "WebUrl") %></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form>
</body></html>
