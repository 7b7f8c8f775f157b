/*
 * Lets a signed-in member view, save or delete their advanced résumé stored in bst_Person_Advance.
 * On the first GET, Page_Load checks the session and site state, fills the trade, job-category and
 * place pickers, and loads any existing row into the form. On every request, a wishjobid or
 * provinceid value turns the call into an async lookup that writes a comma-separated list and ends
 * the response. Trades, jobs and places move between form and database as '|'-separated strings
 * kept in hidden fields. Submit checks that the hidden Advid belongs to the member before updating
 * and rebuilding its static HTML page, and Delete removes the member's static pages and then the
 * rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web.Mail;
using System.Web.Security;

using System.IO;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	public class Per_Advance : System.Web.UI.Page
	{
		#region 变量定义区域
		/// <summary>
		/// Filled by Check_Level from the WebName column of the site parameter row; it stays null
		/// when that reader comes back null.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Site id taken from Session["Subid"] and passed to System_Parameter_Title to find this
		/// site's settings.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;

		protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
		protected System.Web.UI.WebControls.ListBox lib_WishTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;

		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
		protected System.Web.UI.WebControls.ListBox lib_WishJob;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;


		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;

		protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
		protected System.Web.UI.WebControls.TextBox txt_WishPay;
		protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;

		protected System.Web.UI.WebControls.TextBox txt_EduDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_Achievement;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;

		/// <summary>
		/// Holds the whole stored trade string, such as "12|34|", and Submit saves this value, not
		/// the list box selection.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EduDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Achievement;
		protected System.Web.UI.WebControls.Panel pan_Advance;
		protected System.Web.UI.WebControls.Panel pan_NoAdvance;
		/// <summary>
		/// Empty when the member has no row. Submit skips the ownership check for an empty value
		/// and passes it on to Person_Advance_Update.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Advid;
		protected System.Web.UI.WebControls.Label lbl_Flag;

		Publics cPubs = new Publics();
		Database DB = new Database();

		PersonDB cPersonDB = new PersonDB();
		Systems cSystems = new Systems();
		#endregion

		#region 取省代码
		/// <summary>
		/// ViewState is checked before the request collection. Any non-empty value makes Page_Load
		/// answer with XmlHttp_RtnWishWorkPlaceCity instead of rendering the page.
		/// </summary>
		private string provinceid
		{
			get
			{
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "") return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] !=null && Request["provinceid"].ToString() !="") return Request["provinceid"];
				else return "";
			}
			set
			{
				ViewState["provinceid"]=value;
			}
		}
		#endregion

		#region 取意向职位代码
		/// <summary>
		/// Same lookup order as provinceid. A non-empty value diverts the request to
		/// XmlHttp_RtnWishJobBox, which ends the response.
		/// </summary>
		private string wishjobid
		{
			get
			{
				if (ViewState["wishjobid"] != null && ViewState["wishjobid"].ToString() != "") return ViewState["wishjobid"].ToString();
				else if (Request["wishjobid"] !=null && Request["wishjobid"].ToString() !="") return Request["wishjobid"];
				else return "";
			}
			set
			{
				ViewState["wishjobid"]=value;
			}
		}
		#endregion

		#region 初始化函数定义区
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so nothing below runs without a site id
			// in the session.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					// Check_User may redirect to login, and Check_Level may end the response when
					// the site is closed, so neither list is bound in those cases.
					Check_User();
					Check_Level();
					DataBind_WishTrade();
					//绑定意向职位列表
					DataBind_WishJob();
					// Wires the top-level category drop-down to the client function
					// XmlPost_WishJobBox, which lets the child list be refreshed without a full
					// postback.
					ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");

					//绑定意向工作地点列表
					DataBind_WishWorkPlace();
					ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
				}


				// Runs on postbacks too. Because both lookup methods end the response, a request
				// carrying wishjobid never reaches the provinceid check, DataBind_List or a click
				// handler.
				if (wishjobid!="")
				{
					XmlHttp_RtnWishJobBox(wishjobid);
				}
				if (provinceid!="")
				{
					XmlHttp_RtnWishWorkPlaceCity(provinceid);
				}


				// Placed after the async checks so that a lookup request ends before the résumé
				// row is queried.
				if(!Page.IsPostBack)
				{
					DataBind_List();

					btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的高级人才简历？');");
				}
			}
		}
		#endregion

		#region 检测用户登陆
		/// <summary>
		/// Redirects with the current path as Prevurl so the login page can send the member back
		/// here.
		/// </summary>
		private void Check_User()
		{
			//------------判断会员是否登录--------------
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		#endregion

		#region 简历权限
		/// <summary>
		/// Reads the site parameter row. If WebState converts to the string "False", it writes
		/// CloseInfo and ends the response; otherwise it records WebName.
		/// </summary>
		private void Check_Level()
		{
			DranoVio.Components.Systems cfgSystems=new Systems();
			SqlDataReader dr;
			dr = cfgSystems.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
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

		#region SQL数据绑定过程
		/// <summary>
		/// Shows pan_Advance filled from the member's row, or pan_NoAdvance when ReaderRow returns
		/// null. The hidden fields it sets here are what a later Submit saves.
		/// </summary>
		private void DataBind_List()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string strSQL;
			string Get_Perid = Session["Perid"].ToString();
			string Get_Username = Session["perUsername"].ToString();


			string Get_WorkYears;
			string Get_WishTrade;
			string Get_WishJob;
			string Get_WishWorkPlace;
			string Get_WishPayType;
			string Get_WishPayCurrency;
			SqlDataReader dr;

			string[] arr_WishTrade;
			int i;
			string S_WishTrade;

			string[] arr_WishJobItem;
			string[] arr_WishJob;
			int j;
			string S_WishJob;

			string[] arr_WishWorkPlaceItem;
			string[] arr_WishWorkPlace;
			int k;
			string S_WishWorkPlace;

			// Matches on both Perid and Username. Single quotes in the username are doubled, so a
			// name like O'Neil is compared as a literal.
			strSQL="Select Advid,Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,WishConsult,EduDesc,WorkDesc,Achievement,Appraise,Flag From [bst_Person_Advance] Where Perid=" + Get_Perid + " And Username='" + Get_Username.Replace("'","''") + "'";
			dr = DB.ReaderRow(strSQL);
			if(dr!=null)
			{
				pan_Advance.Visible = true;
				pan_NoAdvance.Visible = false;

				hid_Advid.Value=dr["Advid"].ToString();

				string Get_Flag = dr["Flag"].ToString();
				// Only "1" counts as approved. Submit always saves Flag "0", so every save returns
				// the résumé to the unapproved message.
				if(Get_Flag=="1")
					lbl_Flag.Text="您的高级人才简历已通过网站审核，可以在线申请猎聘职位；";
				else
					lbl_Flag.Text="您的高级人才简历未通过网站审核，请提交正确的信息以便及时通过审核；";

				#region 取工作年限
				Get_WorkYears=dr["WorkYears"].ToString();
				// DBNull.Value.ToString() yields an empty string, so this skips both NULL and
				// empty columns.
				if(Get_WorkYears!=System.DBNull.Value.ToString())
				{
					ddl_WorkYears.SelectedValue=Get_WorkYears;
				}
				#endregion

				#region 取意向行业
				Get_WishTrade=dr["WishTrade"].ToString();
				if(Get_WishTrade!=System.DBNull.Value.ToString())
				{
					// Stored values end with '|', so splitting "12|34|" gives {"12","34",""}. The
					// loop stops at Length-1, so only 12 and 34 are looked up.
					arr_WishTrade=Get_WishTrade.Split('|');
					for(i=0;i<arr_WishTrade.Length-1;i++)
					{
						S_WishTrade="";
						// An empty result means no trade name was found. That id is left out of
						// the list box but stays in the hidden field.
						S_WishTrade=cSystems.System_Trade_Read(arr_WishTrade[i].ToString(),"1");
						if(S_WishTrade!="")
						{
							lib_WishTrade.Items.Add(new ListItem(S_WishTrade,arr_WishTrade[i].ToString()));
							lib_WishTrade.Items[lib_WishTrade.Items.Count-1].Selected=true;
						}
					}
					// The raw stored string is kept rather than rebuilt from the list, so
					// unmatched ids survive a resave.
					hid_WishTrade.Value=Get_WishTrade;
				}
				#endregion

				#region 取意向职位
				Get_WishJob=dr["WishJob"].ToString();
				if(Get_WishJob!=System.DBNull.Value.ToString())
				{
					// Each job entry is a "parent-child" pair. For "1001-1005|", the loop handles
					// "1001-1005", split into 1001 and 1005, for System_JobType_Read.
					arr_WishJobItem=Get_WishJob.Split('|');
					for(j=0;j<arr_WishJobItem.Length-1;j++)
					{
						arr_WishJob=arr_WishJobItem[j].ToString().Split('-');
						S_WishJob="";
						S_WishJob=cSystems.System_JobType_Read(arr_WishJob[0].ToString(),arr_WishJob[1].ToString(),"1");
						if(S_WishJob!="")
						{
							// The item value is the whole pair, such as "1001-1005", not just the
							// child id.
							lib_WishJob.Items.Add(new ListItem(S_WishJob,arr_WishJobItem[j].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count-1].Selected=true;
						}
					}
					hid_WishJob.Value=Get_WishJob;
				}
				#endregion

				#region 取意向工作地点
				Get_WishWorkPlace=dr["WishWorkPlace"].ToString();
				if(Get_WishWorkPlace!=System.DBNull.Value.ToString())
				{
					// Place entries use the same "parent-child|" layout as jobs, and each pair is
					// read through System_Place_Read.
					arr_WishWorkPlaceItem=Get_WishWorkPlace.Split('|');
					for(k=0;k<arr_WishWorkPlaceItem.Length-1;k++)
					{
						arr_WishWorkPlace=arr_WishWorkPlaceItem[k].ToString().Split('-');
						S_WishWorkPlace="";
						S_WishWorkPlace=cSystems.System_Place_Read(arr_WishWorkPlace[0].ToString(),arr_WishWorkPlace[1].ToString(),"1");
						if(S_WishWorkPlace!="")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(S_WishWorkPlace,arr_WishWorkPlaceItem[k].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count-1].Selected=true;
						}
					}
					hid_WishWorkPlace.Value=Get_WishWorkPlace;
				}
				#endregion

				#region 取月收入
				Get_WishPayType=dr["WishPayType"].ToString();
				if(Get_WishPayType!=System.DBNull.Value.ToString())
				{
					ddl_WishPayType.SelectedValue=Get_WishPayType;
				}

				Get_WishPayCurrency=dr["WishPayCurrency"].ToString();
				if(Get_WishPayCurrency!=System.DBNull.Value.ToString())
				{
					ddl_WishPayCurrency.SelectedValue=Get_WishPayCurrency;
				}

				txt_WishPay.Text=dr["WishPay"].ToString();
				#endregion

				#region 取是否需要猎头顾问咨询
				// Cleared first so that only the exact value "1" leaves the box ticked.
				chk_WishConsult.Checked=false;
				if(dr["WishConsult"].ToString()=="1")
				{
					chk_WishConsult.Checked=true;
				}
				#endregion

				txt_EduDesc.Text=dr["EduDesc"].ToString();
				txt_WorkDesc.Text=dr["WorkDesc"].ToString();
				txt_Achievement.Text=dr["Achievement"].ToString();
				txt_Appraise.Text=dr["Appraise"].ToString();

				dr.Close();
			}
			else
			{
				pan_Advance.Visible = false;
				pan_NoAdvance.Visible = true;
			}
		}
		#endregion

		#region 意向行业绑定
		/// <summary>
		/// Fills the source list with every trade in Orderid order.
		/// </summary>
		private void DataBind_WishTrade()
		{
			string strSQL;
			strSQL="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr;
			dr = DB.ReaderRows(strSQL);
			while(dr.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 意向职位绑定
		/// <summary>
		/// Binds top-level categories (Parentid=0, Jid&gt;1000) into the drop-down. It then fills
		/// lib_WishJobBox for the first category, with the parent first and its children prefixed
		/// "- ".
		/// </summary>
		private void DataBind_WishJob()
		{
			string strSQL;
			strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";

			DataView dv = new DataView();
			dv = DB.ReaderDataView(strSQL);
			ddl_WishJob.DataSource = dv;
			ddl_WishJob.DataValueField = "Jid";
			ddl_WishJob.DataTextField = "cnJobName";
			ddl_WishJob.DataBind();
			dv.Dispose();


			string wishJobid=ddl_WishJob.SelectedValue.ToString();
			SqlDataReader dr;
			// Ordering by Parentid puts the parent row, whose Parentid is 0, ahead of its
			// children, whose Parentid equals the selected id.
			strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+wishJobid + " or Parentid=" + wishJobid + " Order By Parentid Asc,Orderid Asc";
			dr = DB.ReaderRows(strSQL);
			while(dr.Read())
			{
				if(wishJobid==dr["Jid"].ToString())
					lib_WishJobBox.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));
				else
					lib_WishJobBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString(),dr["Jid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region XmlHttp异步操作
		/// <summary>
		/// Answers an async request for one category and its children, then ends the response. Text
		/// that is not an optional minus followed by digits gets an empty body.
		/// </summary>
		void XmlHttp_RtnWishJobBox(string id)
		{
			string strResult="";
			if(!Regex.IsMatch(id,"^-?\\d+$"))
			{
				Response.Write(strResult);
				Response.End();
				return;
			}
			string strSQL;
			strSQL="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds = DB.ReaderDataSet(strSQL);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// The first row, the parent when it exists, is written without the "- " prefix.
				// For rows (1001,"IT") and (1002,"Dev") the result is ",1001|IT,1002|- Dev".
				strResult=strResult + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strResult=strResult + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				// Drops the leading comma, giving "1001|IT,1002|- Dev". With zero rows the body
				// stays empty.
				strResult=strResult.Substring(1);
			}
			Response.Write(strResult);
			Response.End();
        }
		#endregion

		#region 意向工作地点绑定
		/// <summary>
		/// Mirrors DataBind_WishJob for places: top-level areas with Pid&gt;1000 go into the
		/// drop-down, and the first area plus its children go into lib_WishWorkPlaceCity.
		/// </summary>
		private void DataBind_WishWorkPlace()
		{
			
			string strSQL;
			strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";

			DataView dv = new DataView();
			dv = DB.ReaderDataView(strSQL);
			ddl_WishWorkPlaceArea.DataSource = dv;
			ddl_WishWorkPlaceArea.DataValueField = "Pid";
			ddl_WishWorkPlaceArea.DataTextField = "cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dv.Dispose();


			string wishPlaceid=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			SqlDataReader dr;
			strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+wishPlaceid + " or Parentid=" + wishPlaceid + " Order By Parentid Asc,Orderid Asc";
			dr = DB.ReaderRows(strSQL);
			while(dr.Read())
			{
				if(wishPlaceid==dr["Pid"].ToString())
					lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
				else
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region XmlHttp异步操作
		/// <summary>
		/// Same contract and output format as XmlHttp_RtnWishJobBox, here for a place and its child
		/// places.
		/// </summary>
		void XmlHttp_RtnWishWorkPlaceCity(string ProvinceCode)
		{
			string strResult="";
			if(!Regex.IsMatch(ProvinceCode,"^-?\\d+$"))
			{
				Response.Write(strResult);
				Response.End();
				return;
			}
			string strSQL;
			strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ProvinceCode + " or Parentid=" + ProvinceCode + " Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds = DB.ReaderDataSet(strSQL);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// Id and name are appended in two steps, but the result has the same "id|name" and
				// "id|- name" layout.
				strResult=strResult + "," + ds.Tables[0].Rows[0][0].ToString();
				strResult=strResult + "|" + ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strResult=strResult + "," + ds.Tables[0].Rows[i][0].ToString();
					strResult=strResult + "|- " + ds.Tables[0].Rows[i][1].ToString();
				}
				strResult=strResult.Substring(1);
			}
			Response.Write(strResult);
			Response.End();
		}
		#endregion
		//---------------------------分割线----------------------------//
		#region 保存操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			#region 检测登陆
			// A session that has expired since the page loaded redirects to login before any value
			// is read from it.
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string Get_Perid = Session["Perid"].ToString();
			string Get_Username = Session["perUsername"].ToString();

			#endregion

			#region 操作SQL
			string Get_Result;
			string Get_Flag;
			
			string Get_Advid = cPubs.ReplaceString(hid_Advid.Value.ToString());
			if(Get_Advid!="")
			{
				bool ownsAdvance=false;
				// Only all-digit ids reach the ownership query. Anything else is treated as not
				// owned and gets the same message as a failed save.
				if(Regex.IsMatch(Get_Advid,"^\\d+$"))
				{
					SqlDataReader drOwner;
					// Requiring Perid and Username alongside Advid means another member's Advid
					// returns no row.
					drOwner=DB.ReaderRow("Select Advid From [bst_Person_Advance] Where Advid=" + Get_Advid + " And Perid=" + Get_Perid + " And Username='" + Get_Username.Replace("'","''") + "'");
					if(drOwner!=null)
					{
						ownsAdvance=true;
						drOwner.Close();
					}
				}
				if(!ownsAdvance)
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
					return;
				}
			}

			string Get_WorkYears = cPubs.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			// The three hidden fields, not the list boxes, supply the stored trade, job and place
			// strings.
			string Get_WishTrade = cPubs.ReplaceString(hid_WishTrade.Value.ToString());
			string Get_WishJob = cPubs.ReplaceString(hid_WishJob.Value.ToString());
			string Get_WishWorkPlace = cPubs.ReplaceString(hid_WishWorkPlace.Value.ToString());
			string Get_WishPayType = cPubs.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string Get_WishPayCurrency = cPubs.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string Get_WishPay = cPubs.ReplaceString(txt_WishPay.Text.ToString());
			string Get_WishConsult;
			// The four text areas use ReplaceRichString, while the single-line values above use
			// ReplaceString.
			string Get_EduDesc = cPubs.ReplaceRichString(txt_EduDesc.Text.ToString());
			string Get_WorkDesc = cPubs.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string Get_Achievement = cPubs.ReplaceRichString(txt_Achievement.Text.ToString());
			string Get_Appraise = cPubs.ReplaceRichString(txt_Appraise.Text.ToString());



			#region 取是否需要猎头顾问咨询
			Get_WishConsult="0";
			if(chk_WishConsult.Checked)
			{
				Get_WishConsult="1";
			}
			#endregion

			// Each save resets the approval flag, so an approved résumé goes back to awaiting
			// approval.
			Get_Flag="0";
			Get_Result=cPersonDB.Person_Advance_Update(Get_Advid,Get_Perid,Get_Username,Get_WorkYears,Get_WishTrade,Get_WishJob,Get_WishWorkPlace,Get_WishPayType,Get_WishPayCurrency,Get_WishPay,Get_WishConsult,Get_EduDesc,Get_WorkDesc,Get_Achievement,Get_Appraise,Get_Flag);
			// Person_Advance_Update reports failure as "0"; any other value is treated as success.
			if(Get_Result!="0")
			{
				//生成HTML静态页面
				string Get_HtmlAdvacnePerson=cPersonDB.Build_HtmlAdvacnePerson(Get_Advid);
				
				// Shows an alert and reloads with a GET, so the form is rebound from the saved
				// row.
				Response.Write("<script>alert('操作成功！');location.href='Per_Advance.aspx';</script>");
			}
			else
			{
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				return;
			}
			#endregion
		}
		#endregion

		#region 删除操作
		/// <summary>
		/// Deletes every static page for the member's rows first, while their Advids can still be
		/// queried, and then deletes the rows themselves.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			#region 检测登陆
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string Get_Perid = Session["Perid"].ToString();
			string Get_Username = Session["perUsername"].ToString();

			#endregion

			#region 操作SQL
			string strSQL;

			SqlDataReader dr;
			dr=DB.ReaderRows("Select Advid From [bst_Person_Advance] Where Perid=" + Get_Perid + " And Username='" + Get_Username.Replace("'","''") + "'");
			while(dr.Read())
			{
				// Each page lives at ../Html/AdvancePerson/{Advid}.html. A missing file is skipped
				// rather than passed to File.Delete.
				if(File.Exists(Server.MapPath("../Html/AdvancePerson/" + dr["Advid"].ToString() + ".html")))
					File.Delete(Server.MapPath("../Html/AdvancePerson/" + dr["Advid"].ToString() + ".html"));
			}
			dr.Close();

			// Removes every row matching the member's Perid and Username, not only the Advid shown
			// on the form.
			strSQL="Delete [bst_Person_Advance] Where Perid=" + Get_Perid + " And Username='" + Get_Username.Replace("'","''") + "'";
			DB.UpdateData(strSQL);

			Response.Write("<script>alert('您的高级人才简历已成功删除！');location.href='Per_Advance.aspx';</script>");
			#endregion
		}
		#endregion


	}
}
