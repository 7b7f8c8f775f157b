<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Search_Trade" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_HeadPage" runat="server"/>
<asp:HyperLink id="hyl_HeadFirst" runat="server" Text="HeadFirst"/>
<asp:HyperLink id="hyl_HeadPrev" runat="server" Text="HeadPrev"/>
<asp:HyperLink id="hyl_HeadNext" runat="server" Text="HeadNext"/>
<asp:HyperLink id="hyl_HeadLast" runat="server" Text="HeadLast"/>
<asp:TextBox id="txt_HeadPageNo" runat="server"/>
<asp:Button id="btn_HeadGo" runat="server" Text="HeadGo" OnClick="btn_HeadGo_Click"/>
<asp:DataList id="lit_ResumeList" runat="server" OnItemDataBound="ResumeList_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <a href="../Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>"><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceArea") %> <%# DataBinder.Eval(Container.DataItem, "WorkPlaceCity") %> <%# DataBinder.Eval(Container.DataItem, "WorkYears") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "PhotoKeep") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "VideoDate") %> <%# DataBinder.Eval(Container.DataItem, "VideoDays") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "ResumeName") %> <%# DataBinder.Eval(Container.DataItem, "WishTrade") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "WishWorkPlace") %> <asp:Label id="lbl_Photo" runat="server"/> <asp:Label id="lbl_Video" runat="server"/> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_CurrentJob" runat="server"/> <asp:Label id="lbl_WorkPlace" runat="server"/> <asp:Label id="lbl_WorkYears" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_FootPage" runat="server"/>
<asp:HyperLink id="hyl_FootFirst" runat="server" Text="FootFirst"/>
<asp:HyperLink id="hyl_FootPrev" runat="server" Text="FootPrev"/>
<asp:HyperLink id="hyl_FootNext" runat="server" Text="FootNext"/>
<asp:HyperLink id="hyl_FootLast" runat="server" Text="FootLast"/>
<asp:TextBox id="txt_FootPageNo" runat="server"/>
<asp:Button id="btn_FootGo" runat="server" Text="FootGo" OnClick="btn_FootGo_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
