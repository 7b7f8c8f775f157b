<%@ Page language="c#" Codebehind="Other_SendMail.aspx.cs" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Other_SendMail" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<html>
	<head>
		<title>职位通 >> 群发邮件</title>
		<link href="/Style/Torvevo365Net.css" type="text/css" rel="stylesheet">
	</head>
	<body>
		<!--* Beginning of Top *-->
		<!--#include file="Top_Office.shtml" -->
		<!--* Ending of Top *-->
		<br>
		<!--* Beginning of Content *-->
		<form id="actform" method="post" runat="server">
			<table class="Content" cellspacing="0" cellpadding="0" width="966">
				<tbody>
					<tr>
						<td width="211" valign="top">
							<!--* Beginning of Left*-->
							<!--#include file="Left_Office.shtml" -->
							<!--* Ending of Left *--></td>
						<td><img height="1" src="/Images/Index/dot.gif" width="10"></td>
						<td valign="top">
							<table cellspacing="0" cellpadding="0" width="100%" border="0">
								<tbody>
									<tr>
										<td class="NavMainTitle">系统 &raquo; 信件/邮箱设置 &raquo; 群发邮件</td>
									</tr>
									<tr>
										<td height="110" valign="top">
											<table cellspacing="0" cellpadding="0" width="100%" border="0">
												<tbody>
													<tr>
														<td height="6"></td>
													</tr>
													<tr>
														<td valign="top">
															<table width="98%" border="0" align="center" cellpadding="0" cellspacing="0">
																<tr>
																	<td height="8"></td>
																</tr>
																<tr>
																	<td valign="top">
																		<table border="0" cellpadding="0" cellspacing="0">
																			<tr>
																				<td width="75" valign="top">
																					<div align="right">收件人：</div>
																				</td>
																				<td>
																					<font color="#ff0000">*</font>
																					<asp:dropdownlist id="ddl_UserType" runat="server" Width="150px" AutoPostBack="false">
																						<asp:ListItem Value="Person" Selected="True">个人账户</asp:ListItem>
																						<asp:ListItem Value="Company">企业账户</asp:ListItem>
																						<asp:ListItem Value="Train">培训账户</asp:ListItem>
																						<asp:ListItem Value="Campus">教育账户</asp:ListItem>
																					</asp:dropdownlist></td>
																			</tr>
																			<tr>
																				<td height="18"></td>
																			</tr>
																			<tr>
																				<td width="75" valign="top">
																					<div align="right">邮件标题：</div>
																				</td>
																				<td><font color="#ff0000">*</font>
																					<asp:textbox id="txt_Subject" runat="server" Width="530px"></asp:textbox></td>
																			</tr>
																			<tr>
																				<td height="10"></td>
																			</tr>
																			<tr>
																				<td align="right" valign="top">邮件正文：</td>
																				<td>
																					<FTB:FreeTextBox id="txt_Body" runat="server" Width="700px" Height="350px"></FTB:FreeTextBox></td>
																			</tr>
																			<tr>
																				<td height="18"></td>
																			</tr>
																			<tr>
																				<td align="center" colspan="2">
																					<asp:button id="btn_Send" runat="server" CssClass="BNBottom" Text="发送" OnClick="btn_Send_Click"></asp:button></td>
																			</tr>
																			<tr>
																				<td height="40"></td>
																			</tr>
																		</table>
																	</td>
																</tr>
															</table>
														</td>
													</tr>
												</tbody>
											</table>
										</td>
									</tr>
								</tbody>
							</table>
						</td>
					</tr>
				</tbody>
			</table>
		</form>
		<!--* Beginning of Bottom *-->
		<!--#include file="Bottom_Office.shtml" -->
		<!--* Ending of Bottom *-->
	</body>
</html>
