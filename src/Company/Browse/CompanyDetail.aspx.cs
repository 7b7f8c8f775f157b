/*
 * Builds a company's public profile page from the Comid query value. It shows the site title
 * parameters, the company's detail record, a paged list of its job postings and its ten most
 * recently updated active jobs. On the first request Page_Load checks the site parameters, where a
 * closed site ends the response, and then runs Page_Data. Page_Data loads the company account row,
 * decides whether the video panel shows, and only then calls the three list binders. Each binder
 * re-reads and re-validates Comid, falling back to "0". The ItemDataBound methods turn each bound
 * row into HTML labels and use the session keys Perid, Comid and SuperName to decide which contact
 * panels show.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company.Browse
{
	public class CompanyDetail : System.Web.UI.Page
	{
		/// <summary>
		/// These public fields start null and stay null when their source row is missing; they are
		/// set during the first load.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_CompanyName;
		public string pub_VideoUrl;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.DataList lit_CompanyDetail;
		protected System.Web.UI.WebControls.DataList lit_JobName;
		protected System.Web.UI.WebControls.Panel pan_Video;

		private DranoVio.Components.Publics pb = new DranoVio.Components.Publics();
		private DranoVio.Components.Database bst_Database = new DranoVio.Components.Database();
		private DranoVio.Components.Systems sb = new DranoVio.Components.Systems();
		private DranoVio.Components.CompanyDB companyDB = new DranoVio.Components.CompanyDB();

		/// <summary>
		/// Postbacks skip all loading. System_WebTitle must run first so that a closed site ends
		/// the response before any company data is queried.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				System_WebTitle();
				Page_Data();
			}
		}

		//读取系统参数
		private void System_WebTitle()
		{
			int Subid=0;
			// Subid 0 is passed as the string "0" to select the site-wide parameter row; a null
			// reader leaves pub_WebName and pub_WebDomain unset.
			SqlDataReader bstReader = sb.System_Parameter_Title(Subid.ToString());
			if(bstReader!=null)
			{
				// ToString on a false bit value gives "False". The reader is closed before
				// Response.End because End stops the page here, so the closing message is the
				// whole output.
				if(bstReader["WebState"].ToString()=="False")
				{
					Response.Write(bstReader["CloseInfo"].ToString());
					bstReader.Close();
					Response.End();
				}
				pub_WebName = bstReader["WebName"].ToString();
				pub_WebDomain = bstReader["WebDomain"].ToString();
				bstReader.Close();
			}
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//公司招聘职位
		private void Page_Data()
		{
			//读取ID参数
			string strComid = "0";
			// Comid must be present, non-empty and pass pb.IsNumeric; otherwise strComid stays "0"
			// and the query looks up Comid 0.
			if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!=string.Empty)	//公司ID
			{
				if(pb.IsNumeric(Request.Params["Comid"].ToString()))
				{
					strComid = pb.ReplaceString(Request.Params["Comid"].ToString());
				}
			}

			//公司会员名称
			string strExecute_Account_Company = "Select Comid,Username,CompanyName,VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where Comid=" + strComid.ToString();
			string VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState;
			// A null reader means no account row was found, and the visitor is redirected to the
			// error page with Param 2004.
			SqlDataReader dr = bst_Database.ReaderRow(strExecute_Account_Company);
			if(dr!=null)
			{
				pub_CompanyName = dr["CompanyName"].ToString();
				
				//视频面试
				VideoFlag = dr["VideoFlag"].ToString();
				VideoUrl = dr["VideoUrl"].ToString();
				VideoDate = dr["VideoDate"].ToString();
				VideoDays = dr["VideoDays"].ToString();
				VideoState = dr["VideoState"].ToString();
				// The panel is hidden by default and shown only when every nested check below
				// passes.
				pan_Video.Visible = false;
				if(VideoFlag!="0" && VideoUrl.Length>0)
				{
					// VideoState "1" shows the video to everyone; "2" shows it only when a person
					// (Perid) or company (Comid) session exists; any other value hides it.
					if(VideoState=="1" || (VideoState=="2" && (Session["Perid"]!=null||Session["Comid"]!=null)))
					{
						// The window runs from VideoDate through VideoDate plus VideoDays,
						// inclusive and compared by date only; a start on day 10 with VideoDays 5
						// is visible on days 10 through 15.
						if(Convert.ToDateTime(VideoDate).Date<=DateTime.Now.Date)
						{
							if(Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).Date>=DateTime.Now.Date)
							{
								pan_Video.Visible = true;
								pub_VideoUrl = dr["VideoUrl"].ToString();
							}
						}
					}
				}
				// The reader is closed before the binders run their own queries. The binders run
				// only when the account row exists.
				dr.Close();

				CompanyDetailList();
				JobListList();
				JobNameList();
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=2004&Prevurl=../../Person/Index.aspx");
				Response.End();
			}
		}

		//读取公司资料详情
		private void CompanyDetailList()
		{
			//读取ID参数
			string strComid = "0";
			if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!=string.Empty)	//公司ID
			{
				if(pb.IsNumeric(Request.Params["Comid"].ToString()))
				{
					strComid = pb.ReplaceString(Request.Params["Comid"].ToString());
				}
			}

			// The view is disposed only after DataBind has built the list items from it.
			DataView dv = companyDB.Company_Account_Detail(strComid);
			lit_CompanyDetail.DataSource = dv;
			lit_CompanyDetail.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Header, footer and separator items are skipped. Columns are read by position from
		/// ItemArray, so any change to the column order returned by
		/// companyDB.Company_Account_Detail shifts every value below.
		/// </summary>
		protected void CompanyDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			//若是数据行，则执行以下代码 
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明实例对象
				System.Web.UI.WebControls.Label lbl_Employee = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Employee");
				System.Web.UI.WebControls.Label lbl_Property = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Property");
				System.Web.UI.WebControls.Label lbl_Trade = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Trade");
				System.Web.UI.WebControls.Label lbl_ExistDate = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_ExistDate");
				System.Web.UI.WebControls.Label lbl_Locus = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Locus");
				System.Web.UI.WebControls.Label lbl_CompanyMemo = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_CompanyMemo");
				System.Web.UI.WebControls.Label lbl_Linkman = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Linkman");
				System.Web.UI.WebControls.Label lbl_Phone = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Phone");
				System.Web.UI.WebControls.Label lbl_Fax = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Fax");
				System.Web.UI.WebControls.Label lbl_Email = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Email");
				System.Web.UI.WebControls.Label lbl_WebSite = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_WebSite");
				System.Web.UI.WebControls.Label lbl_PostCode = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_PostCode");
				System.Web.UI.WebControls.Label lbl_Logo = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Logo");
				System.Web.UI.WebControls.Panel pan_Contact = (System.Web.UI.WebControls.Panel) e.Item.FindControl("pan_Contact");
				System.Web.UI.WebControls.Panel pan_Login = (System.Web.UI.WebControls.Panel) e.Item.FindControl("pan_Login");
			
				//读取查看权限参数
				string strComid_Login = ((DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString();	//公司会员ID
				// ToString on a DBNull cell gives String.Empty, so the DBNull comparisons below
				// act as empty-value checks.
				string Trade = ((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();				//所属行业
				string Property = ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();			//公司性质
				string Employee = ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();			//公司规模
				string CompanyMemo = ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();		//公司简介
				string Linkman = ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();			//联系人
				string Sex = ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();				//称谓
				string Phone = ((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();			//联系电话
				string Fax = ((DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();				//公司传真
				string Browse = ((DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString();			//是否允许查看联系方式
				string Email = ((DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString();			//E_mail
				string IsEmail = ((DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString();			//是否显示E_mail
				string Province = ((DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString();			//工作地点 - 省份
				string Place = ((DataRowView) e.Item.DataItem).Row.ItemArray[16].ToString();			//工作地点 - 城市
				string PostCode = ((DataRowView) e.Item.DataItem).Row.ItemArray[18].ToString().Trim();	//邮政编码
				string WebSite = ((DataRowView) e.Item.DataItem).Row.ItemArray[19].ToString();			//公司网站
				string LogoFile = ((DataRowView) e.Item.DataItem).Row.ItemArray[20].ToString();			//LogoFile
				string IsLogo = ((DataRowView) e.Item.DataItem).Row.ItemArray[21].ToString();			//公司Logo
				string ExistDate = ((DataRowView) e.Item.DataItem).Row.ItemArray[24].ToString();		//成立日期
				string Comflag = ((DataRowView) e.Item.DataItem).Row.ItemArray[25].ToString();			//商务服务-特服套餐
				string SpecialBegin = ((DataRowView) e.Item.DataItem).Row.ItemArray[26].ToString();		//-起始时间
				string SpecialEnd = ((DataRowView) e.Item.DataItem).Row.ItemArray[27].ToString();		//-结束时间

				//行业
				if(Trade!=System.DBNull.Value.ToString() && Trade!="0")
				{
					// A Trade value of "0" counts as unset. The label holds a whole table row of
					// HTML and stays empty when the value is unset.
					lbl_Trade.Text = "<tr><td height=20>公司行业：" + sb.System_Trade_Read(Trade,"1") + "</td></tr>";
				}

				//公司性质
				if(Property!=System.DBNull.Value.ToString() && Property!="0")
				{
					lbl_Property.Text = "<tr><td height=20>公司性质：" + pb.Company_Property(Property) + "</td></tr>";
				}

				//公司规模
				if(Employee!=System.DBNull.Value.ToString() && Employee!="0")
				{
					lbl_Employee.Text = "<tr><td height=20>公司规模：" + pb.Company_Employee(Employee) + "</td></tr>";
				}

				//成立日期
				if(ExistDate!=System.DBNull.Value.ToString() && ExistDate!="0-0")
				{
					// ExistDate is split on '-' into year and month. "0-0" or a year of "0" shows
					// nothing, and a month of "0" is left out, so year-0 gives only the year
					// followed by 年.
					string[] DateStrc = ExistDate.Split('-');
					if(DateStrc[0].ToString()!="0")
					{
						lbl_ExistDate.Text = DateStrc[0].ToString() + "年";
						if(DateStrc[1].ToString()!="0")
						{
							lbl_ExistDate.Text = lbl_ExistDate.Text + DateStrc[1].ToString() + "月";
						}
						lbl_ExistDate.Text = "<tr><td height=20>成立日期：" + lbl_ExistDate.Text + "</td></tr>";
					}
				}

				//所在地区
				if(Province != System.DBNull.Value.ToString() && Place!=System.DBNull.Value.ToString())
				{
					// Both province and city must be non-empty before they are passed to
					// sb.System_Place_Read.
					lbl_Locus.Text = "<tr><td height=20>所在地区：" + sb.System_Place_Read(Province,Place,"1") + "</td></tr>";
				}

				//显示公司Logo
				if(IsLogo=="1")
				{
					// The logo shows only when IsLogo is "1" and a file name exists. The name is
					// HTML-encoded into a path under UploadFiles/Company/LogoFile. Otherwise a
					// non-breaking space fills the label.
					if(LogoFile!=System.DBNull.Value.ToString() && LogoFile!="")
					{
						lbl_Logo.Text = "<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
						lbl_Logo.Text=lbl_Logo.Text + "<tr>";
						lbl_Logo.Text=lbl_Logo.Text + "<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Company/LogoFile/" + HttpUtility.HtmlEncode(LogoFile.ToString()) + "\" width=240 height=80></td>";
						lbl_Logo.Text=lbl_Logo.Text + "</tr>";
						lbl_Logo.Text=lbl_Logo.Text + "</table>";
					}
					else
					{
						lbl_Logo.Text = "&nbsp;";
					}
				}
				else
				{
					lbl_Logo.Text = "&nbsp;";
				}

				//显示公司简介
				if(CompanyMemo!=System.DBNull.Value.ToString() && CompanyMemo!="")
				{
					// Encoding runs first, so the <br> and &nbsp; inserted next stay live markup,
					// while the text the company entered is encoded.
					CompanyMemo = HttpUtility.HtmlEncode(CompanyMemo);
					CompanyMemo = CompanyMemo.Replace("\n","<br>");
					CompanyMemo = CompanyMemo.Replace(" ","&nbsp;");
					lbl_CompanyMemo.Text = CompanyMemo;
				}

				//显示联系人
				lbl_Linkman.Text = HttpUtility.HtmlEncode(Linkman);
				// Any Sex value other than "1", including empty, gets the 女士 suffix.
				if(Sex=="1")	//称谓
				{
					lbl_Linkman.Text = lbl_Linkman.Text + " 先生";
				}
				else
				{
					lbl_Linkman.Text = lbl_Linkman.Text + " 女士";
				}

				//联系方式
				if(Browse=="1")
				{
					// Phone and fax are written only when Browse is "1"; the email line is
					// governed separately by IsEmail.
					if(Phone!=System.DBNull.Value.ToString() && Phone!="")
					{
						lbl_Phone.Text = "联系电话：" + HttpUtility.HtmlEncode(Phone) + "<br>";
					}
					if(Fax!=System.DBNull.Value.ToString() && Fax!="")
					{
						lbl_Fax.Text = "传真号码：" + HttpUtility.HtmlEncode(Fax) + "<br>";
					}
				}
				if(IsEmail=="1" && Email!=System.DBNull.Value.ToString() && Email!="")
				{
					lbl_Email.Text = "电子邮箱：<a href=\"mailto:" + HttpUtility.HtmlEncode(Email) + "\" class=uline><font color=#FF6600>" + HttpUtility.HtmlEncode(Email) + "</font></a><br>";
				}

				//公司网站
				if(WebSite!=System.DBNull.Value.ToString() && WebSite!="")
				{
					string WebSiteLower = WebSite.Trim().ToLower();
					if(WebSiteLower.StartsWith("http://") || WebSiteLower.StartsWith("https://") || WebSite.IndexOf(':') < 0)
					{
						lbl_WebSite.Text = "公司网站：<a href=\"" + HttpUtility.HtmlEncode(WebSite) + "\" target=_blank class=uline><font color=#FF6600>" + HttpUtility.HtmlEncode(WebSite) + "</font></a><br>";
					}
					else
					{
						lbl_WebSite.Text = "公司网站：<font color=#FF6600>" + HttpUtility.HtmlEncode(WebSite) + "</font><br>";
					}
				}

				//邮政编码
				if(PostCode!=System.DBNull.Value.ToString() && PostCode!="")
				{
					lbl_PostCode.Text = "邮政编码：" + HttpUtility.HtmlEncode(PostCode.ToString()) + "<br>";
				}

				//是否允许不登录查看套餐服务公司联系方式
				string Contact="0";
				// The system parameter is re-read for every data row; Contact stays "0" when no
				// parameter row is returned.
				SqlDataReader drsys = bst_Database.ReaderRow("Select CompanyContact From [bst_System_Parameter] Where Subid=0");
				if(drsys!=null)	//读取系统参数
				{
					Contact = drsys["CompanyContact"].ToString();
				}
				drsys.Close();

				//套餐服务检查
				string validMeal="0";
				// Comflag containing "22" anywhere, with the current time between SpecialBegin and
				// SpecialEnd inclusive, marks the service as active.
				if(Comflag.IndexOf("22")>=0)	//特服
				{
					if(Convert.ToDateTime(SpecialBegin)<=DateTime.Now && Convert.ToDateTime(SpecialEnd)>=DateTime.Now)
					{
						validMeal = "1";	//判断商务套餐服务是否有效
					}
				}
	
				//判断是否本公司会员
				string sameComid="0";
				// sameComid becomes "1" only when the logged-in company is the one being shown.
				if(Session["Comid"]!=null)
				{
					if(strComid_Login==Session["Comid"].ToString())
					{
						sameComid="1";
					}
				}

				//判断是否显示公司联系面板
				if(Contact=="1" && (Session["Perid"]==null && Session["SuperName"]==null) && sameComid=="0")	//公司联系库不显示 && 个人未登录 && 非本公司会员
				{
					// When Contact is "1", no Perid or SuperName session exists and another
					// company or nobody is viewing, the contact panel hides and the login panel
					// shows only while the service is active. In every other case the login panel
					// hides, and contacts show for an active service, the company itself or a
					// SuperName session.
					pan_Contact.Visible = false;
					if(validMeal=="1")	//特服有效
					{
						pan_Login.Visible = true;
					}
					else
					{
						pan_Login.Visible = false;
					}
				}
				else
				{
					pan_Login.Visible = false;
					if(validMeal=="1" || sameComid=="1" || Session["SuperName"]!=null)	//特服有效 || 本公司会员 || 管理员
					{
						pan_Contact.Visible = true;
					}
					else
					{
						pan_Contact.Visible = false;
					}
				}
			}
		}

		//公司职位导航
		private void JobListList()
		{
			//读取ID参数
			string strComid = "0";
			if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!=string.Empty)	//公司ID
			{
				if(pb.IsNumeric(Request.Params["Comid"].ToString()))
				{
					strComid = pb.ReplaceString(Request.Params["Comid"].ToString());
				}
			}

			// Jobs are paged ten per page. PageNo comes from the query, defaults to 1 and is
			// clamped to 1..PageCount. For example, 23 jobs give 3 pages, and PageNo=7 becomes 3.
			DataView dv = companyDB.Company_Browse_JobList(strComid);
			PagedDataSource bp = new PagedDataSource();
			bp.DataSource = dv;			
			bp.AllowPaging = true;
			bp.PageSize = 10;
			int PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!=string.Empty && pb.IsNumeric(Request.Params["PageNo"].ToString()))
				{
					PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				}
				else
				{
					PageNo = 1;
				}
			}
			else
			{
				PageNo = 1;
			}
			// The upper clamp runs first. With no jobs PageCount is 0, so PageNo drops to 0 and
			// the lower clamp then lifts it back to 1.
			if(PageNo > bp.PageCount)
				PageNo = bp.PageCount;
			if(PageNo < 1)
				PageNo = 1;
			bp.CurrentPageIndex = PageNo - 1;
			lbl_Page.Text = "职位：" + dv.Count.ToString() + " 条，共 " + bp.PageCount.ToString() + " 页";
			// The pager text shows the clamped page number, not the raw query value.
			lbl_CutPage.Text = "<<b>" + PageNo.ToString() + "</b>>";
			// The navigation links are set only when a previous or next page exists; otherwise
			// their NavigateUrl stays empty. The links carry the validated strComid.
			if(!bp.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + strComid.ToString() + "&PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + strComid.ToString() + "&PageNo=" + Convert.ToString(PageNo - 1);
			}
			if(!bp.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + strComid.ToString() + "&PageNo=" + Convert.ToString(PageNo + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + strComid.ToString() + "&PageNo=" + Convert.ToString(bp.PageCount);
			}

			lit_JobList.DataSource = bp;
			lit_JobList.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Columns are read by position from the rows of companyDB.Company_Browse_JobList.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			//若是数据行，则执行以下代码 
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明实例对象
				System.Web.UI.WebControls.Label lbl_Orderid = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Orderid");
				System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_WorkPlace");
				System.Web.UI.WebControls.Label lbl_EndDate = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_EndDate");
				System.Web.UI.WebControls.Label lbl_Mans = (System.Web.UI.WebControls.Label) e.Item.FindControl("lbl_Mans");

				//读取参数
				string strWorkPlace = ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();		//工作地点 - 省份_城市
				string strCreateDate = ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();		//发布日期
				string strValidityDays = ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();	//有效天数
				string strMans = ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();			//招聘人数

				//读取ID参数
				int PageNo;
				// PageNo is parsed again here without clamping, and it drives the running row
				// number below.
				if(Request.Params["PageNo"]!=null)
				{
					if(Request.Params["PageNo"].ToString()!=string.Empty && pb.IsNumeric(Request.Params["PageNo"].ToString()))
					{
						PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
					}
					else
					{
						PageNo = 1;
					}
				}
				else
				{
					PageNo = 1;
				}
				// For the first row of page 2 this gives (2-1)*10+0+1 = 11. The 10 must match
				// PageSize in JobListList.
				lbl_Orderid.Text = Convert.ToString(((PageNo - 1) * 10) + e.Item.ItemIndex + 1);
				
				//循环读取工作地点
				if(strWorkPlace!=null && strWorkPlace!="")
				{
					// The loop skips the last element of the split, so entries are expected to end
					// with '|'; "a-b|c-d|" yields two places. Each place is prefixed with ';' and
					// the leading ';' is removed afterwards.
					string[] Job_Place = strWorkPlace.Split(new char[]{'|'});
					for(int i =0;i<Job_Place.Length-1;i++)
					{
						string[] Job_City = Job_Place[i].Split(new char[]{'-'});
						lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + sb.System_Place_Read(Job_City[0],Job_City[1],"1");
					}
					if(lbl_WorkPlace.Text.ToString()!="")
					{
						lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
					}
				}

				//过期日期
				lbl_EndDate.Text = Convert.ToDateTime(strCreateDate).AddDays(Convert.ToInt32(strValidityDays)).ToShortDateString();
				
				//招聘人数
				if(strMans == "0")
				{
					lbl_Mans.Text = "若干";
				}
				else
				{
					lbl_Mans.Text = strMans;
				}
			}
		}

		//职位最新排行
		private void JobNameList()
		{
			//读取ID参数
			string strComid = "0";
			if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!=string.Empty)	//公司ID
			{
				if(pb.IsNumeric(Request.Params["Comid"].ToString()))
				{
					strComid = pb.ReplaceString(Request.Params["Comid"].ToString());
				}
			}

			//职位名称
			string strExecute = "Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays " + 
				" And Comid=" + strComid + " Order By UpdateDate Desc";
			// Up to ten jobs are selected with JobFlag 1 and still within ValidityDays of
			// CreateDate, most recently updated first.
			DataView dv = bst_Database.ReaderDataView(strExecute);
			lit_JobName.DataSource = dv;
			lit_JobName.DataBind();
			dv.Dispose();
		}
}
}
