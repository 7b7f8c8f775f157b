<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Resume_Accept" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Resume" runat="server" DataKeyField="Mid" OnItemDataBound="Resume_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <a href="Com_Resume_ReadAccept.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>"><%# DataBinder.Eval(Container.DataItem, "LetterDesc") %></a> <a href="Com_ToInterview.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>">面试邀请</a> <a href="Com_ToFavorite.aspx?Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>&amp;Prev=1">收藏</a> <%# DataBinder.Eval(Container.DataItem, "VisitSign") %> <%# DataBinder.Eval(Container.DataItem, "ApplyDate") %> <%# DataBinder.Eval(Container.DataItem, "ApplyClick") %> <%# DataBinder.Eval(Container.DataItem, "ResumeLanguage") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "PhotoKeep") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <asp:Label id="lbl_Visit" runat="server"/> <asp:Label id="lbl_Realname" runat="server"/> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_ResumeLanguage" runat="server"/> <asp:Label id="lbl_Letter" runat="server"/> <asp:Label id="lbl_Read" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:Button id="btn_Browse" runat="server" Text="Browse" OnClick="btn_Browse_Click"/>
<asp:Button id="btn_Download" runat="server" Text="Download"/>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:Button id="btn_ToPersonDB" runat="server" Text="ToPersonDB" OnClick="btn_ToPersonDB_Click"/>
<asp:Button id="btn_Recycle" runat="server" Text="Recycle" OnClick="btn_Recycle_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
