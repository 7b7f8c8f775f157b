<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Company_NetPay_Detail" %>
<html><head><title>Company_NetPay_Detail</title></head><body>
<form id="Form1" runat="server">
<div><%= pub_Subid %></div>
<asp:DataList id="lit_Detail" runat="server" OnItemDataBound="Detail_ItemDataBound"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Pid") %> <%# DataBinder.Eval(Container.DataItem, "Comid") %> <%# DataBinder.Eval(Container.DataItem, "Username") %> <%# DataBinder.Eval(Container.DataItem, "v_oid") %> <%# DataBinder.Eval(Container.DataItem, "v_amount") %> <%# DataBinder.Eval(Container.DataItem, "PayState") %> <%# DataBinder.Eval(Container.DataItem, "UpState") %> <%# DataBinder.Eval(Container.DataItem, "PayDate") %> <%# DataBinder.Eval(Container.DataItem, "Memo") %> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "ServiceName") %> <asp:Label id="lbl_PayState" runat="server"/> <asp:Label id="lbl_UpState" runat="server"/></ItemTemplate></asp:DataList>
</form></body></html>
