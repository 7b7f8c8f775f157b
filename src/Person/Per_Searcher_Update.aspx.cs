/*
 * Lets a logged-in person edit one saved job-search profile. On the first load, the page checks
 * the session and the site's open state. It then fills the dropdowns from lookup tables and an
 * 18–60 age range, attaches client onchange scripts, and finally calls Page_Show to preselect the
 * stored values. On every request, a non-empty jobtypeid or provinceid makes the page write a
 * plain-text list of that row and its children and end the response instead of rendering. The
 * chosen job type and work place travel back in hidden fields. btn_Submit_Click reads those fields
 * with the other controls and hands everything to Person_Searcher_Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;


using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Person
{
	public class Per_Searcher_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by System_Title from the WebName column. It stays null when no parameter row is
		/// returned.
		/// </summary>
		public string pub_WebName;

		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.DropDownList ddl_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
		protected System.Web.UI.WebControls.DropDownList ddl_MonthPay;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Holds the job type id actually submitted. The sub list's onchange copies its value here,
		/// Page_Show seeds it with the saved value, and btn_Submit_Click reads this field rather
		/// than ddl_JobTypeSub.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		/// <summary>
		/// Same role as hid_JobTypeSub, but for the work place id chosen in ddl_WorkPlaceCity.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
		protected System.Web.UI.WebControls.TextBox txt_SearchName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SearchName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
		protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
		protected System.Web.UI.WebControls.Label lbl_AcceptMail;
		protected System.Web.UI.WebControls.RangeValidator rav_JobType;
		protected System.Web.UI.WebControls.RangeValidator rav_JobTypeSub;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Key;

		private Publics       mypub          = new Publics();
		private Database      mydb           = new Database();
		private PersonDB      mydb_person    = new PersonDB();

		#region 处理页面提交的变量部分
		/// <summary>
		/// 求职类型，获取方式：先从ViewState获取，如果没有，再从Request[]获取
		/// </summary>
		private string p_JobTypeId
		{
			// Looks in ViewState first and then in Request, which covers query string and form
			// values. It returns "" when both are missing or empty, and callers test for "" rather
			// than null.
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

		/// <summary>
		/// 工作地点，获取方式：先从ViewState获取，如果没有，再从Request[]获取
		/// </summary>
		private string p_ProvinceId
		{
			// Same lookup order as p_JobTypeId, under the key provinceid.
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


		#region 页面加载部分
		/// <summary>
		/// The order of steps matters. The lookup lists are filled before Page_Show so that it has
		/// items to select. The parameter checks sit between them because a data request must end
		/// the response before any profile is read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Check_Users();

				System_Title();

				Select_Trade();
				Select_Degree();
				DropDown_Age();

				DropDown_JobType();            //求职类型
				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

				Select_WorkPlace();          //目标工作地点
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// A non-empty id turns this request into a data reply. GetXml_SubJobType always ends
			// the response, so nothing below it runs.
			if (p_JobTypeId != "")
			{
				GetXml_SubJobType(p_JobTypeId);
			}
			else
			{
				// Without a parent id, the sub list gets one blank item valued 1000. Page_Show
				// clears and refills the list only when a saved job type resolves to a row.
				ddl_JobTypeSub.Items.Add(new ListItem("","1000"));
			}

			if (p_ProvinceId != "")
			{
				GetXml_SubWorkPlace(p_ProvinceId);
			}
			else
			{
				// The city list likewise gets a single "不限" item valued 1000 until Page_Show
				// refills it.
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
			}

			if (!Page.IsPostBack)
			{
				// Page_Show runs last because assigning a SelectedValue that matches no item makes
				// ASP.NET throw, so every list must already be populated.
				Page_Show();	             //以下是页面初始化时默认的选项
			}
		}
		#endregion

		#region Check_Users
		/// <summary>
		/// Mid defaults to "0" and is replaced only when mypub.IsNumeric accepts the parameter. It
		/// is kept so the login page can return here with the same Mid. Response.Redirect ends the
		/// response, so a missing Perid or perUsername stops the page at this point.
		/// </summary>
		private void Check_Users()
		{
			string Mid="0";
			if (Request.Params["Mid"]!=null && mypub.IsNumeric(Request.Params["Mid"].ToString()))
			{
				Mid=mypub.ReplaceString(Request.Params["Mid"].ToString());
			}

			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString());
			}
		}
		#endregion

		#region System_Title
		/// <summary>
		/// Reads the system parameter row with id 0. When WebState is "False", the page writes
		/// CloseInfo and ends the response, so only that text is sent; otherwise the site name is
		/// stored for the page.
		/// </summary>
		private void System_Title()
		{
			int Sid=0;
			Systems mysys=new Systems();
			SqlDataReader myReader=mysys.System_Parameter_Title(Sid.ToString());
			if (myReader!=null)
			{
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName=myReader["WebName"].ToString();
				myReader.Close();
			}
		}
		#endregion


		#region OnInit(EventArgs e)初始化部分
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 求职类型
		/// <summary>
		/// Lists only top-level job types (Parentid=0) in Orderid order. The row whose Jid is
		/// "1000" is given an empty label but keeps its value.
		/// </summary>
		private void DropDown_JobType()
		{
			string myTable = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";

			SqlDataReader myReader = mydb.ReaderRows(myTable);
			while (myReader.Read())
			{
				if (myReader["Jid"].ToString() == "1000")
				{
					ddl_JobType.Items.Add(new ListItem("",myReader["Jid"].ToString()));
				}
				else
				{
					ddl_JobType.Items.Add(new ListItem(myReader["cnJobName"].ToString(),myReader["Jid"].ToString()));
				}
			}
			myReader.Close();
		}

		/// <summary>
		/// Builds "id|name" pairs joined by commas. The first row is written bare and each later
		/// row gets a "- " prefix. For example, when sReq is "5" and the rows come back as (5, IT),
		/// (51, Dev), (52, Test), the output is "5|IT,51|- Dev,52|- Test". Non-numeric input or no
		/// matching rows gives an empty body.
		/// </summary>
		private void GetXml_SubJobType(string sReq)
		{
			string sRes = "";
			int iReq;
			if (int.TryParse(sReq, out iReq))
			{
				// Sorting by Parentid puts the requested row first only when its own Parentid is
				// lower than iReq, as with a top-level row whose Parentid is 0.
				string myTable = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + iReq.ToString() + " or Parentid=" + iReq.ToString() + " Order By Parentid Asc,Orderid Asc";
				DataSet myReader = new DataSet();
				myReader = mydb.ReaderDataSet(myTable);
				if (myReader.Tables[0].Rows.Count != 0)
				{
					sRes = sRes + "," + myReader.Tables[0].Rows[0][0].ToString() + "|" + myReader.Tables[0].Rows[0][1].ToString();

					for(int i=1;i<myReader.Tables[0].Rows.Count;i++)
					{
						sRes = sRes + "," + myReader.Tables[0].Rows[i][0].ToString() + "|- " + myReader.Tables[0].Rows[i][1].ToString();
					}
					// This is reached only when at least one row was appended, so sRes starts with
					// a comma that Substring(1) drops.
					sRes = sRes.Substring(1);
				}
			}
			Response.Write(sRes);
			// Ending here means the page markup is never sent, whether or not the result is empty.
			Response.End();
		}
		#endregion

		#region 工作地点
		/// <summary>
		/// Mirrors DropDown_JobType for places. The row whose Pid is "1000" is labelled "地区不限".
		/// </summary>
		private void Select_WorkPlace()
		{
			string myTable = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

			SqlDataReader myReader = mydb.ReaderRows(myTable);
			while (myReader.Read())
			{
				if (myReader["Pid"].ToString()=="1000")
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",myReader["Pid"].ToString()));
				}
				else
				{
					ddl_WorkPlaceArea.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(),myReader["Pid"].ToString()));
				}
			}
			myReader.Close();
		}

		/// <summary>
		/// Same format and edge cases as GetXml_SubJobType, but over bst_System_Place using Pid.
		/// </summary>
		private void GetXml_SubWorkPlace(string sReq)
		{
			string sRes = "";
			int iReq;
			if (int.TryParse(sReq, out iReq))
			{
				string myTable = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + iReq.ToString() + " or Parentid=" + iReq.ToString() + " Order By Parentid Asc,Orderid Asc";
				DataSet myReader = new DataSet();
				myReader = mydb.ReaderDataSet(myTable);
				if (myReader.Tables[0].Rows.Count != 0)
				{
					sRes = sRes + "," + myReader.Tables[0].Rows[0][0].ToString() + "|" + myReader.Tables[0].Rows[0][1].ToString();

					for(int i=1;i<myReader.Tables[0].Rows.Count;i++)
					{
						sRes = sRes + "," + myReader.Tables[0].Rows[i][0].ToString() + "|- " + myReader.Tables[0].Rows[i][1].ToString();
					}
					sRes = sRes.Substring(1);
				}
			}
			Response.Write(sRes);
			Response.End();
		}
		#endregion

		#region 行业
		/// <summary>
		/// Every trade row is listed in Orderid order, with TID as the value that Page_Show and the
		/// submit handler use.
		/// </summary>
		private void Select_Trade()
		{
			string myTable = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

			SqlDataReader myReader=mydb.ReaderRows(myTable);
			while (myReader.Read())
			{
				ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["TID"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region 学历
		/// <summary>
		/// Every degree row is listed in Orderid order, with Mid as the value.
		/// </summary>
		private void Select_Degree()
		{
			string myTable = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";

			SqlDataReader myReader=mydb.ReaderRows(myTable);
			while (myReader.Read())
			{
				ddl_Degree.Items.Add(new ListItem(myReader["cnName"].ToString(),myReader["Mid"].ToString()));
			}
			myReader.Close();
		}
		#endregion

		#region 年龄下拉列表
		/// <summary>
		/// Both age lists receive the same 43 values, 18 through 60 inclusive. A stored MinAge or
		/// MaxAge outside that range has no item to select.
		/// </summary>
		private void DropDown_Age()
		{
			for(int i=18;i<=60;i++)
			{
				ddl_MinAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_MaxAge.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		#region 页面显示例程
		/// <summary>
		/// Loads the profile identified by Mid, Perid and perUsername, then copies each non-empty
		/// column into its control. DBNull.Value.ToString() is an empty string, so each double test
		/// amounts to a single non-empty check. When no row is found, the page redirects to the
		/// shared error page with Param=1003 and a return link to Per_Searcher.aspx.
		/// </summary>
		private void Page_Show()
		{
			string Mid="0";
			if (Request.Params["Mid"]!=null && mypub.IsNumeric(Request.Params["Mid"].ToString()))
			{
				Mid=mypub.ReplaceString(Request.Params["Mid"].ToString());
			}

			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString());
			}
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();

			SqlDataReader myReader=mydb_person.Person_Searcher_Read(Mid,Perid,perUsername);

			if (myReader.Read())
			{
				string myTable;
				#region/JobType
				// The stored job type is a single id that may name either a top-level type or one
				// of its children.
				string myJobType=myReader["JobType"].ToString();
				if (myJobType != System.DBNull.Value.ToString() && myJobType != "")
				{
					int iJobType;
					SqlDataReader myReader_JobType=null;
					// A non-numeric value leaves the reader null, so only the hidden field is set
					// below.
					if (int.TryParse(myJobType, out iJobType))
					{
						myTable="Select Jid,Parentid From [bst_System_JobType] Where Jid="+iJobType.ToString();
						myReader_JobType=mydb.ReaderRow(myTable);
					}
					if (myReader_JobType!=null)
					{
						string myParentid="";
						// Resolves the top-level parent. For example, a saved 51 whose Parentid is
						// 5 selects 5 in ddl_JobType, refills the sub list with 5 and its
						// children, and selects 51. A saved top-level id selects itself in both
						// lists.
						if (myReader_JobType["Parentid"].ToString()=="0")
						{
							myParentid=myReader_JobType["Jid"].ToString();
						}
						else
						{
							myParentid=myReader_JobType["Parentid"].ToString();
						}
						string myJid=myReader_JobType["Jid"].ToString();

						ddl_JobType.SelectedValue=myParentid;

						ddl_JobTypeSub.Items.Clear();
						// Because the rows are sorted by Jid, the parent comes first only if its
						// id is smallest. The loop therefore recognises the parent by id so that
						// the "- " prefix is applied to the right rows.
						myTable="Select JID,cnJobName From [bst_System_JobType] Where Jid="+myParentid+" or Parentid="+myParentid+" Order by Jid Asc,Orderid Asc";
						SqlDataReader myReader_jobTypeSub=mydb.ReaderRows(myTable);
						while (myReader_jobTypeSub.Read())
						{
							if (myParentid==myReader_jobTypeSub["Jid"].ToString())
							{
								ddl_JobTypeSub.Items.Add(new ListItem(myReader_jobTypeSub["cnJobName"].ToString(),myReader_jobTypeSub["Jid"].ToString()));
							}
							else
							{
								ddl_JobTypeSub.Items.Add(new ListItem("- "+myReader_jobTypeSub["cnJobName"].ToString(),myReader_jobTypeSub["Jid"].ToString()));
							}
						}
						myReader_jobTypeSub.Close();

						// Comparing against every item before assigning avoids the exception that
						// an unmatched SelectedValue would raise.
						for(int i=0;i<ddl_JobTypeSub.Items.Count;i++)
						{
							if (ddl_JobTypeSub.Items[i].Value.ToString() == myJid)
							{
								ddl_JobTypeSub.SelectedValue = myJid;
							}
						}
						myReader_JobType.Close();
					}
					// Always receives the raw saved value, so a submit that leaves the lists
					// untouched sends the stored job type back unchanged.
					hid_JobTypeSub.Value=myJobType;
				}
				#endregion

				#region/WorkPlace
				// Same resolution as the job type block, over places. Here myJid holds a Pid and
				// myParentid names the area.
				string myWorkPlace=myReader["WorkPlace"].ToString();
				if (myWorkPlace != System.DBNull.Value.ToString() && myWorkPlace != "")
				{
					int iWorkPlace;
					SqlDataReader myReader_WorkPlace=null;
					if (int.TryParse(myWorkPlace, out iWorkPlace))
					{
						myTable="Select Pid,Parentid From [bst_System_Place] Where Pid="+iWorkPlace.ToString();
						myReader_WorkPlace=mydb.ReaderRow(myTable);
					}
					if (myReader_WorkPlace!=null)
					{
						string myParentid="";
						if (myReader_WorkPlace["Parentid"].ToString()=="0")
						{
							myParentid=myReader_WorkPlace["Pid"].ToString();
						}
						else
						{
							myParentid=myReader_WorkPlace["Parentid"].ToString();
						}
						string myJid=myReader_WorkPlace["Pid"].ToString();

						ddl_WorkPlaceArea.SelectedValue=myParentid;

						ddl_WorkPlaceCity.Items.Clear();
						myTable="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+myParentid+" or Parentid="+myParentid+" Order by Pid Asc,Orderid Asc";
						SqlDataReader myReader_WorkPlaceArea=mydb.ReaderRows(myTable);
						while (myReader_WorkPlaceArea.Read())
						{
							if (myParentid==myReader_WorkPlaceArea["Pid"].ToString())
							{
								ddl_WorkPlaceCity.Items.Add(new ListItem(myReader_WorkPlaceArea["cnPlaceName"].ToString(),myReader_WorkPlaceArea["Pid"].ToString()));
							}
							else
							{
								ddl_WorkPlaceCity.Items.Add(new ListItem("- "+myReader_WorkPlaceArea["cnPlaceName"].ToString(),myReader_WorkPlaceArea["Pid"].ToString()));
							}
						}
						myReader_WorkPlaceArea.Close();

						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if (ddl_WorkPlaceCity.Items[i].Value.ToString() == myJid)
							{
								ddl_WorkPlaceCity.SelectedValue = myJid;
							}
						}
						myReader_WorkPlace.Close();
					}
					hid_WorkPlaceCity.Value=myWorkPlace;
				}
				#endregion

				// The remaining columns are assigned directly without a match check. The items of
				// the lists not filled in this class come from the page markup.
				string myTrade=myReader["Trade"].ToString();
				if (myTrade != System.DBNull.Value.ToString() && myTrade != "")
				{
					ddl_Trade.SelectedValue=myTrade;
				}

				string myJobProperty=myReader["JobProperty"].ToString();
				if (myJobProperty != System.DBNull.Value.ToString() && myJobProperty != "")
				{
					ddl_JobProperty.SelectedValue=myJobProperty;
				}

				string myDegree=myReader["Degree"].ToString();
				if (myDegree != System.DBNull.Value.ToString() && myDegree != "")
				{
					ddl_Degree.SelectedValue=myDegree;
				}

				string myWorkYears=myReader["WorkYears"].ToString();
				if (myWorkYears != System.DBNull.Value.ToString() && myWorkYears != "")
				{
					ddl_WorkYears.SelectedValue=myWorkYears;
				}

				string mySex=myReader["Sex"].ToString();
				if (mySex != System.DBNull.Value.ToString() && mySex != "")
				{
					ddl_Sex.SelectedValue=mySex;
				}

				string myMinAge=myReader["MinAge"].ToString();
				if (myMinAge != System.DBNull.Value.ToString() && myMinAge != "")
				{
					ddl_MinAge.SelectedValue=myMinAge;
				}

				string myMaxAge=myReader["MaxAge"].ToString();
				if (myMaxAge != System.DBNull.Value.ToString() && myMaxAge != "")
				{
					ddl_MaxAge.SelectedValue=myMaxAge;
				}

				string myMonthPay=myReader["MonthPay"].ToString();
				if (myMonthPay != System.DBNull.Value.ToString() && myMonthPay != "")
				{
					ddl_MonthPay.SelectedValue=myMonthPay;
				}

				string myPublishDate=myReader["PublishDate"].ToString();
				if (myPublishDate != System.DBNull.Value.ToString() && myPublishDate != "")
				{
					ddl_PublishDate.SelectedValue=myPublishDate;
				}

				string myAgentFlag=myReader["AgentFlag"].ToString();
				if (myAgentFlag != System.DBNull.Value.ToString() && myAgentFlag != "")
				{
					rbn_AgentFlag.SelectedValue=myAgentFlag;
				}

				string myMaxNum=myReader["MaxNum"].ToString();
				if (myMaxNum != System.DBNull.Value.ToString() && myMaxNum != "")
				{
					ddl_MaxNum.SelectedValue=myMaxNum;
				}

				// Text fields are copied as stored, including empty values.
				txt_SearchName.Text=myReader["SearchName"].ToString();
				txt_Key.Text=myReader["TxtKey"].ToString();
				txt_AcceptMail.Text=myReader["AcceptMail"].ToString();

				myReader.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=1003&Prevurl=../Person/Per_Searcher.aspx");
				Response.End();
			}
		}
		#endregion

		#region btn_Submit
		/// <summary>
		/// Repeats the session check because a postback skips Check_Users. Every value passes
		/// through mypub.ReplaceString before it is saved. Job type and work place come from the
		/// hidden fields, not from the sub dropdowns.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string myresult;
			
			string Mid="0";
			if (Request.Params["Mid"]!=null && mypub.IsNumeric(Request.Params["Mid"].ToString()))
			{
				Mid=mypub.ReplaceString(Request.Params["Mid"].ToString());
			}

			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString());
			}
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();

			string sSearchName=mypub.ReplaceString(txt_SearchName.Text.ToString());
			string sJobType=mypub.ReplaceString(hid_JobTypeSub.Value.ToString());
			string sWorkPlace=mypub.ReplaceString(hid_WorkPlaceCity.Value.ToString());
			string sTrade=mypub.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string sJobProperty=mypub.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
			string sDegree=mypub.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string sWorkYears=mypub.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string sSex=mypub.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string sMinAge=mypub.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string sMaxAge=mypub.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string sMonthPay=mypub.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string sPublishDate=mypub.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
			string sTxtKey=mypub.ReplaceString(txt_Key.Text.ToString());
			string sAgentFlag=mypub.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
			string sAcceptMail=mypub.ReplaceString(txt_AcceptMail.Text.ToString());
			string sMaxNum=mypub.ReplaceString(ddl_MaxNum.SelectedValue.ToString());

			// When AgentFlag is "1", a mail address is required. Without one, the browser is sent
			// back and nothing is saved.
			if (sAgentFlag=="1" && sAcceptMail=="")
			{
				Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
			}
			else
			{
				myresult=mydb_person.Person_Searcher_Update(Mid,Perid,perUsername,sSearchName,sJobType,sWorkPlace,sTrade,sJobProperty,sDegree,sWorkYears,sSex,sMinAge,sMaxAge,sMonthPay,sPublishDate,sTxtKey,sAgentFlag,sAcceptMail,sMaxNum);
				// Person_Searcher_Update reports failure as "0". Any other result counts as
				// success, and the client script then navigates to Per_Searcher.aspx.
				if (myresult!="0")
				{
					Response.Write("<script>alert('操作成功！');location.href='Per_Searcher.aspx';</script>");
				}
				else
				{
					// Because this is a postback, the entered values stay on the page beside the
					// error text.
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				}
			}
		}
		#endregion
	}
}
