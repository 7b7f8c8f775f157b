<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Video_Apply" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_VideoUrl %></div>
<asp:DataList id="lit_Resume" runat="server" DataKeyField="Mid" OnItemDataBound="Resume_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <a href='../Resume/Browse/Index.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>'><%# DataBinder.Eval(Container.DataItem, "RealName") %></a> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "PhotoKeep") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <asp:Label id="lbl_PhotoAndVideo" runat="server"/> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:Button id="btn_Browse" runat="server" Text="Browse" OnClick="btn_Browse_Click"/>
<asp:Button id="btn_Download" runat="server" Text="Download"/>
<asp:Button id="btn_Apply" runat="server" Text="Apply" OnClick="btn_Apply_Click"/>
<asp:Button id="btn_VideoApply" runat="server" Text="VideoApply" OnClick="btn_VideoApply_Click"/>
<asp:Button id="btn_ToPersonDB" runat="server" Text="ToPersonDB" OnClick="btn_ToPersonDB_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
