/*
 * Edits one training lesson record, chosen by the Mid, Traid and Username request parameters,
 * behind the same administrator check as the lesson list. On the first load it fills the area
 * list, then UpdateData loads the record into the form and rebuilds the city list for the stored
 * area. A request carrying provinceid is handled differently: GetProvince writes a plain-text list
 * of that place and its children, and the response ends there. Saving cleans every field, joins
 * area and city into one area-city value, and calls Train_Lesson_Update. On success it sends the
 * browser back to this page or to a PrevUrl that IsLocalUrl accepts.
 */
using System; 
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Lesson_Update 的摘要说明。
	/// </summary>
	public class Train_Lesson_Update : System.Web.UI.Page
	{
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
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusPlaceCity;

		Publics DataBoom=new Publics();
		Offices OfficesDataBoom=new Offices();
		Database DataBase=new Database();
		Systems SystemsDataBoom=new Systems();
		TrainDB DataTrain=new TrainDB();

		/// <summary>
		/// Looks in view state first, then in the request's provinceid value, and returns an empty
		/// string when neither holds a non-blank value.
		/// </summary>
		private string ProvinceId
		{
			get
			{
				if(this.ViewState["provinceid"]!=null
					&& this.ViewState["provinceid"].ToString()!="")
				{
					return (this.ViewState["provinceid"].ToString());
				}
				else if(Request["provinceid"]!=null
					&& Request["provinceid"].ToString()!="")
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
				this.ViewState["provinceid"]=value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			SuperValid();
			if(!this.Page.IsPostBack)
			{
				DataBindProvince();
				// Changing the area calls the client function XmlPost_LocusPlaceCity. Changing the
				// city copies its value into hid_LocusPlaceCity, which the save reads instead of
				// the city list.
				ddl_LocusPlaceArea.Attributes.Add("onchange","XmlPost_LocusPlaceCity(this);");
				ddl_LocusPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			//加载省市县
			if(ProvinceId!="")
			{
				GetProvince(ProvinceId);
			}
			else
			{
				// Without a province id, the city list gets a 请选择 entry whose value is 1000.
				ddl_LocusPlaceCity.Items.Add(new ListItem("请选择","1000"));
			}
			if(!this.Page.IsPostBack)
			{
				// UpdateData runs after the placeholder above is added; when the record has a
				// place, it clears the city list and rebuilds it.
				UpdateData();
			}
		}

		#region 验证超级管理员
		/// <summary>
		/// This is the same check as the list page: all three session values must be present, the
		/// credentials must pass Security_Manage_Valid, and the permission string must contain
		/// 0508. Otherwise the request is redirected.
		/// </summary>
		private void SuperValid()
		{
			if(Session["SuperName"]!=null 
				&& Session["SuperCode"]!=null 
				&& Session["SuperSet"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string Permissions=Session["SuperSet"].ToString();
				//验证管理员的用户名和密码是否正确
				if(OfficesDataBoom.Security_Manage_Valid(SuperName,SuperCode))
				{
					//判断该管理员是否有执行该页面的权限
					if(Permissions.IndexOf("0508")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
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
		#endregion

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

		#region 省市县_列表
		/// <summary>
		/// Fills the area list with top-level places (Parentid 0) in Orderid order, with Pid as the
		/// value and cnPlaceName as the text.
		/// </summary>
		private void DataBindProvince()
		{
			string sqlstr="";
			
			sqlstr="Select Pid,cnPlaceName From [bst_System_Place]"
				+" Where Parentid=0"
				+" Order By Orderid Asc";
			DataView dv=new DataView();
			dv=DataBase.ReaderDataView(sqlstr);
			ddl_LocusPlaceArea.DataSource=dv;
			ddl_LocusPlaceArea.DataValueField="Pid";
			ddl_LocusPlaceArea.DataTextField="cnPlaceName";
			ddl_LocusPlaceArea.DataBind();
			dv.Dispose();
		}
		/// <summary>
		/// Answers with Pid|name pairs joined by commas for the given place and its direct
		/// children, then ends the response so no page markup follows.
		/// </summary>
		private void GetProvince(string Pid)
		{
			string RetStr="";
			int i;
			int PidValue;
			// Only an id that parses as an int reaches the query; anything else gets an empty
			// response.
			if(!int.TryParse(Pid,out PidValue))
			{
				Response.Write(RetStr);
				Response.End();
				return;
			}
			string strsql="Select Pid,cnPlaceName From [bst_System_Place]"
				+" Where Pid="+Pid
				+" or Parentid="+Pid
				+" Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=DataBase.ReaderDataSet(strsql);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// With rows (10,A), (11,B) and (12,C), the loop builds ",10|A,11|- B,12|- C".
				RetStr=RetStr+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					RetStr=RetStr+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				// Substring(1) drops the leading comma, giving 10|A,11|- B,12|- C; with no rows
				// the response is empty.
				RetStr=RetStr.Substring(1);
			}
			Response.Write(RetStr);
			Response.End();
		}
		#endregion

		#region 编辑配置
		///读取培训项目资料
		private void UpdateData()
		{
			// Mid and Traid default to 0 and Username to blank when a parameter is missing, or,
			// for the two ids, not numeric.
			string p0="0";string p1="0";string p2="";
			if(Request.Params["Traid"]!=null 
				&& DataBoom.IsNumeric(Request.Params["Traid"].ToString()))
			{p1=DataBoom.ReplaceString(Request.Params["Traid"].ToString());}
			if(Request.Params["Mid"]!=null 
				&& DataBoom.IsNumeric(Request.Params["Mid"].ToString()))
			{p0=DataBoom.ReplaceString(Request.Params["Mid"].ToString());}
			if(Request.Params["Username"]!=null ){p2=DataBoom.ReplaceString(Request.Params["Username"].ToString());}
			SqlDataReader Reader=DataTrain.Train_Lesson_Read(p0,p1,p2);
			// Only the first row returned by Train_Lesson_Read is used.
			if (Reader.Read()==true)
			{
				//数据绑定
				this.txt_LessonName.Text=Reader["LessonName"].ToString();
				this.txt_PictureUrl.Text=Reader["PictureUrl"].ToString();
				// Dates go through DateTime so the boxes show the short date pattern of the
				// server's current culture.
				txt_BeginDate.Text=Convert.ToDateTime(Reader["BeginDate"].ToString()).ToShortDateString();
				txt_EndDate.Text=Convert.ToDateTime(Reader["EndDate"].ToString()).ToShortDateString();
				txt_Address.Text=Reader["Address"].ToString();
				txt_Price.Text=Reader["Price"].ToString();
				txt_Objects.Text=Reader["Objects"].ToString();
				txt_Cause.Text=Reader["Cause"].ToString();
				txt_Content.Text=Reader["Content"].ToString();
				txt_Memo.Text=Reader["Memo"].ToString();
				txt_Numbers.Text=Reader["Numbers"].ToString();
				txt_Languages.Text=Reader["Languages"].ToString();
				txt_Teacher.Text=Reader["Teacher"].ToString();
				txt_Linkman.Text=Reader["Linkman"].ToString();
				txt_Phone.Text=Reader["Phone"].ToString();
				txt_Email.Text=Reader["Email"].ToString();
				string Property=Reader["Property"].ToString();
				// A null column converts to the same string as DBNull.Value.ToString(), so the
				// selection is skipped for nulls.
				if(Property != DBNull.Value.ToString()){ddl_Property.SelectedValue=Property;}
				string LocusPlace=Reader["LocusPlace"].ToString();
				if(LocusPlace != DBNull.Value.ToString())
				{
					// LocusPlace is stored as area-city, the same format btn_Submit builds into
					// p8, and part 0 selects the area.
					string[] LocusPlaceArray=LocusPlace.Split('-'); 
					ddl_LocusPlaceArea.SelectedValue=LocusPlaceArray[0];

					// The list is rebuilt for the stored area: the row whose Pid equals the area
					// is added as it is, and every other row gets a "- " prefix.
					ddl_LocusPlaceCity.Items.Clear();
					//取子类
					string sqlstr="Select Pid,cnPlaceName From [bst_System_Place]"
						+" Where Pid="+LocusPlaceArray[0]
						+" or Parentid="+LocusPlaceArray[0]
						+" Order By Pid Asc,Orderid Asc";
					SqlDataReader XmlReader=DataBase.ReaderRows(sqlstr);
					while(XmlReader.Read())
					{
						if(LocusPlaceArray[0]==XmlReader["Pid"].ToString())
						{
							ddl_LocusPlaceCity.Items.Add(new ListItem(XmlReader["cnPlaceName"].ToString(),
								XmlReader["Pid"].ToString()));
						}
						else
						{
							ddl_LocusPlaceCity.Items.Add(new ListItem("- "+XmlReader["cnPlaceName"].ToString(),
								XmlReader["Pid"].ToString()));
						}
					}
					XmlReader.Close();
					// The stored city is selected only when it is non-blank and present in the
					// rebuilt list. hid_LocusPlaceCity gets the same value, so saving without
					// touching the city keeps it.
					if(LocusPlaceArray[1]!="")
					{
						for(int i=0;i<ddl_LocusPlaceCity.Items.Count;i++)
						{
							if(ddl_LocusPlaceCity.Items[i].Value.ToString()==LocusPlaceArray[1])
							{
								ddl_LocusPlaceCity.SelectedValue=LocusPlaceArray[1];
								hid_LocusPlaceCity.Value=LocusPlaceArray[1];
							}
						}
					}
				}
			}
			else
			{
				// With no matching record, a message is written before the page output and the
				// form stays blank.
				Response.Write("没有找到您指定的信息！");
				Reader.Close();
				return;
			}
			Reader.Close();
		}
		#endregion

		#region 保存配置
		//保存配置
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string p0="0";string p1="0";string p2="";
			// The return target defaults to this page's own path; PrevUrl replaces it only when
			// IsLocalUrl accepts it.
			string ReqPid=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Traid"]!=null && DataBoom.IsNumeric(Request.Params["Traid"].ToString()))
			{p1=DataBoom.ReplaceString(Request.Params["Traid"].ToString());}
			if(Request.Params["Mid"]!=null && DataBoom.IsNumeric(Request.Params["Mid"].ToString()))
			{p0=DataBoom.ReplaceString(Request.Params["Mid"].ToString());}
			if(Request.Params["Username"]!=null ){p2=DataBoom.ReplaceString(Request.Params["Username"].ToString());}
			if(Request.Params["PrevUrl"]!=null )
			{
				string PrevUrl=DataBoom.ReplaceString(Request.Params["PrevUrl"].ToString());
				if(IsLocalUrl(PrevUrl))
				{
					ReqPid=PrevUrl;
				}
			}

			string p3=DataBoom.ReplaceString(txt_LessonName.Text.ToString());
			string p4=DataBoom.ReplaceString(ddl_Property.SelectedValue.ToString());			
			string p5=DataBoom.ReplaceString(txt_BeginDate.Text.ToString());
			string p6=DataBoom.ReplaceString(txt_EndDate.Text.ToString());
			string p7=DataBoom.ReplaceString(txt_PictureUrl.Text.ToString());
			// The place is saved as area-city, taking the city from the hidden field filled by the
			// client script or by UpdateData. This matches the split in UpdateData.
			string p8=DataBoom.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString()
				+"-"+hid_LocusPlaceCity.Value.ToString());
			string p9=DataBoom.ReplaceString(txt_Address.Text.ToString());
			string p10=DataBoom.ReplaceString(txt_Price.Text.ToString());
			// The four long text fields go through ReplaceRichString rather than ReplaceString.
			string p11=DataBoom.ReplaceRichString(txt_Objects.Text.ToString());
			string p12=DataBoom.ReplaceRichString(txt_Cause.Text.ToString());
			string p13=DataBoom.ReplaceRichString(txt_Content.Text.ToString());
			string p14=DataBoom.ReplaceRichString(txt_Memo.Text.ToString());
			string p15=DataBoom.ReplaceString(txt_Numbers.Text.ToString());
			string p16=DataBoom.ReplaceString(txt_Languages.Text.ToString());
			string p17=DataBoom.ReplaceString(txt_Teacher.Text.ToString());
			string p18=DataBoom.ReplaceString(txt_Linkman.Text.ToString());
			string p19=DataBoom.ReplaceString(txt_Phone.Text.ToString());
			string p20=DataBoom.ReplaceString(txt_Email.Text.ToString());

			//保存
			string RetStr=DataTrain.Train_Lesson_Update(p0,p1,p2,
				p3,p4,p5,
				p6,p7,p8,
				p9,p10,p11,
				p12,p13,p14,
				p15,p16,p17,
				p18,p19,p20);
			// Train_Lesson_Update reports success with the string 1. Anything else shows the error
			// label and leaves the posted form on screen.
			if(RetStr=="1")
			{
				//退回
				Response.Write("<script>alert('操作成功！');location.href='"+ScriptString(ReqPid)+"';</script>");
			}
			else
			{
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			}
		}

		/// <summary>
		/// Accepts relative URLs, and absolute http or https URLs naming this request's host;
		/// everything else is refused.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if(url==null){return false;}
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in url)
			{
				// Characters at or below space are dropped and backslashes become slashes before
				// the checks, so \\host/x is judged as //host/x.
				if(c>' '){sb.Append(c=='\\'?'/':c);}
			}
			string u=sb.ToString();
			// A leading // names a host relative to the scheme, so it is refused.
			if(u.StartsWith("//")){return false;}
			int end=u.IndexOfAny(new char[]{'/','?','#'});
			string head=end<0?u:u.Substring(0,end);
			// No colon before the first /, ? or # means there is no scheme, so the URL is treated
			// as relative and accepted; Train_Lesson.aspx?PageNo=2 passes here.
			if(head.IndexOf(':')<0){return true;}
			Uri uri;
			// Otherwise the unmodified url must parse as absolute, use http or https, and name the
			// request's host, compared case-insensitively. A javascript: URL fails the scheme
			// test.
			if(Uri.TryCreate(url,UriKind.Absolute,out uri))
			{
				return (uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps)
					&& string.Compare(uri.Host,Request.Url.Host,true)==0;
			}
			return false;
		}

		private static string ScriptString(string value)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in value)
			{
				if(c=='\\'||c=='\''||c=='"'||c=='<'||c=='>'||c=='&'||c<' '||c=='\u2028'||c=='\u2029')
				{
					sb.Append("\\u"+((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		#endregion
	}
}
