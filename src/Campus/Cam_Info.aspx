<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Info" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Info" Src="~/Controls/Header_Campus_Info.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Info id="uc_Header_Campus_Info" runat="server"/>
<div><%= pub_WebDomain %></div>
<a href="Cam_Info_Publish.aspx">发布资讯</a>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataList id="lit_Info" runat="server" DataKeyField="Mid" OnItemDataBound="Info_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <a href='Cam_Info_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Commend") %> <%# DataBinder.Eval(Container.DataItem, "TitleColor") %> <asp:Label id="lbl_Flag" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
