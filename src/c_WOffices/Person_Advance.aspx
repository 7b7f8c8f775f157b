<%@ Page language="c#" Codebehind="Person_Advance.aspx.cs" AutoEventWireup="false" Inherits="DranoVio.c_WOffices.Person_Advance" %>
<html>
	<head>
		<title>职位通 >> 优先推荐的简历</title>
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
										<td class="NavMainTitle">个 人 招 聘 &raquo; 优先推荐的简历&nbsp;&nbsp;
											<asp:label id="lbl_Page" runat="server" ForeColor="blue" Font-Size="XX-Small" Font-Name="Tahoma"
												Font-Names="Tahoma"></asp:label>
											<asp:hyperlink id="hyl_First" runat="server" ForeColor="Green" Font-Size="XX-Small" Font-Name="Tahoma"
												Font-Names="Tahoma">首页</asp:hyperlink>
											<asp:hyperlink id="hyl_Prev" runat="server" ForeColor="Green" Font-Size="XX-Small" Font-Name="Tahoma"
												Font-Names="Tahoma">上一页</asp:hyperlink>
											<asp:hyperlink id="hyl_Next" runat="server" ForeColor="Green" Font-Size="XX-Small" Font-Name="Tahoma"
												Font-Names="Tahoma">下一页</asp:hyperlink>
											<asp:hyperlink id="hyl_Last" runat="server" ForeColor="Green" Font-Size="XX-Small" Font-Name="Tahoma"
												Font-Names="Tahoma">末页</asp:hyperlink>&nbsp;
											<asp:textbox id="txt_PageNo" runat="server" Width="25px"></asp:textbox>
											<asp:button id="btn_GoPage" runat="server" CssClass="IButton" Text="Go" Height="17px" OnClick="btn_GoPage_Click"></asp:button></td>
									</tr>
									<tr>
										<td height="110" valign="top">
											<table cellspacing="0" cellpadding="0" width="100%" border="0">
												<tbody>
													<tr>
														<td height="8"></td>
													</tr>
													<tr>
														<td align="center">
															<asp:button id="btn_Delete" runat="server" CssClass="SButton" Text="删除选中" OnClick="btn_Delete_Click"></asp:button>
															<asp:button id="btn_Flag" runat="server" CssClass="SButton" Text="审核选中" OnClick="btn_Flag_Click"></asp:button>
															<asp:Button id="btn_NoFlag" runat="server" CssClass="SButton" Text="取消审核选中" OnClick="btn_NoFlag_Click"></asp:Button></td>
													</tr>
													<tr>
														<td height="8"></td>
													</tr>
													<tr>
														<td valign="top" align="center">
															<asp:DataGrid id="grd_PersonList" runat="server" Width="98%" AllowPaging="True" AllowCustomPaging="True"
																OnItemDataBound="PersonList_ItemDataBound" DataKeyField="Advid" PageSize="15" AutoGenerateColumns="False">
																<AlternatingItemStyle HorizontalAlign="Center" CssClass="TableRow2"></AlternatingItemStyle>
																<ItemStyle Wrap="False" HorizontalAlign="Center" CssClass="TableRow1"></ItemStyle>
																<HeaderStyle Wrap="False" HorizontalAlign="Center" CssClass="CTitle"></HeaderStyle>
																<Columns>
																	<asp:BoundColumn DataField="Advid" ReadOnly="True" HeaderText="序号">
																		<HeaderStyle HorizontalAlign="Center" Width="8%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="8%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn DataField="Username" ReadOnly="True" HeaderText="登录帐号">
																		<HeaderStyle HorizontalAlign="Center" Width="15%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="15%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn DataField="Realname" ReadOnly="True" HeaderText="联系人">
																		<HeaderStyle HorizontalAlign="Center" Width="12%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="12%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn ReadOnly="True" HeaderText="性别">
																		<HeaderStyle HorizontalAlign="Center" Width="8%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="8%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn ReadOnly="True" HeaderText="学历">
																		<HeaderStyle HorizontalAlign="Center" Width="12%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="12%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn ReadOnly="True" HeaderText="工作年限">
																		<HeaderStyle HorizontalAlign="Center" Width="12%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="12%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:BoundColumn ReadOnly="True" HeaderText="方便接收邮件的地方">
																		<HeaderStyle HorizontalAlign="Center" Width="12%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="12%"></ItemStyle>
																	</asp:BoundColumn>
																	<asp:TemplateColumn>
																		<HeaderStyle HorizontalAlign="Center" Width="5%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="5%"></ItemStyle>
																		<HeaderTemplate>
																			<asp:CheckBox id="chk_All" runat="server"></asp:CheckBox>
																		</HeaderTemplate>
																		<ItemTemplate>
																			<a href='Person_Advance_Update.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>&amp;Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Username=<%# DataBinder.Eval(Container.DataItem, "Username") %>'>Update</a> <asp:CheckBox id="chk_Advid" runat="server"></asp:CheckBox>
																		</ItemTemplate>
																	</asp:TemplateColumn>
																	<asp:BoundColumn ReadOnly="True" HeaderText="审核">
																		<HeaderStyle HorizontalAlign="Center" Width="6%"></HeaderStyle>
																		<ItemStyle HorizontalAlign="Center" Width="6%"></ItemStyle>
																	</asp:BoundColumn>
																</Columns>
																<PagerStyle Visible="False"></PagerStyle>
															</asp:DataGrid></td>
													</tr>
												</tbody>
											</table>
										</td>
									</tr>
									<tr>
										<td height="60"></td>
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
