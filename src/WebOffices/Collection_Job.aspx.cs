/*
 * Admin page that copies job postings from a remote job site into the local job tables. It
 * downloads pages by a numeric ID range, cuts fields out of the HTML between fixed marker strings,
 * and maps the site's text values onto local code numbers. Each job is stored under a company
 * account: an existing one is found by its source site and source company ID, or a new one is
 * created. Page_Load checks the admin session first. When a jobtypeid parameter is present it does
 * not render the page; it writes a subcategory list and ends the response. btn_Submit_Click runs
 * the whole collection and reports how many jobs were added.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Code-behind for the collection form; the protected control fields are bound by name to the
	/// matching controls in the markup.
	/// </summary>
	public class Collection_Job : System.Web.UI.Page
	{
        //=================================================
        //====中文职位采集7：51Job 没有职业资格=============
        //=================================================

		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_SourceWeb;
		protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Holds the chosen subcategory value; the onchange script set in Page_Load copies the
		/// selected option into it, and btn_Submit_Click reads it from here rather than from
		/// ddl_JobTypeSub.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.TextBox txt_IDMin;
		protected System.Web.UI.WebControls.TextBox txt_IDMax;
		protected System.Web.UI.WebControls.TextBox txt_DateMin;
		protected System.Web.UI.WebControls.TextBox txt_DateMax;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMin;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMax;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMin;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMax;
		protected System.Web.UI.WebControls.RangeValidator rav_JobType;
		protected System.Web.UI.WebControls.TextBox txt_Key;

        /// <summary>
        /// Helper components are created fresh for each page request and carry no state between
        /// requests.
        /// </summary>
        Components.Publics      c_Public   = new Components.Publics();
        Components.Offices      c_Offices  = new Components.Offices();
        Components.Database     c_Database = new Components.Database();
        Components.InfoDB       c_InfoDB   = new Components.InfoDB();
        Components.Systems      c_Systems  = new Components.Systems();
		Components.CompanyDB	c_CompanyDB= new Components.CompanyDB();

		//获取传入参数
		private string p_JobtypeID
		{
			// ViewState wins over the request value; when neither holds a non-empty value the
			// result is "", which Page_Load treats as "no subcategory request".
			get
			{
				if(ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
					return ViewState["jobtypeid"].ToString();						//Viewstate
				else if(Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
					return Request["jobtypeid"];									//Request
				else
					return "";			
			}
			set{ViewState["jobtypeid"] = value;}	
		}

        //============页面加载============
        private void Page_Load(object sender, System.EventArgs e)
        {
            //===检测非法===
            Security_Manage_Valid();	//执行验证
            // The category list and client handlers are only set up on the first GET; on postback
            // the dropdown is restored from ViewState.
            if (!Page.IsPostBack)
            {
				ddl_Bind();					//职位大类-DDL

				//鼠标事件
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				// Keeps hid_JobTypeSub in step with the subcategory dropdown, because that
				// dropdown's items are built on the client and its posted value is not read.
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
            }
			// Runs on every request. With a jobtypeid, ddl_JobTypeSub_Bind writes the list and
			// ends the response, so nothing after this renders. Without one, a "-" placeholder
			// with value 1000 is added.
			if(p_JobtypeID != "")
				ddl_JobTypeSub_Bind(p_JobtypeID);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("-","1000"));
		}

		//============验证管理权限============
		private void Security_Manage_Valid()
		{
			// All three session keys must be present. If any is missing, the session is dropped
			// and the user is sent to the login page.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName	= Session["SuperName"].ToString();
				string SuperCode	= Session["SuperCode"].ToString();
				string SuperSet		= Session["SuperSet"].ToString();
				// The name/code pair must pass the office check. If it fails, the session is
				// abandoned, the same as when the keys are missing.
				if(c_Offices.Security_Manage_Valid(SuperName,SuperCode))
				{
					// Permission is a substring test on the stored permission string. Any SuperSet
					// containing "1301" passes; otherwise the user is redirected to the error page
					// with code 9001.
					if(SuperSet.IndexOf("1301") < 0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is attached before the
        /// Load event fires.
        /// </summary>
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

        //===============绑定职位分类-ddl===============
        private void ddl_Bind()
        {
            // Only top-level categories (Parentid 0) are listed, in their configured Orderid
            // order.
            string SqlFind = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";			
			SqlDataReader mReader = c_Database.ReaderRows(SqlFind);
			while(mReader.Read())
			{
				// The row with Jid 1000 is shown as the "please choose" prompt instead of its own
				// name, but it keeps value 1000.
				if(mReader["Jid"].ToString() == "1000")
					ddl_JobType.Items.Add(new ListItem("-请选择-",mReader["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(mReader["cnJobName"].ToString(),mReader["Jid"].ToString()));
			}
			// The reader is closed explicitly because the helper hands it back open.
			mReader.Close();
        }

		//================返回职位分类-xml=============
		private void ddl_JobTypeSub_Bind(string p_id)
		{
			string xmlStr = "";
			int i;
			int p_TypeID;
			string p_SqlFind;
			DataSet fds;
			
			// A non-numeric id skips the query, so the response body is empty. Parsing also means
			// only a plain integer reaches the SQL text.
			if(int.TryParse(p_id, out p_TypeID))
			{
				// Fetches the chosen category plus its direct children. For a top-level id the
				// parent row has Parentid 0, so Parentid ascending sorts it before the children,
				// which are then ordered by Orderid.
				p_SqlFind = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + p_TypeID.ToString() + " or Parentid=" + p_TypeID.ToString() + " Order By Parentid Asc,Orderid Asc";
				fds = new DataSet();
				fds = c_Database.ReaderDataSet(p_SqlFind);
				// With no rows, xmlStr stays "" and an empty body is written.
				if(fds.Tables[0].Rows.Count != 0)
				{
					//初始值
					xmlStr = xmlStr + "," +fds.Tables[0].Rows[0][0] + "|" + fds.Tables[0].Rows[0][1];

					for(i=1;i<fds.Tables[0].Rows.Count;i++)
					{
						xmlStr = xmlStr + "," + fds.Tables[0].Rows[i][0] + "|- " + fds.Tables[0].Rows[i][1];
					}
					xmlStr = xmlStr.Substring(1);
				}
			}
			// Response.End stops page processing, so this plain text is the whole response.
			Response.Write(xmlStr);
			Response.End();
		}

		//==================点击采集==================
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//1.在执行采集前应该在Company表里添加该企业,生成该企业的ID,企业ID传入过程中，
			//而不是在过程中生成企业ID,这样可以保证不会添加太多同样企业.

			string SourceWebFlag	= "0";
			string txt				= "";
			string url,InputDate,flagid,SourceWeb,CorpSourceID,JobTypeID,JobTypeSub,IDMin,IDMax,DateMin,DateMax,KeyWord;
			string SourceComid		= "0";
			string Username			= "";
			string Password,CorpName,CorpAddress,CorpTrade,CorpType,CorpScale,CorpProfile,CorpLinkFlag,CorpMobile,JobPlaceProvince,JobPlaceCity,CorpHomePage,CorpMapPoint;
			string Jobid			= "0";

			// Every form value is passed through ReplaceString before use.
			SourceWeb	= c_Public.ReplaceString(ddl_SourceWeb.SelectedValue.ToString());
			JobTypeID	= c_Public.ReplaceString(ddl_JobType.SelectedValue.ToString());
			JobTypeSub	= c_Public.ReplaceString(hid_JobTypeSub.Value.ToString());
			IDMin		= c_Public.ReplaceString(txt_IDMin.Text.ToString());
			IDMax		= c_Public.ReplaceString(txt_IDMax.Text.ToString());
			DateMin		= c_Public.ReplaceString(txt_DateMin.Text.ToString());
			DateMax		= c_Public.ReplaceString(txt_DateMax.Text.ToString());
			KeyWord		= c_Public.ReplaceString(txt_Key.Text.ToString());

			int p_SourceWebID;
			// The source site must parse as an integer. It is then rewritten in its parsed form,
			// because it is concatenated into later SQL.
			if(!int.TryParse(SourceWeb, out p_SourceWebID))
			{
				Response.Write("<script>alert('请选择采集来源网站！');history.back(-1);</script>");
				return;
			}
			SourceWeb	= p_SourceWebID.ToString();

			// The range checks run only when both IDs are numeric. The span may be at most 1000:
			// 5000–6000 passes and fetches 1001 pages, while 5000–6001 is rejected.
			if(c_Public.IsNumeric(IDMax) && c_Public.IsNumeric(IDMin))
			{
				if(Convert.ToInt32(IDMax) < Convert.ToInt32(IDMin))
				{
					Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");
					return;
				}
				else if(Convert.ToInt32(IDMax)-Convert.ToInt32(IDMin) > 1000)
				{
					Response.Write("<script>alert('起止ID范围不能超过1000！');history.back(-1);</script>");
					return;
				}					
			}
			// A date filter needs both ends. Giving just one is rejected; giving neither turns the
			// filter off.
			if((DateMin != "" && DateMax == "") || (DateMin == "" && DateMax != ""))
			{
				Response.Write("<script>alert('请选择采集职位的日期范围！');history.back(-1);</script>");
				return;
			}

			string JobName,JobState,isTop,UseProperty,Amount,ValidDays,JobTypeStr,PlaceStation,Content,W_WageFeb,W_WageFebRange,WantCertificate,isStudent,Qualifications,Experience,Age,ZLevelid,isJobSalary,Erequirement,Elevel,JobLinkName,JobLinkTel,isFax,JobLinkFax,JobLinkEmail,isEmail,isCorpName,JobPostNum,JobAddress,isImages,isReferrer,isCollect,isLinkFlag;

            //采集职位数
            int  p_JobNum = 0;
			// The loop is inclusive of both ends and makes one remote request per ID.
			for(int i=Convert.ToInt32(IDMin);i<=Convert.ToInt32(IDMax);i++)
			{
                //1 赋值
                url = String.Format(ConfigurationManager.AppSettings["CollectionJobUrl"] ?? "http://search.51job.com/jobsearch/show_job_detail.php?id=({0})", i);

				// Any failure to fetch or read the page skips this ID silently and adds nothing to
				// the count.
				try
				{
					//1 远程取出网页源文件
					WebRequest request = HttpWebRequest.Create(url);
					WebResponse response = request.GetResponse();
					// Encoding.Default is the server's ANSI code page, so the page text is decoded
					// with it.
					StreamReader sr = new StreamReader(response.GetResponseStream(),Encoding.Default);
					txt = sr.ReadToEnd();
					sr.Close();
					response.Close();
				}
				catch
				{
					//远程取出失败
					continue;
				}
				
				//转换数据
				if(txt.Length > 0)
				{
					//换行替换成空
					txt = txt.Replace("style=\"padding-left:15px;\">\r\n\t","style=\"padding-left:15px;\">");
					// These replacements join lines that the markers passed to CutString expect to
					// be on one line. Without them, the field cuts below would return nothing for
					// those fields.
					txt = txt.Replace("</td>\r\n\t\t<td width=\"14%\"","</td><td width=\"14%\"");
					txt = txt.Replace("<strong>职位描述：</strong><br>\r\n\t\t    ","<strong>职位描述：</strong><br>");
					// The fourteen-tab run must be replaced before the thirteen-tab run. Otherwise
					// the shorter pattern would match first and leave one stray tab before "<td>".
					txt = txt.Replace("\t\t\t\t\t\t\t\t\t\t\t\t\t\t<td>" ,"<td>");
					txt = txt.Replace("\t\t\t\t\t\t\t\t\t\t\t\t\t<td>" ,"<td>");					
					txt = txt.Replace("：</td>\n" ,"：</td>");
					txt = txt.Replace("\n\t\t\t\t\t\t<td>&nbsp;</td>" ,"<td>&nbsp;</td>");
					txt = txt.Replace("\n\t\t\t\t\t\t\t\t\t</tr>" ,"</tr>");
					txt = txt.Replace("\n\t\t\t\t\t\t\t\t\t<tr>" ,"<tr>");
					txt = txt.Replace("\n\t\t\t\t\t\t\t\t\t\t<td>" ,"<td>");
				}
                else
                    continue;

				//2 判断是否为采集过的相同ID职位
				flagid= "Select Jobid From [bst_Company_Job] Where SourceWeb=" + SourceWeb + " And SourceJobid=" + i.ToString();
				if(c_Database.ReaderFlag(flagid) == true)
				{
                    continue;
				}

                //3 替换关键文字,取出相关信息赋值
                JobName = c_Public.CutString(txt, "style=\"padding-left:15px;\">", "    </td></tr>");
				//公司名称
				CorpName	= c_Public.CutString(txt, "<td align=\"left\" class=\"title02\">", "</TD><td>");

				// A page missing either the job title or the company name is treated as not being
				// a job page and is skipped.
				if(JobName.Length <= 0 || CorpName.Length <= 0)
				{
					continue;
				}

				//发布日期
                InputDate = c_Public.CutString(txt, "发布日期：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
				// The date filter applies only when both bounds were given and the page has a
				// date; a page without a date passes. Either bound or the page date failing to
				// parse skips the job. Both bounds are inclusive.
				if(DateMin != "" && DateMax != "" && InputDate != "")
				{
					DateTime dtInput, dtMin, dtMax;
					if(!DateTime.TryParse(InputDate, out dtInput) || !DateTime.TryParse(DateMin, out dtMin) || !DateTime.TryParse(DateMax, out dtMax)
						|| dtInput < dtMin || dtInput > dtMax)
					{
						continue;
					}
				}

				//职位关键词
				if(KeyWord.Length > 0 && JobName.IndexOf(KeyWord) < 0)
				{
					continue;
				}

				//状态和更新
				JobState		= "1";
				isTop			= "";
				UseProperty		= "0";
				//有效天数
				ValidDays		= "365";
				//职位分类
				JobTypeStr		= JobTypeID + "-" + JobTypeSub + "|";
				
				//职位简述
				Content = c_Public.CutString(txt, "<strong>职位描述：</strong><br>", "</p>");
				
				//证书要求
				WantCertificate	= "";
				isStudent		= "0";
				Age				= "0";
				ZLevelid		= "0";
				//工资待遇
				isJobSalary		= "0";

				//联系方式
				JobLinkName = c_Public.CutString(txt, "联&nbsp;系&nbsp;人：</td><td>", "</td>");
				JobLinkTel	= c_Public.CutString(txt, "电&nbsp;&nbsp;&nbsp;&nbsp;话：</td><td>", "</td>");
				isFax		= "1";
				JobLinkFax  = c_Public.CutString(txt, "传&nbsp;&nbsp;&nbsp;&nbsp;真：</td><td>", "</td>");
				JobLinkEmail= c_Public.CutString(txt, "subject=申请贵公司在51job发布的职位\">", "</a>");
				isEmail		= "1";
				isCorpName	= "";
				//邮政编码
				JobPostNum	= c_Public.CutString(txt, "邮政编码：</td><td>", "</td>");
				//地址信息
				JobAddress	= c_Public.CutString(txt, "line-height:17px\">", "</span");
				isImages	= "1";
				isReferrer	= "1";
				isCollect	= "1";
				isLinkFlag	= "0";

				//招聘人数
				Amount		= "0";
				// The head count stays "0" unless the page value is numeric.
				string AmountStr = c_Public.CutString(txt, "招聘人数：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
				if(c_Public.IsNumeric(AmountStr))
					Amount = AmountStr;

				//工作地点
				JobPlaceProvince	= "1001";
				JobPlaceCity		= "1001";
				PlaceStation		= "1001-1001|";
                string WorkPlaceStr = c_Public.CutString(txt, "工作地点：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
                if (WorkPlaceStr.Length > 0)
                {
					// Only the part before the first '-' is looked up, with 省 and 市 removed. For
					// example "上海-浦东新区" becomes "上海".
					string[] NameStr = WorkPlaceStr.Split('-');
                    string sql_PlaceName= NameStr[0].ToString();

					sql_PlaceName= sql_PlaceName.Replace("省","");
					sql_PlaceName= sql_PlaceName.Replace("市","");
					
					// Quotes are doubled because the name is placed inside a SQL string literal.
					// Only the first matching row is used.
					SqlDataReader ReadPlace = c_Database.ReaderRows("Select Pid,Parentid,cnPlaceName From [bst_System_Place] Where cnPlaceName='" + sql_PlaceName.Replace("'","''") + "'");
					if(ReadPlace.Read())
					{
						string Parentid = ReadPlace["Parentid"].ToString();
						string Pid = ReadPlace["Pid"].ToString();

						// Parentid 0 marks a top-level place, so it fills both the province and
						// the city. Otherwise the parent is the province and the row itself is the
						// city.
						if(Parentid == "0")
						{
							JobPlaceProvince	= Pid;
							JobPlaceCity		= Pid;
							PlaceStation		= Pid + "-" + Pid + "|";
						}
						else
						{
							JobPlaceProvince	= Parentid;
							JobPlaceCity		= Pid;
							PlaceStation		= Parentid + "-" + Pid + "|";
						}
					}
					ReadPlace.Close();
				}

				//薪水范围
				W_WageFeb		= "1999";
                W_WageFebRange  = "0";
                string SalaryStr = c_Public.CutString(txt, "薪水范围：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
                switch (SalaryStr)
                {
                    case "1500以下":
                        W_WageFeb = "999";
                        break;
                    case "1500-1999":
                        W_WageFeb = "1999";
                        break;
                    case "2000-2999":
                        W_WageFeb = "2999";
                        break;
                    case "3000-4499":
                        W_WageFeb = "3999";
                        break;
                    case "4500-5999":
                        W_WageFeb = "5999";
                        break;
                    case "6000-7999":
                        W_WageFeb = "7999";
                        break;
                    case "8000-9999":
                        W_WageFeb = "9999";
                        break;
                    case "10000-14999":
                        W_WageFeb = "14999";
                        break;
                    case "15000-19999":
                        W_WageFeb = "19999";
                        break;
                    case "20000-29999":
                        W_WageFeb = "29999";
                        break;
                    case "30000-49999":
                        W_WageFeb = "49999";
                        break;
                    case "50000及以上":
                        W_WageFeb = "50000";
                        break;
                    case "":
                        W_WageFebRange = "1";
                        break;
                }

                //学历
				Qualifications		= "0";
                string XueliStr = c_Public.CutString(txt, "学&nbsp;&nbsp;&nbsp;&nbsp;历：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
                switch (XueliStr)
                {
                    case "初中":
                        Qualifications = "10";
                        break;
                    case "高中":
                        Qualifications = "20";
                        break;
                    case "中技":
                        Qualifications = "30";
                        break;
                    case "中专":
                        Qualifications = "40";
                        break;
                    case "大专":
                        Qualifications = "50";
                        break;
                    case "本科":
                        Qualifications = "60";
                        break;
                    case "硕士":
                        Qualifications = "70";
                        break;
                    case "博士":
                        Qualifications = "80";
                        break;
                    default:
                        break;
                }
				//工作经验
				Experience		= "0";
                string WorkExStr = c_Public.CutString(txt, "工作年限：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
                switch (WorkExStr)
                {
                    case "在读学生":
                        Experience = "-2";
                        break;
                    case "应届毕业生":
                        Experience = "-1";
                        break;
                    case "一年以上":
                        Experience = "1";
                        break;
                    case "二年以上":
                        Experience = "2";
                        break;
                    case "三年以上":
                        Experience = "3";
                        break;
                    case "五年以上":
                        Experience = "5";
                        break;
                    case "八年以上":
                        Experience = "8";
                        break;
                    case "十年以上":
                        Experience = "10";
                        break;
                    default:
                        break;
                }
				Erequirement	= "0";
				Elevel			= "0";
                //外语要求:
                string englishStr = c_Public.CutString(txt, "外语要求：</td><td width=\"14%\" style=\"padding-left:8px;\">", "</td>");
                if (englishStr.Length > 0)
                {
                    // Expects a "language&nbsp;level" value. Because "&nbsp;" is present, the
                    // split always gives at least two parts. For "英语&nbsp;良好", Erequirement
                    // becomes 1 and Elevel becomes 2; unlisted text keeps 0.
                    if (englishStr.IndexOf("&nbsp;") >= 0)
                    {
                        string[] Eng = englishStr.Split(new string[] { "&nbsp;" }, StringSplitOptions.None);

                        switch (Eng[0].ToString())
                        {
                            case "英语":
                                Erequirement = "1";
                                break;
                            case "日语":
                                Erequirement = "2";
                                break;
                            case "法语":
                                Erequirement = "3";
                                break;
                            case "德语":
                                Erequirement = "4";
                                break;
                            case "俄语":
                                Erequirement = "5";
                                break;
                            case "西班牙语":
                                Erequirement = "7";
                                break;
                            case "阿拉伯语":
                                Erequirement = "9";
                                break;
                        }
                        switch (Eng[1].ToString())
                        {
                            case "一般":
                                Elevel = "1";
                                break;
                            case "良好":
                                Elevel = "2";
                                break;
                            case "熟练":
                                Elevel = "3";
                                break;
                            case "精通":
                                Elevel = "4";
                                break;
                        }
                    }
                }

				//4 执行添加过程
				//=========相关信息=========
				CorpSourceID	= c_Public.CutString(txt, "#gsjj", "\"");
				CorpAddress		= "";
				CorpProfile		= c_Public.CutString(txt, "class=\"htr\"></td></tr><tr><td>", "</td>");
				CorpLinkFlag	= "1";
				CorpMobile		= "";
				CorpHomePage	= c_Public.CutString(txt, "公司网站：</td><td><a href=\"", "\"");
				CorpMapPoint	= "0-0";

				//企业行业取值
				CorpTrade		= "1038";
				// The trade text ends at a six-space run. It is split on single spaces ("
				// ".ToCharArray() is four copies of the space character). Only the first token is
				// trimmed and mapped, and unlisted trades stay 1038.
				string CorpTradeStr = c_Public.CutString(txt, "公司行业：", "      ");
				if(CorpTradeStr.Length > 0)
				{
					string[] TradeStr = CorpTradeStr.Split("    ".ToCharArray());
					switch(TradeStr[0].ToString().Trim())
					{
						case "计算机软件":
							CorpTrade = "1002";
							break;
						case "计算机硬件":
							CorpTrade = "1003";
							break;
						case "计算机服务(系统、数据服务，维修)":
							CorpTrade = "1035";
							break;
						case "通信/电信/网络设备":
							CorpTrade = "1005";
							break;
						case "通信/电信运营、增值服务":
							CorpTrade = "1005";
							break;
						case "互联网/电子商务":
							CorpTrade = "1001";
							break;
						case "网络游戏":
							CorpTrade = "1038";
							break;
						case "电子技术/半导体/集成电路":
							CorpTrade = "1004";
							break;
						case "仪器仪表/工业自动化":
							CorpTrade = "1009";
							break;
						case "会计/审计":
							CorpTrade = "1021";
							break;
						case "金融/投资/证券":
							CorpTrade = "1022";
							break;
						case "银行":
							CorpTrade = "1022";
							break;
						case "保险":
							CorpTrade = "1022";
							break;
						case "贸易/进出口":
							CorpTrade = "1008";
							break;
						case "批发/零售":
							CorpTrade = "1007";
							break;
						case "快速消费品(食品,饮料,化妆品)":
							CorpTrade = "1019";
							break;
						case "服装/纺织/皮革":
							CorpTrade = "1020";
							break;
						case "家具/家电/工艺品/玩具":
							CorpTrade = "1020";
							break;
						case "办公用品及设备":
							CorpTrade = "1027";
							break;
						case "机械/设备/重工":
							CorpTrade = "1013";
							break;
						case "汽车及零配件":
							CorpTrade = "1014";
							break;
						case "制药/生物工程":
							CorpTrade = "1012";
							break;
						case "医疗/护理/保健/卫生":
							CorpTrade = "1031";
							break;
						case "医疗设备/器械":
							CorpTrade = "1031";
							break;
						case "广告":
							CorpTrade = "1016";
							break;
						case "公关/市场推广/会展":
							CorpTrade = "1016";
							break;
						case "影视/媒体/艺术":
							CorpTrade = "1017";
							break;
						case "文字媒体/出版":
							CorpTrade = "1017";
							break;
						case "印刷/包装/造纸":
							CorpTrade = "1028";
							break;
						case "房地产开发":
							CorpTrade = "1023";
							break;
						case "建筑与工程":
							CorpTrade = "1023";
							break;
						case "家居/室内设计/装潢":
							CorpTrade = "1037";
							break;
						case "物业管理/商业中心":
							CorpTrade = "1023";
							break;
						case "中介服务":
							CorpTrade = "1032";
							break;
						case "专业服务(咨询，人力资源)":
							CorpTrade = "1021";
							break;
						case "检测，认证":
							CorpTrade = "1038";
							break;
						case "法律":
							CorpTrade = "1021";
							break;
						case "教育/培训":
							CorpTrade = "1030";
							break;
						case "学术/科研":
							CorpTrade = "1030";
							break;
						case "餐饮业":
							CorpTrade = "1024";
							break;
						case "酒店/旅游":
							CorpTrade = "1024";
							break;
						case "娱乐/休闲/体育":
							CorpTrade = "1026";
							break;
						case "美容/保健":
							CorpTrade = "1031";
							break;
						case "生活服务":
							CorpTrade = "1038";
							break;
						case "交通/运输/物流":
							CorpTrade = "1025";
							break;
						case "航天/航空":
							CorpTrade = "1038";
							break;
						case "石油/化工/矿产/地质":
							CorpTrade = "1011";
							break;
						case "采掘业/冶炼":
							CorpTrade = "1011";
							break;
						case "电力/水利":
							CorpTrade = "1010";
							break;
						case "原材料和加工":
							CorpTrade = "1038";
							break;
						case "政府":
							CorpTrade = "1033";
							break;
						case "非盈利机构":
							CorpTrade = "1033";
							break;
						case "环保":
							CorpTrade = "1036";
							break;
						case "农业/渔业/林业":
							CorpTrade = "1034";
							break;
						case "多元化业务集团公司":
							CorpTrade = "1038";
							break;
					}
				}

				//企业类型
				CorpType		= "20";
				string CorpTypeStr = c_Public.CutString(txt, "公司性质：", "      ");
                switch(CorpTypeStr)
                {
                    case "外资(欧美)":
                        CorpType = "2";
                        break;
                    case "外资(非欧美)":
                        CorpType = "2";
                        break;
                    case "合资(欧美)":
                        CorpType = "3";
                        break;
                    case "合资(非欧美)":
                        CorpType = "3";
                        break;
                    case "国企/上市公司":
                        CorpType = "1";
                        break;
                    case "民营/私营公司":
                        CorpType = "4";
                        break;
                }

				//企业规模取值
				CorpScale		= "49";
				string CorpScaleStr = c_Public.CutString(txt, "公司规模：", "      ");
                switch (CorpScaleStr)
                {
                    case "少于50人":
                        CorpScale = "49";
                        break;
                    case "50-150人":
                        CorpScale = "199";
                        break;
                    case "150-500人":
                        CorpScale = "499";
                        break;
                    case "500人以上":
                        CorpScale = "1000";
                        break;
                }

				//==========查找企业-添加============
				if(!c_Public.IsNumeric(CorpSourceID))
					continue;
				// Reuses a company already created from this source site and company ID. Its Comid
				// and Username replace the values from the previous loop pass.
				flagid = "Select Comid,Username From [bst_Company_Account] Where SourceWeb=" + SourceWeb + " And SourceComid=" + CorpSourceID;
				SqlDataReader SeeReader = c_Database.ReaderRows(flagid);
				if(SeeReader.Read())
				{
					SourceComid = SeeReader["Comid"].ToString();
					Username = SeeReader["Username"].ToString();
				}
				else
				{
					string Setting		= "";
					string MaxJobNum	= "0";
					string MaxResumeNum	= "0";
					string TimeNum;
					string Terms;
					// If no level-1 service row exists, the account starts today, ends three
					// months later, and gets zero job and resume quotas.
					string ValidDate	= DateTime.Now.Date.ToShortDateString();
					string LastDate		= DateTime.Now.AddMonths(3).ToShortDateString();

					flagid = "Select Setting,TermUnit,Terms,JobNum,ResumeNum From [bst_Company_Service] Where Levelid=1";
					SqlDataReader mReader = c_Database.ReaderRows(flagid);
					// Only the first level-1 service row supplies the settings, term and quotas
					// for the new account.
					if(mReader.Read())
					{
						Setting		= mReader["Setting"].ToString();
						TimeNum		= mReader["TermUnit"].ToString();
						Terms		= mReader["Terms"].ToString();
						ValidDate	= DateTime.Now.Date.ToShortDateString();
						LastDate	= c_Public.Public_ToDate(TimeNum,Convert.ToInt32(Terms));
						MaxJobNum	= mReader["JobNum"].ToString();
						MaxResumeNum= mReader["ResumeNum"].ToString();
					}
					mReader.Close();

					//添加企业
					SourceComid = c_Offices.Offices_Collection_CompanyAdd(JobLinkEmail,CorpName,CorpAddress,
						CorpTrade,CorpType,CorpScale,CorpProfile,JobLinkName,CorpLinkFlag,
						CorpMobile,JobLinkTel,JobLinkFax,isFax,isEmail,
						JobPlaceProvince,JobPlaceCity,JobAddress,JobPostNum,CorpHomePage,CorpMapPoint,"",
						ValidDate,LastDate,Setting,MaxJobNum,MaxResumeNum,"","",SourceWebFlag);
					// A result of "0" means the company was not created, so this job is skipped.
					if(SourceComid != "0")
					{
						Username = "Com" + SourceComid;
						// The login becomes "Com" plus the new Comid, for example "Com523". The
						// password is the MD5 hash of a fresh GUID, so no known password is set
						// here.
						Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Guid.NewGuid().ToString(),"MD5");
						// Writing SourceWeb and SourceComid lets later pages from the same company
						// find this account through the lookup above.
						c_Database.UpdateData ("Update [bst_Company_Account] Set Username='" + Username + "',Password='" + Password + "',SourceWeb=" + SourceWeb + ",SourceComid="  + CorpSourceID + " Where Comid=" + SourceComid);
					}
					else
					{
						// The open reader is closed on this path because the continue bypasses the
						// Close further down.
						SeeReader.Close();
                        continue;
					}
				}
				SeeReader.Close();

				//添加职位
				Jobid = c_CompanyDB.Company_Job_Add(SourceComid,Username,JobName,JobState,isTop,UseProperty,Amount,ValidDays,JobTypeStr,PlaceStation,Content,
					W_WageFeb,W_WageFebRange,WantCertificate,isStudent,Qualifications,Experience,Age,ZLevelid,isJobSalary,
					Erequirement,Elevel,JobLinkName,JobLinkTel,isFax,JobLinkFax,JobLinkEmail,isEmail,
					isCorpName,JobPostNum,JobAddress,isImages,isReferrer,isCollect,isLinkFlag);
				// A result of "0" is treated as a failed add: no tag is written, no files are
				// built and nothing is counted.
				if(Jobid != "0")
				{
					//更新成采集职位
					flagid = "Update [bst_Company_Job] Set SourceWeb=" + SourceWeb + ",SourceJobid=" + i.ToString() + " Where Jobid=" + Jobid;
					c_Database.UpdateData(flagid);

					//更新企业资料-生成html文件
					flagid = c_CompanyDB.Build_HtmlCompany(SourceComid,"0");
					//生成职位详细信息文件
					flagid = c_CompanyDB.Build_HtmlJobDetail(SourceComid,Jobid,"0");

					// Only jobs that were actually added are counted.
					p_JobNum = p_JobNum + 1;  
				}
			}

			// Reports the number added, which can be 0, and sends the browser back to the form.
			Response.Write("<script>alert('共采集到 "+p_JobNum+" 条职位！');history.back(-1);</script>");
		}
    }
}
