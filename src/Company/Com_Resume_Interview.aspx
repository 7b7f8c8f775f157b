<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Company.Com_Resume_Interview" %>
<%@ Register TagPrefix="uc1" TagName="Header" Src="~/Controls/Header.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header id="uc_Header" runat="server"/>
<div><%= pub_WebDomain %></div>
<asp:DataList id="lit_Interview" runat="server" DataKeyField="Mid" OnItemDataBound="Interview_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Mid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Jobid") %> <%# DataBinder.Eval(Container.DataItem, "ChatSign") %> <%# DataBinder.Eval(Container.DataItem, "ResultSign") %> <%# DataBinder.Eval(Container.DataItem, "InterviewDate") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "JobName") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "Sex") %> <%# DataBinder.Eval(Container.DataItem, "Degree") %> <%# DataBinder.Eval(Container.DataItem, "PhotoUrl") %> <%# DataBinder.Eval(Container.DataItem, "PhotoKeep") %> <%# DataBinder.Eval(Container.DataItem, "VideoFlag") %> <asp:Label id="lbl_Realname" runat="server"/> <asp:Label id="lbl_Sex" runat="server"/> <asp:Label id="lbl_Degree" runat="server"/> <asp:Label id="lbl_ChatSign" runat="server"/> <asp:Label id="lbl_ResultSign" runat="server"/> <asp:CheckBox id="chk_Mid" runat="server"/></ItemTemplate></asp:DataList>
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:Label id="lbl_CutPage" runat="server"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:Button id="btn_Already" runat="server" Text="Already" OnClick="btn_Already_Click"/>
<asp:Button id="btn_Succeed" runat="server" Text="Succeed" OnClick="btn_Succeed_Click"/>
<asp:Button id="btn_Lost" runat="server" Text="Lost" OnClick="btn_Lost_Click"/>
<asp:Button id="btn_Browse" runat="server" Text="Browse" OnClick="btn_Browse_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<input type="checkbox" id="chk_All" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
