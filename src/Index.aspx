<%@ Page Language="C#" AutoEventWireup="false" Inherits="DranoVio.Index" %>
<html>
<head>
<title><%= pub_WebTitle %></title>
<meta name="keywords" content="<%= pub_MetaKeyWord %>">
<meta name="description" content="<%= pub_MetaDesc %>">
</head>
<body>
<form id="Form1" method="post" runat="server">
<h1><a href="<%= pub_WebUrl %>"><%= pub_WebName %></a></h1> <%= pub_WebDomain %>
<asp:DropDownList id="ddl_WebList" runat="server" AutoPostBack="True" OnSelectedIndexChanged="WebList_Changed"><asp:ListItem Value="">切换站点</asp:ListItem></asp:DropDownList>
<h3>城市站点</h3>
<asp:DataList id="lit_CityList" runat="server" RepeatDirection="Horizontal"><ItemTemplate><a href='http://<%# DataBinder.Eval(Container.DataItem, "DomainName") %>' title='<%# DataBinder.Eval(Container.DataItem, "enName") %>'><%# DataBinder.Eval(Container.DataItem, "cnName") %></a></ItemTemplate></asp:DataList>
<asp:DataList id="lit_AdsList_320" runat="server" RepeatDirection="Horizontal"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<% for (int i = 0; i < pub_AdImg.Length; i++) if (pub_AdImg[i] != null) { %><a href="<%= pub_AdUrl[i] %>" target="_blank"><img src="<%= pub_AdImg[i] %>" width="180" height="152"></a><% } %>
<h3>个人登录</h3>
用户名 <asp:TextBox id="txt_Username" runat="server"></asp:TextBox>
<asp:RequiredFieldValidator id="rfv_Username" runat="server" ControlToValidate="txt_Username" ErrorMessage="请输入用户名" Display="None"></asp:RequiredFieldValidator>
密码 <asp:TextBox id="txt_Password" runat="server" TextMode="Password"></asp:TextBox>
<asp:RequiredFieldValidator id="rfv_Password" runat="server" ControlToValidate="txt_Password" ErrorMessage="请输入密码" Display="None"></asp:RequiredFieldValidator>
<asp:ImageButton id="img_Login" runat="server" AlternateText="登录" OnClick="img_Login_Click"></asp:ImageButton>
<asp:ValidationSummary id="vas_Login" runat="server" ShowMessageBox="True" ShowSummary="False"></asp:ValidationSummary>
<div><a href="Person/Index.aspx">求职</a> | <a href="Company/Index.aspx">招聘</a> | <a href="Train/Index.aspx">培训</a> | <a href="Campus/Index.aspx">校园</a> | <a href="Info/Employment.aspx">资讯</a> | <a href="Headhunt/Index.aspx">猎头</a> | <a href="Plurality/Person.aspx">兼职</a> | <a href="Video/Index.aspx">视频</a></div>
<a href="Resume/Register.aspx">个人注册</a> <a href="Company/Register.aspx">企业注册</a> <a href="Company/Login.aspx">企业登录</a> <a href="Public/GetPassword.aspx">忘记密码</a>
<h3>职位搜索</h3>
<asp:DropDownList id="ddl_JobType" runat="server"><asp:ListItem Value="">职位类别</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_WorkPlace" runat="server"><asp:ListItem Value="">工作地点</asp:ListItem></asp:DropDownList>
<asp:DropDownList id="ddl_PublishDate" runat="server"><asp:ListItem Value="0">发布日期</asp:ListItem><asp:ListItem Value="1">一天内</asp:ListItem><asp:ListItem Value="3">三天内</asp:ListItem><asp:ListItem Value="7">一周内</asp:ListItem><asp:ListItem Value="30">一月内</asp:ListItem></asp:DropDownList>
<input type="button" value="搜索" onclick="location.href='Person/Per_Search_Quick.aspx?JobType='+document.getElementById('ddl_JobType').value+'&amp;WorkPlace='+document.getElementById('ddl_WorkPlace').value+'&amp;PublishDate='+document.getElementById('ddl_PublishDate').value">
<asp:DataList id="lit_AdsList_190" runat="server" RepeatColumns="4"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "AdUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "AdFile") %>' width='<%# DataBinder.Eval(Container.DataItem, "AdWidth") %>' height='<%# DataBinder.Eval(Container.DataItem, "AdHeight") %>'></a></ItemTemplate></asp:DataList>
<h3>每周精彩</h3>
<asp:DataList id="lit_Info_1049" runat="server"><ItemTemplate><a href='Info/Info_Detail.aspx?Nid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><font color='<%# DataBinder.Eval(Container.DataItem, "TitleColor") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></font></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>紧急招聘</h3>
<asp:DataList id="lit_JobList_Urgent" runat="server" RepeatColumns="3"><ItemTemplate><a href='Company/Browse/JobDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>&amp;Jobid=<%# DataBinder.Eval(Container.DataItem, "Jobid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "CompanyName") %> <%# DataBinder.Eval(Container.DataItem, "CreateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>热门职位</h3>
<asp:DataList id="lit_JobList_Hot" runat="server" RepeatColumns="2" OnItemDataBound="JobList_Hot_ItemDataBound"><ItemTemplate><asp:Label id="lbl_JobHotName" runat="server"></asp:Label> <asp:Label id="lbl_JobHotDate" runat="server"></asp:Label></ItemTemplate></asp:DataList>
<h3>企业视频</h3>
<asp:DataList id="lit_Video_CompanyPlay" runat="server"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "VideoUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Video_Company" runat="server" RepeatColumns="4" OnItemDataBound="Video_Company_ItemDataBound"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "VideoUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "VideoPhotoUrl") %>' width="90" height="70"><br><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a><br><asp:Label id="lbl_Trade" runat="server"></asp:Label> <asp:Label id="lbl_Locus" runat="server"></asp:Label> <%# DataBinder.Eval(Container.DataItem, "VideoDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>论坛热帖</h3>
<asp:DataList id="lit_Bbs_Hot" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Title") %> <%# DataBinder.Eval(Container.DataItem, "Postdatetime", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>品牌企业</h3>
<asp:DataList id="lit_CompanyList_Brand" runat="server" RepeatColumns="6"><ItemTemplate><a href='Company/Browse/CompanyDetail.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "LogoIndexUrl") %>' alt='<%# DataBinder.Eval(Container.DataItem, "CompanyName") %>'></a></ItemTemplate></asp:DataList>
<h3>高端职位</h3>
<asp:DataList id="lit_JobList_Headhunt" runat="server"><ItemTemplate><a href='Headhunt/Job_Detail.aspx?Heaid=<%# DataBinder.Eval(Container.DataItem, "Heaid") %>'><%# DataBinder.Eval(Container.DataItem, "JobName") %></a> <%# DataBinder.Eval(Container.DataItem, "Mans") %> <%# DataBinder.Eval(Container.DataItem, "YearPay") %> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>推荐雇主</h3>
<asp:DataList id="lit_JobList_Best" runat="server" RepeatColumns="3"><ItemTemplate><a href='Company/Browse/Index.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><font color='<%# DataBinder.Eval(Container.DataItem, "BestColor") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></font></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>最新职位</h3>
<asp:DataList id="lit_JobList_New" runat="server" OnItemDataBound="JobList_New_ItemDataBound"><ItemTemplate><a href='Company/Browse/Index.aspx?Comid=<%# DataBinder.Eval(Container.DataItem, "Comid") %>'><%# DataBinder.Eval(Container.DataItem, "CompanyName") %></a> <asp:Label id="lbl_BestNew" runat="server"></asp:Label> <asp:Label id="lbl_JobNewName" runat="server"></asp:Label> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>推荐人才</h3>
<asp:DataList id="lit_Person_Showme" runat="server" OnItemDataBound="Person_Showme_ItemDataBound"><ItemTemplate><a href='Resume/Browse/ResumeDetail.aspx?Perid=<%# DataBinder.Eval(Container.DataItem, "Perid") %>&amp;Resid=<%# DataBinder.Eval(Container.DataItem, "Resid") %>'><%# DataBinder.Eval(Container.DataItem, "Realname") %></a> <asp:Label id="lbl_Showme_Sex" runat="server"></asp:Label> <asp:Label id="lbl_Showme_Degree" runat="server"></asp:Label> <%# DataBinder.Eval(Container.DataItem, "CurrentJobType") %> <%# DataBinder.Eval(Container.DataItem, "CurrentJob") %> <asp:Label id="lbl_Showme_WishJob" runat="server"></asp:Label> <asp:Label id="lbl_Showme_Date" runat="server"></asp:Label></ItemTemplate></asp:DataList>
<h3>优先推荐</h3>
<asp:DataList id="lit_Person_Advance" runat="server" OnItemDataBound="Person_Advance_ItemDataBound"><ItemTemplate><a href='Headhunt/Person_Detail.aspx?Advid=<%# DataBinder.Eval(Container.DataItem, "Advid") %>'><%# DataBinder.Eval(Container.DataItem, "Perid") %></a> <asp:Label id="lbl_Sex" runat="server"></asp:Label> <asp:Label id="lbl_Degree" runat="server"></asp:Label> <asp:Label id="lbl_AdvanceWishJob" runat="server"></asp:Label> <asp:Label id="lbl_AdvanceDate" runat="server"></asp:Label></ItemTemplate></asp:DataList>
<h3>招聘资讯</h3>
<asp:DataList id="lit_Employment_Hot" runat="server" OnItemDataBound="Employment_Hot_ItemDataBound"><ItemTemplate><a href='Info/Employment_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <asp:Label id="lbl_Employment_Content" runat="server"></asp:Label></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Employment_New" runat="server"><ItemTemplate>[<%# DataBinder.Eval(Container.DataItem, "TypeName") %>] <a href='Info/Employment_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>人力快讯</h3>
<asp:DataList id="lit_Hr_Hot" runat="server" OnItemDataBound="Hr_Hot_ItemDataBound"><ItemTemplate><a href='Info/Hr_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <asp:Label id="lbl_Hr_Content" runat="server"></asp:Label></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Hr_New" runat="server"><ItemTemplate>[<%# DataBinder.Eval(Container.DataItem, "TypeName") %>] <a href='Info/Hr_Detail.aspx?Newid=<%# DataBinder.Eval(Container.DataItem, "Nid") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "UpdateDate", "{0:M-d}") %></ItemTemplate></asp:DataList>
<h3>友情链接</h3>
<asp:DataList id="lit_Friend_New" runat="server" RepeatColumns="6"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><img src='<%# DataBinder.Eval(Container.DataItem, "LogoFile") %>' alt='<%# DataBinder.Eval(Container.DataItem, "LinkName") %>' width="88" height="31"></a></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Link_New" runat="server" RepeatColumns="10"><ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "WebUrl") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkName") %></a></ItemTemplate></asp:DataList>
<asp:DataList id="lit_Footer" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "CopyRight") %> <%# DataBinder.Eval(Container.DataItem, "Address") %> <%# DataBinder.Eval(Container.DataItem, "Phone") %> <%# DataBinder.Eval(Container.DataItem, "IcpCode") %></ItemTemplate></asp:DataList>
<div><a href="About/About.aspx">关于我们</a> | <a href="About/Contact.aspx">联系我们</a> | <a href="About/Service.aspx">服务条款</a> | <a href="About/Statement.aspx">法律声明</a> | <a href="About/Friend.aspx">友情链接</a> | <a href="About/Link.aspx">网站链接</a> | <a href="About/Feedback.aspx">意见反馈</a> | <a href="Public/UserAgreement.aspx">用户注册条款</a></div>
</form>
</body>
</html>
