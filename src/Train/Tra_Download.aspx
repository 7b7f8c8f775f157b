<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Train.Tra_Download" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Download" Src="~/Controls/Header_Train_Download.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Train_Download" Src="~/Controls/Right_Train_Download.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Download id="uc_Header_Train_Download" runat="server"/>
<uc2:Right_Train_Download id="uc_Right_Train_Download" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataList id="lit_Download" runat="server" DataKeyField="Mid" OnItemDataBound="Download_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Traid") %> <a href='Tra_Download_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "Filename") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Commend") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Flag" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
