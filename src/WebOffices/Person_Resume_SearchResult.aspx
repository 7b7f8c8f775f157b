<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.Person_Resume_SearchResult" %>
<html><head><title>Person_Resume_SearchResult</title></head><body>
<form id="Form1" runat="server">
<asp:Label id="lbl_Page" runat="server"/>
<asp:HyperLink id="hyl_First" runat="server" Text="First"/>
<asp:HyperLink id="hyl_Prev" runat="server" Text="Prev"/>
<asp:HyperLink id="hyl_Next" runat="server" Text="Next"/>
<asp:HyperLink id="hyl_Last" runat="server" Text="Last"/>
<asp:TextBox id="txt_PageNo" runat="server"/>
<asp:Button id="btn_GoPage" runat="server" Text="GoPage" OnClick="btn_GoPage_Click"/>
<asp:Button id="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"/>
<asp:Button id="btn_SendMail" runat="server" Text="SendMail"/>
<asp:Button id="btn_Flag" runat="server" Text="Flag" OnClick="btn_Flag_Click"/>
<asp:Button id="btn_NoFlag" runat="server" Text="NoFlag" OnClick="btn_NoFlag_Click"/>
<asp:DataGrid id="grd_ResumeList" runat="server" AutoGenerateColumns="false" DataKeyField="Resid" OnItemDataBound="ResumeList_ItemDataBound"><Columns><asp:BoundColumn/><asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Resid") %> <%# DataBinder.Eval(Container.DataItem, "Perid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "ResumeName") %> <%# DataBinder.Eval(Container.DataItem, "RealName") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %> <%# DataBinder.Eval(Container.DataItem, "VisitState") %> <%# DataBinder.Eval(Container.DataItem, "Flag") %> <%# DataBinder.Eval(Container.DataItem, "cnResume") %> <%# DataBinder.Eval(Container.DataItem, "enResume") %> <%# DataBinder.Eval(Container.DataItem, "ResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "enResumeLevel") %> <%# DataBinder.Eval(Container.DataItem, "VisitNum") %> <asp:Label id="lbl_Language" runat="server"/> <asp:Label id="lbl_ResumeLevel" runat="server"/> <a href='../Resume/Browse/ResumeDetail.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>'>Detail</a> <asp:CheckBox id="chk_Resid" runat="server"/></ItemTemplate></asp:TemplateColumn><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/><asp:BoundColumn/></Columns></asp:DataGrid>
</form></body></html>
