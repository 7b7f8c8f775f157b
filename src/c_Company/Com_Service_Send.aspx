<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.c_Company.Com_Service_Send" %>
<%@ Register TagPrefix="uc1" TagName="Header_Company_User" Src="~/C_Controls/Header_Company_User.ascx" %>
<%@ Register TagPrefix="uc2" TagName="Right_Company_Service" Src="~/C_Controls/Right_Company_Service.ascx" %>
<%@ Register TagPrefix="uc3" TagName="Footer" Src="~/C_Controls/Footer.ascx" %>
<html><head><title>Com_Service_Send</title></head><body>
<form id="Form1" runat="server">
<uc1:Header_Company_User id="uc_Header_Company_User" runat="server"/>
<uc2:Right_Company_Service id="uc_Right_Company_Service" runat="server"/>
<div><%= pub_Subid %></div>
<uc3:Footer id="uc_Footer" runat="server"/>
</form>
<form id="PayForm" method="post" action="<%= System.Web.Configuration.WebConfigurationManager.AppSettings["PayGateUrl"] %>">
<input type="hidden" name="v_mid" value="<%= v_mid %>"/><input type="hidden" name="v_oid" value="<%= v_oid %>"/><input type="hidden" name="v_amount" value="<%= v_amount %>"/><input type="hidden" name="v_moneytype" value="<%= v_moneytype %>"/><input type="hidden" name="v_url" value="<%= v_url %>"/><input type="hidden" name="v_md5info" value="<%= v_md5info %>"/>
<input type="hidden" name="v_rcvname" value="<%= Server.HtmlEncode(v_rcvname) %>"/><input type="hidden" name="v_rcvaddr" value="<%= Server.HtmlEncode(v_rcvaddr) %>"/><input type="hidden" name="v_rcvtel" value="<%= Server.HtmlEncode(v_rcvtel) %>"/><input type="hidden" name="v_rcvpost" value="<%= Server.HtmlEncode(v_rcvpost) %>"/><input type="hidden" name="v_rcvemail" value="<%= Server.HtmlEncode(v_rcvemail) %>"/><input type="hidden" name="v_rcvmobile" value="<%= Server.HtmlEncode(v_rcvmobile) %>"/>
<input type="hidden" name="v_ordername" value="<%= Server.HtmlEncode(v_ordername) %>"/><input type="hidden" name="v_orderaddr" value="<%= Server.HtmlEncode(v_orderaddr) %>"/><input type="hidden" name="v_ordertel" value="<%= Server.HtmlEncode(v_ordertel) %>"/><input type="hidden" name="v_orderpost" value="<%= Server.HtmlEncode(v_orderpost) %>"/><input type="hidden" name="v_orderemail" value="<%= Server.HtmlEncode(v_orderemail) %>"/><input type="hidden" name="v_ordermobile" value="<%= Server.HtmlEncode(v_ordermobile) %>"/>
<input type="hidden" name="remark1" value="<%= Server.HtmlEncode(remark1) %>"/><input type="hidden" name="remark2" value="<%= Server.HtmlEncode(remark2) %>"/>
<input type="submit" value="提交到网银支付"/>
</form>
<script type="text/javascript">document.getElementById("PayForm").submit();</script>
</body></html>
