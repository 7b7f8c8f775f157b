/*
 * Lets the signed-in training account edit one of its lessons. On the first GET the page checks
 * the session and the site state, fills the area list, and loads the lesson named by the Mid
 * parameter into the form; the submit button writes the form back through TrainDB. Any request
 * carrying a provinceid value is answered instead with a plain-text list of that area and its
 * child places, and the response then ends. Location is kept as one "area-city" string, which
 * Lesson_Read splits and the submit handler rebuilds from the area dropdown and
 * hid_LocusPlaceCity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace DranoVio.Train
{
	public class Tra_Lesson_Update : System.Web.UI.Page
	{
		Publics cmPub = new Publics();
		Database dbExecute = new Database();
		TrainDB bsTrain = new TrainDB();

		/// <summary>
		/// Set by GetConfig from the site parameter row; since GetConfig runs only on the first
		/// load, these stay null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_LessonName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;

		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_EndDate;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusPlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusPlaceCity;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_Price;

		protected System.Web.UI.WebControls.TextBox txt_PictureUrl;
		protected System.Web.UI.WebControls.TextBox txt_Objects;
		protected System.Web.UI.WebControls.TextBox txt_Cause;
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Numbers;
		protected System.Web.UI.WebControls.TextBox txt_Teacher;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Price;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Price;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Objects;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Cause;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EndDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Numbers;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Numbers;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected System.Web.UI.WebControls.TextBox txt_Languages;

		/// <summary>
		/// Holds the chosen city Pid: the city dropdown's onchange script writes it, Lesson_Read
		/// seeds it, and btn_Submit_Click saves it in place of the dropdown's SelectedValue.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusPlaceCity;

		#region Web 窗体设计器生成的代码

		protected override void OnInit(EventArgs e)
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first load, LoginCheck redirects away when the session is missing and
			// GetConfig may end the response when the site is closed, so the steps after them only
			// run for a signed-in user on an open site.
			if(!Page.IsPostBack)
			{
				LoginCheck();
				GetConfig();
				Place_Bind();
				ddl_LocusPlaceArea.Attributes.Add("onchange", "XmlPost_LocusPlaceCity(this);");
				ddl_LocusPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// This runs on every request, postbacks included. When a provinceid is present,
			// ReturnCityList writes the place list and ends the response, so nothing below it
			// runs. Otherwise the city list gets a placeholder item with the value "1000".
			if(ProvinceID!="")
				ReturnCityList(ProvinceID);
			else
				ddl_LocusPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("请选择","1000"));

			if(!Page.IsPostBack)
				Lesson_Read();

		}

		/// <summary>
		/// Looks in ViewState first, then falls back to Request["provinceid"], which searches the
		/// query string, form, cookies and server variables in turn; it returns "" when neither
		/// holds a non-empty value.
		/// </summary>
		private string ProvinceID
		{
			set
			{
				ViewState["provinceid"] = value;
			}
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{
					return Request["provinceid"];
				}
				else
					return "";
			}
		}

		/// <summary>
		/// 判断是否正常 取得Mid
		/// </summary>
		private void LoginCheck()
		{
			// Mid defaults to "0" and is only taken from the request when Publics.IsNumeric
			// accepts it; it is appended to the login PrevUrl.
			string pub_Mid="0";
			//取得Mid的参数
			if (Request.Params["Mid"]!=null)
			{
				if (cmPub.IsNumeric(Request.Params["Mid"].ToString())==true)
				{
					pub_Mid=cmPub.ReplaceString(Request.Params["Mid"].ToString());
				}
			}

			// Both session keys are required; Response.Redirect ends the response, so nothing
			// after it runs without them.
			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+pub_Mid.ToString());
			}
		}

		/// <summary>
		/// 载入系统基本参数设置
		/// </summary>
		private void GetConfig()
		{
			int pub_i = 0;
			Systems blSystem = new Systems();

			SqlDataReader dr = blSystem.System_Parameter_Title(pub_i.ToString());

			if(dr!=null)
			{

				// When WebState reads "False", the closing message is written and Response.End
				// stops the page before any form is built.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName		= dr["WebName"].ToString();
				pub_WebDomain	= dr["WebDomain"].ToString();

				dr.Close();
			}
		}

		#region 地区信息
		#region Place_Bind 绑定地区信息
		private void Place_Bind()
		{
			// Only top-level places (Parentid=0) go into the area list, in Orderid order, with Pid
			// as the value and cnPlaceName as the text.
			string pub_Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView myDataView=new DataView();
			myDataView=dbExecute.ReaderDataView(pub_Sql);
			ddl_LocusPlaceArea.DataSource=myDataView;
			ddl_LocusPlaceArea.DataValueField="Pid";
			ddl_LocusPlaceArea.DataTextField="cnPlaceName";
			ddl_LocusPlaceArea.DataBind();
			myDataView.Dispose();
		}
		#endregion

		#region ReturnCityList 取得所有的次级省份地区
		/// <summary>
		/// Writes "Pid|Name" pairs joined by commas for the area row and its child rows. For a
		/// top-level area (Parentid 0), ordering by Parentid puts the area row first, and only that
		/// row lacks the "- " prefix.
		/// </summary>
		private void ReturnCityList(string ProvinceID)
		{
			string pub_Sql="";

			string Temp_SQL;
			int Temp_ProvinceID;
			if(int.TryParse(ProvinceID,out Temp_ProvinceID))
			{
				Temp_SQL="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+Temp_ProvinceID.ToString()+" or Parentid="+Temp_ProvinceID.ToString()+" Order By Parentid Asc,Orderid Asc"; 
			
				DataSet mysqlDataSet=new DataSet();
				mysqlDataSet=dbExecute.ReaderDataSet(Temp_SQL);
				if(mysqlDataSet.Tables[0].Rows.Count != 0)
				{
					// Example: area 5 with children 12 and 13 builds ",5|A,12|- B,13|- C", and
					// Substring(1) then drops the leading comma.
					pub_Sql+=","+mysqlDataSet.Tables[0].Rows[0][0].ToString()+"|"+mysqlDataSet.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<mysqlDataSet.Tables[0].Rows.Count;i++)
					{
						pub_Sql+=","+mysqlDataSet.Tables[0].Rows[i][0].ToString()+"|- "+mysqlDataSet.Tables[0].Rows[i][1].ToString();
					}
					pub_Sql=pub_Sql.Substring(1);
				}
			}
			// A non-numeric id or an empty result writes an empty body; either way, Response.End
			// stops the page here.
			Response.Write(pub_Sql);
			Response.End();
		}
		#endregion
		#endregion

		/// <summary>
		/// Loads the lesson for this Mid, scoped by the session's Traid and traUsername; when no
		/// row matches, the user is redirected to the shared error page.
		/// </summary>
		private void Lesson_Read()
		{
			string pub_Mid="0";
			//取得Mid的参数
			if (Request.Params["Mid"]!=null)
			{
				if (cmPub.IsNumeric(Request.Params["Mid"].ToString())==true)
				{
					pub_Mid=cmPub.ReplaceString(Request.Params["Mid"].ToString());
				}
			}

			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+pub_Mid.ToString());
			}

			string pub_Sql;
			string Temp_Traid=Session["Traid"].ToString();
			string Temp_traUsername=Session["traUsername"].ToString();

			SqlDataReader Temp_dr;
			Temp_dr=bsTrain.Train_Lesson_Read(pub_Mid,Temp_Traid,Temp_traUsername);
			if(Temp_dr.Read())
			{
				txt_LessonName.Text=Temp_dr["LessonName"].ToString();
				txt_PictureUrl.Text=Temp_dr["PictureUrl"].ToString();
				// Dates are parsed to DateTime and written back as short date text, so the format
				// shown follows the server's culture.
				txt_BeginDate.Text=Convert.ToDateTime(Temp_dr["BeginDate"].ToString()).ToShortDateString();
				txt_EndDate.Text=Convert.ToDateTime(Temp_dr["EndDate"].ToString()).ToShortDateString();
				
				txt_Address.Text=Temp_dr["Address"].ToString();
				txt_Price.Text=Temp_dr["Price"].ToString();

				txt_Objects.Text=Temp_dr["Objects"].ToString();
				txt_Cause.Text=Temp_dr["Cause"].ToString();
				txt_Content.Text=Temp_dr["Content"].ToString();
				txt_Memo.Text=Temp_dr["Memo"].ToString();
				txt_Numbers.Text=Temp_dr["Numbers"].ToString();
				txt_Languages.Text=Temp_dr["Languages"].ToString();
				txt_Teacher.Text=Temp_dr["Teacher"].ToString();

				txt_Linkman.Text=Temp_dr["Linkman"].ToString();
				txt_Phone.Text=Temp_dr["Phone"].ToString();
				txt_Email.Text=Temp_dr["Email"].ToString();

				string temp_Property=Temp_dr["Property"].ToString();
				// DBNull.Value.ToString() is an empty string, so this test only skips an empty
				// Property.
				if(temp_Property != System.DBNull.Value.ToString())
					ddl_Property.SelectedValue=temp_Property;

				string temp_LocusPlace=Temp_dr["LocusPlace"].ToString();
				if(temp_LocusPlace !=System.DBNull.Value.ToString())
				{
					// For "5-12", element 0 selects area 5 and element 1 names city 12.
					string[] temp_arrayLocusPlaceList=temp_LocusPlace.Split('-');
					ddl_LocusPlaceArea.SelectedValue=temp_arrayLocusPlaceList[0];
					// Rebuilds the city list for the stored area, replacing the placeholder that
					// Page_Load added.
					ddl_LocusPlaceCity.Items.Clear();
					int temp_AreaPid;
					if(int.TryParse(temp_arrayLocusPlaceList[0],out temp_AreaPid))
					{
						// This query orders by Pid, so the area row is found by comparing its Pid
						// with the stored area rather than by its position; only that row is added
						// without the "- " prefix.
						pub_Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+temp_AreaPid.ToString()+" or Parentid="+temp_AreaPid.ToString()+" Order By Pid Asc,Orderid Asc";
						SqlDataReader mysqlDataReader;
						mysqlDataReader=dbExecute.ReaderRows(pub_Sql);
						while(mysqlDataReader.Read())
						{
							if(temp_arrayLocusPlaceList[0]==mysqlDataReader["Pid"].ToString())
							{
								ddl_LocusPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem(mysqlDataReader["cnPlaceName"].ToString(),mysqlDataReader["Pid"].ToString()));
							}
							else
							{
								ddl_LocusPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("- "+mysqlDataReader["cnPlaceName"].ToString(),mysqlDataReader["Pid"].ToString()));
							}
						}
						mysqlDataReader.Close();
					}
					// An empty city part, as in "5-", leaves the list on its first item. A match
					// also seeds the hidden field, so saving without touching the city keeps it.
					if(temp_arrayLocusPlaceList[1]!="")
					{
						for(int i=0;i<ddl_LocusPlaceCity.Items.Count;i++)
						{
							
							if(ddl_LocusPlaceCity.Items[i].Value.ToString()==temp_arrayLocusPlaceList[1])
							{
								ddl_LocusPlaceCity.SelectedValue=temp_arrayLocusPlaceList[1];
								hid_LocusPlaceCity.Value=temp_arrayLocusPlaceList[1];
							}
						}
					}
				}
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=6002&PrevUrl=../Train/Tra_Lesson.aspx");
				return;
			}

			Temp_dr.Close();

		}

		/// <summary>
		/// Plain fields pass through ReplaceString and the four long text fields through
		/// ReplaceRichString before Train_Lesson_Update, whose result "1" means success.
		/// </summary>
		protected void btn_Submit_Click(object sender, EventArgs e)
		{
			string pub_Mid="0";
			//取得Mid的参数
			if (Request.Params["Mid"]!=null)
			{
				if (cmPub.IsNumeric(Request.Params["Mid"].ToString())==true)
				{
					pub_Mid=cmPub.ReplaceString(Request.Params["Mid"].ToString());
				}
			}

			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+pub_Mid.ToString());
			}


			string pub_Result;
			string Temp_Traid			=Session["Traid"].ToString();
			string Temp_traUsername		=Session["traUsername"].ToString();
			string Temp_LessonName		=cmPub.ReplaceString(txt_LessonName.Text.ToString());
			string Temp_Property		=cmPub.ReplaceString(ddl_Property.SelectedValue.ToString());
			string Temp_BeginDate		=cmPub.ReplaceString(txt_BeginDate.Text.ToString());
			string Temp_EndDate			=cmPub.ReplaceString(txt_EndDate.Text.ToString());
			string Temp_PictureUrl		=cmPub.ReplaceString(txt_PictureUrl.Text.ToString());
			// When UpFileTaken returns true for this picture path (checked against
			// bst_Train_Lesson.PictureUrl for this Traid), nothing is saved and only the error
			// label is set.
			if(cmPub.UpFileTaken("bst_Train_Lesson","PictureUrl","Traid",Temp_PictureUrl,Temp_Traid))
			{
				lbl_Error.Text="<br><br>图片文件名无效！";
				return;
			}
			// Rebuilds the "area-city" string that Lesson_Read splits, taking the city from the
			// hidden field: area 5 with a hidden value of 12 gives "5-12".
			string Temp_LocusPlace		=cmPub.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString()+"-"+hid_LocusPlaceCity.Value.ToString());
			string Temp_Address			=cmPub.ReplaceString(txt_Address.Text.ToString());
			string Temp_Price			=cmPub.ReplaceString(txt_Price.Text.ToString());
			string Temp_Objects			=cmPub.ReplaceRichString(txt_Objects.Text.ToString());
			string Temp_Cause			=cmPub.ReplaceRichString(txt_Cause.Text.ToString());
			string Temp_Content			=cmPub.ReplaceRichString(txt_Content.Text.ToString());
			string Temp_Memo			=cmPub.ReplaceRichString(txt_Memo.Text.ToString());
			string Temp_Numbers			=cmPub.ReplaceString(txt_Numbers.Text.ToString());
			string Temp_Languages		=cmPub.ReplaceString(txt_Languages.Text.ToString());
			string Temp_Teacher			=cmPub.ReplaceString(txt_Teacher.Text.ToString());
			string Temp_Linkman			=cmPub.ReplaceString(txt_Linkman.Text.ToString());
			string Temp_Phone			=cmPub.ReplaceString(txt_Phone.Text.ToString());
			string Temp_Email			=cmPub.ReplaceString(txt_Email.Text.ToString());

			pub_Result=bsTrain.Train_Lesson_Update(pub_Mid,Temp_Traid,Temp_traUsername,Temp_LessonName,Temp_Property,Temp_BeginDate,Temp_EndDate,Temp_PictureUrl,Temp_LocusPlace,Temp_Address,Temp_Price,Temp_Objects,Temp_Cause,Temp_Content,Temp_Memo,Temp_Numbers,Temp_Languages,Temp_Teacher,Temp_Linkman,Temp_Phone,Temp_Email);
			// On success, an alert script moves the browser to Tra_Lesson.aspx; any other result
			// keeps the form and shows the error label.
			if(pub_Result=="1")
			{
				Response.Write("<script>alert('操作成功！');location.href='Tra_Lesson.aspx';</script>");
			}
			else
			{
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
		}
	}
}
