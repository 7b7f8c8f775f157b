/*
 * Lets a logged-in person edit one saved job searcher, and also answers requests that carry
 * jobtypeid or provinceid with a plain-text child list instead of the page. On the first request
 * Page_Load fills the dropdowns from lookup tables, and V_DataInitialize then selects the saved
 * values. The chosen sub job type and city travel back through hidden fields that onchange scripts
 * keep in step. btn_Submit_Click sends those fields, with the other fields, to
 * Person_Searcher_Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// 个人职位搜索器修改页面。
	/// </summary>
	public class Per_Searcher_Update : System.Web.UI.Page
	{
		#region 公共变量区域
		/// <summary>
		/// Site name that V_Open reads from the system parameters; it stays unset when no parameter
		/// row comes back.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copy of the Subid session value made in Page_Load; V_Open passes it to
		/// System_Parameter_Title.
		/// </summary>
		public string pub_Subid = "";
		#endregion

		#region 页面控件
		protected DropDownList ddl_JobType;
		protected DropDownList ddl_JobTypeSub;
		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected DropDownList ddl_Trade;
		protected DropDownList ddl_JobProperty;
		protected DropDownList ddl_Degree;
		protected DropDownList ddl_WorkYears;
		protected DropDownList ddl_Sex;
		protected DropDownList ddl_MinAge;
		protected DropDownList ddl_MaxAge;
		protected DropDownList ddl_MonthPay;
		protected DropDownList ddl_PublishDate;
		protected Button btn_Submit;
		protected Label lbl_Error;
		/// <summary>
		/// Carries the chosen sub job type id on postback; the onchange script on ddl_JobTypeSub
		/// and V_DataInitialize both set it, and btn_Submit_Click reads it rather than the
		/// dropdown.
		/// </summary>
		protected HtmlInputHidden hid_JobTypeSub;
		/// <summary>
		/// Carries the chosen city id on postback, set by the ddl_WorkPlaceCity onchange script and
		/// by V_DataInitialize, and read by btn_Submit_Click.
		/// </summary>
		protected HtmlInputHidden hid_WorkPlaceCity;
		protected TextBox txt_SearchName;
		protected RequiredFieldValidator rfv_SearchName;
		protected RadioButtonList rbn_AgentFlag;
		protected DropDownList ddl_MaxNum;
		protected TextBox txt_AcceptMail;
		protected Label lbl_AcceptMail;
		protected RangeValidator rav_JobType;
		protected RangeValidator rav_JobTypeSub;
		protected RegularExpressionValidator rev_Email;
		protected TextBox txt_Key;
		#endregion
		
		#region 类非共享变量
        Publics dll = new Publics();
		Database data = new Database();
        PersonDB persondb = new PersonDB();
		#endregion
		
		#region 页面变量传递
		//职业类型变量
		private string V_jobtypeid
		{
			// ViewState is checked before the request, so a stored value hides any jobtypeid
			// parameter; an absent or empty value yields "", which Page_Load treats as no request
			// for a child list.
			get
			{
				if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
				{
					return ViewState["jobtypeid"].ToString();
				}
				else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
				{
					return Request["jobtypeid"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				ViewState["jobtypeid"] = value;
			}
		}
		
		//行政区划变量
		private string V_provinceid
		{
			// Same lookup order as V_jobtypeid: ViewState first, then the provinceid request
			// value, else "".
			get
			{
				if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
				{
					return ViewState["provinceid"].ToString();
				}
				else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
				{
					return Request["provinceid"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				ViewState["provinceid"] = value;
			}
		}
		#endregion
		
		#region ASP.NET生成代码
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
		#region 页面运行控件
		/// <summary>
		/// Runs on every request. After the session check and the first-request setup, a non-empty
		/// jobtypeid or provinceid hands the request to LoadAllJobType or LoadAllCity, which end
		/// the response. Otherwise a placeholder item valued 1000 is added to the matching sub
		/// list. On the first request V_DataInitialize may then clear that list and refill it with
		/// the saved selection.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the visitor is sent to the home page; V_Open needs this
			// id to read the site parameters.
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
			}
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // First request only: login check and site state come first, then the lookup
                // lists, so that V_DataInitialize has items to select among.
                V_CheckLogin();
                V_Open();
                V_LoadTrade();
                V_LoadDegree();
                V_LoadYears();
                V_LoadJobType();
                // Changing the top-level type calls the client script XmlPost_JobTypeSub; changing
                // the sub type copies its value into hid_JobTypeSub.
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                this.V_LoadCity();
                // The area and city lists follow the same pattern, with XmlPost_WorkPlaceCity and
                // hid_WorkPlaceCity.
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }

            //职业类型
            if (V_jobtypeid != "")
                LoadAllJobType(V_jobtypeid);
            else
                ddl_JobTypeSub.Items.Add(new ListItem("", "1000"));

            //行政区划
            if (V_provinceid != "")
                LoadAllCity(V_provinceid);
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("不限", "1000"));


            //页面数据初始化区域
            if (!Page.IsPostBack)
                V_DataInitialize();
		}
		#endregion
		#region 私有方法
		
		//检测登录状态
		private void V_CheckLogin()
		{
			// Mid defaults to "0" and is taken from the request only when IsNumeric accepts it; it
			// is then appended to the login return URL.
			string Mid="0";
            if (Request.Params["Mid"] != null && dll.IsNumeric(Request.Params["Mid"].ToString()))
            {
                Mid = dll.ReplaceString(Request.Params["Mid"].ToString());
            }
			// A missing Perid or perUsername sends the person to the login page, with this page
			// and its Mid as Prevurl.
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
			}
		}
		
		//系统参数初始化
		private void V_Open()
		{
			Systems sfun = new Systems();
			SqlDataReader dr;
			// The reader's fields are read without calling Read; a null reader leaves pub_WebName
			// unset and the page carries on.
			dr = sfun.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// When WebState is "False", CloseInfo is written in place of the page and
				// Response.End stops the request.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		
		//加载职位类型
		private void V_LoadJobType()
		{
			// Only top-level types (Parentid 0) go into ddl_JobType; the row with Jid 1000 is
			// listed with empty text.
			string mysql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(mysql);
			while(dr.Read())
			{
				if (dr["Jid"].ToString()=="1000")
					ddl_JobType.Items.Add(new ListItem("",dr["Jid"].ToString()));
				else
					ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}
		//加载子级职位类型
		private void LoadAllJobType(string Parameters)
		{
			string resultStr = "";
			int id;
			// A non-numeric id ends the response with an empty body; the query below is built from
			// the parsed integer, not the raw parameter.
			if (!int.TryParse(Parameters, out id))
			{
				Response.End();
				return;
			}
			// Returns the parent and its direct children; ordering by Parentid puts the parent
			// first when its own Parentid is smaller than id, as with a top-level parent whose
			// Parentid is 0.
			string mysql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
			DataSet ds = new DataSet();
			ds = data.ReaderDataSet(mysql);
			if (ds.Tables[0].Rows.Count!=0)
			{
				// Builds id|name pairs joined by commas, with children prefixed "- ". For example,
				// parent 5 "A" with child 12 "B" gives ",5|A,12|- B", and Substring(1) drops the
				// leading comma. With no rows, an empty string is written.
				resultStr = resultStr + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					resultStr = resultStr + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				resultStr = resultStr.Substring(1);
			}
			Response.Write(resultStr);
			// Response.End stops the page here, so no markup follows the list.
			Response.End();
		}
		
		//加载行业类别
		private void V_LoadTrade()
		{
			string mysql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = data.ReaderRows(mysql);
			while(dr.Read())
			{
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		
		//加载学历
		private void V_LoadDegree()
		{
			// The degree value is the Mid column of bst_System_Degree, not the page's Mid
			// parameter.
			string mysql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(mysql);
			while(dr.Read())
			{
				ddl_Degree.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
			}
			dr.Close();
		}
		
		//加载年龄
		private void V_LoadYears()
		{
			// Both age lists get the same 43 entries, 18 through 60 inclusive, each with its text
			// equal to its value.
			for (int i=18;i<=60;i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		

		//页面数据初始化
		private void V_DataInitialize()
		{
            // Repeats the Mid parsing and session check because this method reads Perid and
            // perUsername straight from the session.
            string Mid = "0";
            if (Request.Params["Mid"] != null && dll.IsNumeric(Request.Params["Mid"].ToString()))
            {
                Mid = dll.ReplaceString(Request.Params["Mid"].ToString());
            }
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
			}
			string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            // Loads the searcher matching Mid and the logged-in Perid and Username; when no row is
            // found, the else branch below handles it.
            SqlDataReader drBoss = persondb.Person_Searcher_Read(Mid, Perid, Username);
			if (drBoss.Read())
			{
				//类别
				string mysql;
				string v_jobtype = drBoss["JobType"].ToString();
				if (v_jobtype!=DBNull.Value.ToString() && v_jobtype!="")
				{
					int jobTypeId;
					SqlDataReader drjt = null;
					// A non-numeric stored value leaves drjt null, so the sub list keeps its
					// placeholder, but the hidden field below still receives the raw value.
					if (int.TryParse(v_jobtype, out jobTypeId))
					{
						mysql = "Select Jid,Parentid From [bst_System_JobType] Where Jid=" + jobTypeId.ToString();
						drjt = data.ReaderRow(mysql);
					}
					if (drjt!=null)
					{
						string jtParentId,jtId;
						// A row with Parentid 0 is its own parent. For example, saved Jid 12 under
						// parent 5 selects 5 in ddl_JobType and 12 in the rebuilt sub list.
						if(drjt["Parentid"].ToString()=="0")
							jtParentId = drjt["Jid"].ToString();
						else
							jtParentId = drjt["Parentid"].ToString();
						jtId = drjt["Jid"].ToString();
						ddl_JobType.SelectedValue=jtParentId;
						// Removes the placeholder that Page_Load added, then rebuilds the sub list
						// from the parent and its children.
						ddl_JobTypeSub.Items.Clear();
						mysql = "Select JID,cnJobName From [bst_System_JobType] Where Jid=" + jtParentId + " or Parentid=" + jtParentId + " Order by Jid Asc,Orderid Asc";
						SqlDataReader drTC=data.ReaderRows(mysql);
						while(drTC.Read())
						{
							// The parent keeps its plain name and children get the "- " prefix,
							// the same text form LoadAllJobType sends.
							if (jtParentId==drTC["Jid"].ToString())
								ddl_JobTypeSub.Items.Add(new ListItem(drTC["cnJobName"].ToString(),drTC["Jid"].ToString()));
							else
								ddl_JobTypeSub.Items.Add(new ListItem("- " + drTC["cnJobName"].ToString(),drTC["Jid"].ToString()));
						}
						drTC.Close();
						// jtId is selected only when it appears among the rebuilt items.
						for(int i=0;i<ddl_JobTypeSub.Items.Count;i++)
						{
							if (ddl_JobTypeSub.Items[i].Value.ToString()==jtId)
								ddl_JobTypeSub.SelectedValue=jtId;
						}
						drjt.Close();
					}
					// The hidden field must hold the saved id, because btn_Submit_Click reads it
					// rather than ddl_JobTypeSub.
					hid_JobTypeSub.Value = v_jobtype;
				}
				
				//工作地点
				string v_placeid = drBoss["WorkPlace"].ToString();
				// Same resolution as the job type, against bst_System_Place: the saved place
				// selects its top-level area, and is then selected within the rebuilt city list.
				if (v_placeid!=DBNull.Value.ToString() && v_placeid!="")
				{
					int placeId;
					SqlDataReader drpt = null;
					if (int.TryParse(v_placeid, out placeId))
					{
						mysql = "Select Pid,Parentid From [bst_System_Place] Where Pid=" + placeId.ToString();
						drpt = data.ReaderRow(mysql);
					}
					if (drpt!=null)
					{
						string ptParentId,ptId;
						if (drpt["Parentid"].ToString()=="0")
							ptParentId = drpt["Pid"].ToString();
						else
							ptParentId = drpt["Parentid"].ToString();
						ptId = drpt["Pid"].ToString();
						ddl_WorkPlaceArea.SelectedValue=ptParentId;
						ddl_WorkPlaceCity.Items.Clear();
						mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ptParentId + " or Parentid=" + ptParentId + " Order by Pid Asc,Orderid Asc";
						SqlDataReader drTC=data.ReaderRows(mysql);
						while(drTC.Read())
						{
							if (ptParentId==drTC["Pid"].ToString())
								ddl_WorkPlaceCity.Items.Add(new ListItem(drTC["cnPlaceName"].ToString(),drTC["Pid"].ToString()));
							else
								ddl_WorkPlaceCity.Items.Add(new ListItem("- " + drTC["cnPlaceName"].ToString(),drTC["Pid"].ToString()));
						}
						drTC.Close();
						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if (ddl_WorkPlaceCity.Items[i].Value.ToString()==ptId)
								ddl_WorkPlaceCity.SelectedValue=ptId;
						}
						drpt.Close();
					}
					hid_WorkPlaceCity.Value = v_placeid;
				}
				
				//行业
				string v_traid = drBoss["Trade"].ToString();
                // Each remaining control is set only when its column has a value;
                // DBNull.Value.ToString() is the empty string, so NULL and empty columns both keep
                // the default selection.
                if (v_traid != DBNull.Value.ToString() && v_traid != "")
				    ddl_Trade.SelectedValue = v_traid;

                //职位性质
                string v_jobprop = drBoss["JobProperty"].ToString();
                if (v_jobprop != DBNull.Value.ToString() && v_jobprop != "")
                    ddl_JobProperty.SelectedValue = v_jobprop;

                //学历
                string v_edu = drBoss["Degree"].ToString();
                if (v_edu != DBNull.Value.ToString() && v_edu != "")
				    ddl_Degree.SelectedValue = v_edu;
				
				//工作年限
				string v_workyear = drBoss["WorkYears"].ToString();
                if (v_workyear != DBNull.Value.ToString() && v_workyear != "")
				    ddl_WorkYears.SelectedValue = v_workyear;

                //性别
                string v_sex = drBoss["Sex"].ToString();
                if (v_sex != DBNull.Value.ToString() && v_sex != "")
                    ddl_Sex.SelectedValue = v_sex;

                //最小年龄
                string v_min = drBoss["MinAge"].ToString();
                if (v_min != DBNull.Value.ToString() && v_min != "")
                    ddl_MinAge.SelectedValue = v_min;

                //最大年龄
                string v_max = drBoss["MaxAge"].ToString();
                if (v_max != DBNull.Value.ToString() && v_max != "")
				    ddl_MaxAge.SelectedValue = v_max;
				
				//月薪
				string v_pay = drBoss["MonthPay"].ToString();
                if (v_pay != DBNull.Value.ToString() && v_pay != "")
				    ddl_MonthPay.SelectedValue = v_pay;
				
                //发布日期
                string v_date = drBoss["PublishDate"].ToString();
                if (v_date != DBNull.Value.ToString() && v_date != "")
				    ddl_PublishDate.SelectedValue = v_date;

                // The agent flag is a radio list; btn_Submit_Click requires a mail address when it
                // is "1".
                string v_AgentFlag = drBoss["AgentFlag"].ToString();
                if (v_AgentFlag != DBNull.Value.ToString() && v_AgentFlag != "")
                    rbn_AgentFlag.SelectedValue = v_AgentFlag;

				//每天接收职位数
				string v_maxnum = drBoss["MaxNum"].ToString();
                if (v_maxnum != DBNull.Value.ToString() && v_maxnum != "")
				    ddl_MaxNum.SelectedValue = v_maxnum;

                //搜索器名称
                txt_SearchName.Text = drBoss["SearchName"].ToString();
				
				//关键字
				txt_Key.Text = drBoss["TxtKey"].ToString();

                //接收邮件地址
                txt_AcceptMail.Text = drBoss["AcceptMail"].ToString();
				
				drBoss.Close();
			}
			else
			{
				// No matching searcher sends the person to the shared error page with code 1003
				// and a link back to Per_Searcher.aspx.
				Response.Redirect("../c_Public/Error.aspx?Param=1003&Prevurl=../c_Person/Per_Searcher.aspx");
				Response.End();
			}
		}
		
		//加载城市
		private void V_LoadCity()
		{
			// Top-level places fill ddl_WorkPlaceArea; Pid 1000 gets its own fixed label instead
			// of its stored name.
			string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader dr = data.ReaderRows(mysql);
			while(dr.Read())
			{
				if (dr["Pid"].ToString()=="1000")
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
				else
					ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		
		//加载子级城市
		private void LoadAllCity(string Parameters)
		{
			string resultStr = "";
			int id;
			// Same text protocol as LoadAllJobType over bst_System_Place: a non-numeric id ends
			// the response empty, and otherwise "Pid|name" pairs are written, with children
			// prefixed "- ".
			if (!int.TryParse(Parameters, out id))
			{
				Response.End();
				return;
			}
			string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id.ToString() + " or Parentid=" + id.ToString() + " Order By Parentid Asc,Orderid Asc";
			DataSet ds = new DataSet();
			ds = data.ReaderDataSet(mysql);
			if (ds.Tables[0].Rows.Count!=0)
			{
				resultStr = resultStr + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					resultStr = resultStr + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				resultStr = resultStr.Substring(1);
			}
			Response.Write(resultStr);
			Response.End();
		}
		#endregion
		#region 页面按钮类
		/// <summary>
		/// Re-checks the session, passes every field through ReplaceString, requires a mail address
		/// when AgentFlag is "1", then saves through Person_Searcher_Update.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string resultStr;

            string Mid = "0";
            if (Request.Params["Mid"] != null && dll.IsNumeric(Request.Params["Mid"].ToString()))
            {
                Mid = dll.ReplaceString(Request.Params["Mid"].ToString());
            }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
            }

            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string SearchName = dll.ReplaceString(txt_SearchName.Text.ToString());
            // Sub job type and city come from the hidden fields, because the sub lists may have
            // been filled in the browser by the onchange scripts.
            string JobType = dll.ReplaceString(hid_JobTypeSub.Value.ToString());
            string WorkPlace = dll.ReplaceString(hid_WorkPlaceCity.Value.ToString());
            string Trade = dll.ReplaceString(ddl_Trade.SelectedValue.ToString());
         	string JobProperty = dll.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
            string Degree = dll.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string WorkYears = dll.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
            string Sex = dll.ReplaceString(ddl_Sex.SelectedValue.ToString());
            string MinAge = dll.ReplaceString(ddl_MinAge.SelectedValue.ToString());
            string MaxAge = dll.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
            string MonthPay = dll.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
            string PublishDate = dll.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
            string TxtKey = dll.ReplaceString(txt_Key.Text.ToString());
            string AgentFlag = dll.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
            string AcceptMail = dll.ReplaceString(txt_AcceptMail.Text.ToString());
            string MaxNum = dll.ReplaceString(ddl_MaxNum.SelectedValue.ToString());

            //邮件接收验证
            if (AgentFlag == "1" && AcceptMail == "")
            {
                // The alert and history.back return the person to the form without saving.
                Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
                return;
            }
			
			// A result of "0" shows the error label; any other value counts as saved and sends the
			// browser back to Per_Searcher.aspx.
			resultStr = persondb.Person_Searcher_Update(Mid, Perid, Username, SearchName, JobType, WorkPlace, Trade,
                                                        JobProperty, Degree, WorkYears, Sex, MinAge, MaxAge,
                                                        MonthPay, PublishDate, TxtKey, AgentFlag, AcceptMail, MaxNum);
			if (resultStr != "0")
				Response.Write("<script>alert('操作成功！');location.href='Per_Searcher.aspx';</script>");
			else
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
		}
		#endregion
	}
}
