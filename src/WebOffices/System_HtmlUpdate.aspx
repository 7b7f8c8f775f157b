<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.WebOffices.System_HtmlUpdate" %>
<html><head><title>System_HtmlUpdate</title></head><body>
<form id="Form1" runat="server">
<asp:Button id="btn_HeadhuntJobAll" runat="server" Text="HeadhuntJobAll" OnClick="btn_HeadhuntJobAll_Click"/>
<asp:Button id="btn_AdvancePersonAll" runat="server" Text="AdvancePersonAll" OnClick="btn_AdvancePersonAll_Click"/>
<asp:Button id="btn_InfoAll" runat="server" Text="InfoAll" OnClick="btn_InfoAll_Click"/>
<asp:Button id="btn_ResumeAll" runat="server" Text="ResumeAll" OnClick="btn_ResumeAll_Click"/>
<asp:Button id="btn_Resume" runat="server" Text="Resume" OnClick="btn_Resume_Click"/>
<asp:TextBox id="txt_ResumeMin" runat="server"/>
<asp:Button id="btn_CompanyAll" runat="server" Text="CompanyAll" OnClick="btn_CompanyAll_Click"/>
<asp:Button id="btn_JobDetailAll" runat="server" Text="JobDetailAll" OnClick="btn_JobDetailAll_Click"/>
<asp:TextBox id="txt_CompanyMin" runat="server"/>
<asp:TextBox id="txt_CompanyMax" runat="server"/>
<asp:Button id="btn_Company" runat="server" Text="Company" OnClick="btn_Company_Click"/>
<asp:TextBox id="txt_JobDetailMin" runat="server"/>
<asp:TextBox id="txt_JobDetailMax" runat="server"/>
<asp:Button id="btn_JobDetail" runat="server" Text="JobDetail" OnClick="btn_JobDetail_Click"/>
<asp:TextBox id="txt_HeadhuntJobMin" runat="server"/>
<asp:TextBox id="txt_HeadhuntJobMax" runat="server"/>
<asp:Button id="btn_HeadhuntJob" runat="server" Text="HeadhuntJob" OnClick="btn_HeadhuntJob_Click"/>
<asp:TextBox id="txt_AdvancePersonMin" runat="server"/>
<asp:TextBox id="txt_AdvancePersonMax" runat="server"/>
<asp:Button id="btn_AdvancePerson" runat="server" Text="AdvancePerson" OnClick="btn_AdvancePerson_Click"/>
<asp:TextBox id="txt_InfoMin" runat="server"/>
<asp:TextBox id="txt_InfoMax" runat="server"/>
<asp:Button id="btn_Info" runat="server" Text="Info" OnClick="btn_Info_Click"/>
<asp:TextBox id="txt_ResumeMax" runat="server"/>
</form></body></html>
