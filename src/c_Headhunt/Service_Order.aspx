<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Headhunt.Service_Order" %>
<%@ Register TagPrefix="uc1" TagName="Header_Headhunt_Index" Src="~/C_Controls/Header_Headhunt_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title><script src="../Js/XmlPost.js"></script></head><body>
<form id="Form1" runat="server">
<uc1:Header_Headhunt_Index id="uc_Header_Headhunt_Index" runat="server"/>
<div><%= pub_WebDomain %> <%= pub_Subid %></div>
<asp:DataList id="lit_Contact" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "Fax") %> <%# DataBinder.Eval(Container.DataItem, "Email") %></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Job_New" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Heaid") %> <a href='Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate") %></ItemTemplate></asp:DataList>
<asp:DropDownList id="ddl_Trade" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceArea" runat="server"></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlaceCity" runat="server"></asp:DropDownList>
<input type="hidden" id="hid_WorkPlaceCity" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobName" runat="server" ControlToValidate="txt_JobName" ErrorMessage="JobName" Display="Dynamic"/>
<asp:TextBox id="txt_CompanyName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_CompanyName" runat="server" ControlToValidate="txt_CompanyName" ErrorMessage="CompanyName" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Trade" runat="server" ControlToValidate="ddl_Trade" ErrorMessage="Trade" Display="Dynamic"/>
<asp:TextBox id="txt_Mans" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Mans" runat="server" ControlToValidate="txt_Mans" ErrorMessage="Mans" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="\d+" id="rev_Mans" runat="server" ControlToValidate="txt_Mans" ErrorMessage="Mans" Display="Dynamic"/>
<asp:TextBox id="txt_YearPay" runat="server"/>
<asp:RangeValidator id="rav_WorkPlaceArea" runat="server" ControlToValidate="ddl_WorkPlaceArea" ErrorMessage="WorkPlaceArea" Display="Dynamic" MinimumValue="1" MaximumValue="2147483647" Type="Integer"/>
<asp:TextBox id="txt_JobDesc" runat="server"/>
<asp:RequiredFieldValidator id="rfv_JobDesc" runat="server" ControlToValidate="txt_JobDesc" ErrorMessage="JobDesc" Display="Dynamic"/>
<asp:TextBox id="txt_Require" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Require" runat="server" ControlToValidate="txt_Require" ErrorMessage="Require" Display="Dynamic"/>
<asp:TextBox id="txt_Linkman" runat="server"/>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Linkman" runat="server" ControlToValidate="txt_Linkman" ErrorMessage="Linkman" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:Label id="lbl_Error" runat="server"/>
<uc2:Footer id="uc_Footer" runat="server"/>
</form></body></html>
