<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Train.Browse.LessonAction" %>
<%@ Register TagPrefix="uc1" TagName="Header_Train_Index" Src="~/C_Controls/Browse/Header_Train_Index.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Lefter_Train_Menu" Src="~/C_Controls/Browse/Lefter_Train_Menu.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Browse/Footer.ascx" %>
<html><head><title><%= pub_WebName %></title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Train_Index id="uc_Header_Train_Index" runat="server"/>
<uc2:Lefter_Train_Menu id="uc_Lefter_Train_Menu" runat="server"/>
<div><%= pub_Subid %> <%= pub_WebDomain %> <%= pub_TrainName %> <%= pub_LessonName %> <%= pub_Traid %></div>
<asp:TextBox id="txt_Realname" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Realname" runat="server" ControlToValidate="txt_Realname" ErrorMessage="Realname" Display="Dynamic"/>
<asp:TextBox id="txt_CompanyName" runat="server"/>
<asp:RequiredFieldValidator id="rfv_CompanyName" runat="server" ControlToValidate="txt_CompanyName" ErrorMessage="CompanyName" Display="Dynamic"/>
<asp:TextBox id="txt_JobName" runat="server"/>
<asp:DropDownList id="ddl_Mans" runat="server"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="4">4</asp:ListItem><asp:ListItem Value="5">5</asp:ListItem><asp:ListItem Value="6">6</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="8">8</asp:ListItem><asp:ListItem Value="9">9</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="99">大于10</asp:ListItem></asp:DropDownList>
<asp:TextBox id="txt_Phone" runat="server"/>
<asp:RequiredFieldValidator id="rfv_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RegularExpressionValidator ValidationExpression="[\d\-\+\(\) ]+" id="rev_Phone" runat="server" ControlToValidate="txt_Phone" ErrorMessage="Phone" Display="Dynamic"/>
<asp:RequiredFieldValidator id="rfv_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic"/>
<asp:RegularExpressionValidator id="rev_Email" runat="server" ControlToValidate="txt_Email" ErrorMessage="Email" Display="Dynamic" ValidationExpression="\w+([-+.\']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"/>
<asp:TextBox id="txt_Fax" runat="server"/>
<asp:TextBox id="txt_Email" runat="server"/>
<asp:TextBox id="txt_Mt" runat="server"/>
<asp:TextBox id="txt_Address" runat="server"/>
<asp:TextBox id="txt_Memo" runat="server"/>
<asp:Button id="btn_Submit" runat="server" Text="Submit" OnClick="btn_Submit_Click"/>
<asp:Label id="lbl_Error" runat="server"/>
<asp:DataList id="lit_LessonDetail" runat="server"><ItemTemplate></ItemTemplate></asp:DataList>
<uc3:Footer id="uc_Footer" runat="server"/>
</form></body></html>
