<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Campus.Cam_Student" %>
<%@ Register TagPrefix="uc1" TagName="Header_Campus_Student" Src="~/Controls/Header_Campus_Student.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Campus_Student id="uc_Header_Campus_Student" runat="server"/>
<div><%= pub_WebDomain %></div>
<a href="Cam_Student_Publish.aspx">添加学生</a>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:DataList id="lit_Student" runat="server" DataKeyField="Mid" OnItemDataBound="Student_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Camid") %> <a href='Cam_Student_Update.aspx?Mid=<%# DataBinder.Eval(Container.DataItem, "Mid") %>'><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <%# DataBinder.Eval(Container.DataItem, "Specialty") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "Graduate") %> <%# DataBinder.Eval(Container.DataItem, "WishJob") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "Commend") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_Flag" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
