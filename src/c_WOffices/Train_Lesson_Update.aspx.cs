/*
 * Edits an existing training lesson record for the subsite held in the session. A first GET checks
 * the login, binds the top-level area list, wires client handlers on both place dropdowns and
 * fills the form from the record picked by the Mid, Traid and Username request values. A request
 * that carries provinceid gets a plain-text list of that area and its cities instead, and the
 * response ends there; the area dropdown's client handler relies on this. Submitting rebuilds
 * every value from the form, stores it through TrainDB and, on success, sends the browser to a
 * checked return path.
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
namespace DranoVio.c_WOffices
{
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
		/// <summary>
		/// Copied from Session["Subid"] on every load and kept public, so the page markup can read
		/// it.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_Languages; 
		/// <summary>
		/// Carries the chosen city value to the server. The city dropdown's onchange handler and
		/// Info_Read both write it, and the submit handler reads the city from here rather than
		/// from the city dropdown.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusPlaceCity;
		private Publics ToolPublic= new Publics();
		private Offices comWeb= new Offices();  
		/// <summary>
		/// Province id for the city lookup, taken first from ViewState and then from the request's
		/// provinceid value (query string, form, cookies or server variables); an empty string
		/// means none was given.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if(ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
				{
					return ViewState["provinceid"].ToString();
				}
				else
				{      
					if(Request["provinceid"] != null && Request["provinceid"].ToString() != "")
					{
						return Request["provinceid"];
					}
					else
					{
						return "";
					}
				}
			}
			set
			{
				ViewState["provinceid"]  = value;
			}
		}
		private Database mydbconn = new Database();
		private Systems LeftInfo = new Systems();
		private TrainDB tranSql=new TrainDB(); 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so the lines below never run
			// without a Subid.
			if(Session["Subid"] == null) Response.Redirect("Login.aspx"); //跳转页面"Login.aspx";
			pub_Subid=Session["Subid"].ToString();
			// Runs on postbacks too, so each button click is checked against the session again.
			Check_Login();
			if(!this.Page.IsPostBack)
			{
				Load_Semen(); //调用地区菜单
				ddl_LocusPlaceArea.Attributes.Add("onchange","XmlPost_LocusPlaceCity(this);");
				// Mirrors the city choice into the hidden field, because the submit handler reads
				// the city only from there.
				ddl_LocusPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// A provinceid request never reaches Info_Read or the form, because Get_SemenCity
			// writes the city list and ends the response.
			if(p_provinceid!="")
			{
				Get_SemenCity(p_provinceid);

			}
			else
			{
				// With no province id the city list gets a placeholder item whose value is 1000;
				// this runs on postbacks as well as on the first load.
				ddl_LocusPlaceCity.Items.Add(new ListItem("请选择","1000"));
			}
			if(!this.Page.IsPostBack)
			{
				// Runs after the city code above, so when a stored place exists it clears the
				// placeholder and puts the stored area's cities in its place.
				Info_Read();
			}
		}
		#region 权限验证
		/// <summary>
		/// Both session values must exist and System_Subweb_Valid must accept the pair; otherwise
		/// the request is redirected to Login.aspx.
		/// </summary>
		private void Check_Login()
		{	
			if(Session["SuperName"] != null && Session["Subid"] != null)
			{
				string v_Username=Session["SuperName"].ToString();
				string Subid=Session["Subid"].ToString();
				if(!comWeb.System_Subweb_Valid(v_Username,Subid))
				{
					Response.Redirect("Login.aspx");//跳转页面"Login.aspx";
				}
				else
				{
				}			
			}
			else
			{
				Response.Redirect("Login.aspx");//跳转页面"Login.aspx";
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
		#region 读取上级地区
		/// <summary>
		/// Top-level places are the rows with Parentid 0, listed in Orderid order with Pid as the
		/// value and cnPlaceName as the text.
		/// </summary>
		private void Load_Semen()
		{
			string mysql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView myview=new DataView();
			myview=mydbconn.ReaderDataView(mysql);
			ddl_LocusPlaceArea.DataSource=myview;
			ddl_LocusPlaceArea.DataValueField="Pid";
			ddl_LocusPlaceArea.DataTextField="cnPlaceName";
			ddl_LocusPlaceArea.DataBind();
			myview.Dispose();
		}
		#endregion
		#region 读取城市
		/// <summary>
		/// Answers the client-side city request in place of the page. An id that is not an integer
		/// writes an empty body. A valid id is parsed to int before it goes into the SQL text.
		/// </summary>
		private void Get_SemenCity(string p0)
		{
			string strOut="";
			int provinceId;
			if(!int.TryParse(p0,out provinceId))
			{
				Response.Write(strOut);
				Response.End();
				return;
			}
			// Ordering by Parentid first puts the area itself (Parentid 0 when it is top-level)
			// ahead of its cities, which all have Parentid equal to the id.
			string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+provinceId+" or Parentid="+provinceId+" Order By Parentid Asc,Orderid Asc";
			DataSet myset=new DataSet();
			myset=mydbconn.ReaderDataSet(mysql);
			int i;
			if(myset.Tables[0].Rows.Count>0)
			{
				// For area 5 named A with cities 12 B and 13 C, the rows build ",5|A,12|- B,13|-
				// C", and Substring(1) drops the leading comma, giving "5|A,12|- B,13|- C". The
				// area has no dash prefix and the cities do. When no rows come back, an empty
				// string is written.
				strOut = strOut+","+myset.Tables[0].Rows[0][0].ToString()+"|"+myset.Tables[0].Rows[0][1].ToString();
			    
				for(i = 1;i<myset.Tables[0].Rows.Count;i++)
				{
					strOut = strOut+","+myset.Tables[0].Rows[i][0].ToString()+"|- "+myset.Tables[0].Rows[i][1].ToString();
				}

				strOut=strOut.Substring(1);
			}
			Response.Write(strOut);
			Response.End();

		}
		#endregion
		#region 读取信息
		private void Info_Read()
		{
			string Mid="0",Traid="0";
			string Username="";
			string[] Arraystr;
			// A Traid or Mid that is missing or not numeric stays "0". Username is taken as given
			// after ReplaceString.
			if(Request.Params["Traid"]!=null && ToolPublic.IsNumeric(Request.Params["Traid"].ToString()))
				Traid=ToolPublic.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && ToolPublic.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=ToolPublic.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"]!=null)
				Username=ToolPublic.ReplaceString(Request.Params["Username"].ToString());
            
			// The reader stays open while the form is filled and is closed on both the found and
			// the not-found paths.
			SqlDataReader dr=tranSql.Train_Lesson_Read(Mid,Traid,Username);
			if(dr.Read())
			{
				txt_LessonName.Text=dr["LessonName"].ToString(); 
				txt_PictureUrl.Text=dr["PictureUrl"].ToString(); 
				// Dates are parsed and shown in the current culture's short date format, so the
				// stored value must parse as a date.
				txt_BeginDate.Text=Convert.ToDateTime(dr["BeginDate"].ToString()).ToShortDateString(); 
				txt_EndDate.Text=Convert.ToDateTime(dr["EndDate"].ToString()).ToShortDateString(); 
				txt_Address.Text=dr["Address"].ToString();
				txt_Price.Text =dr["Price"].ToString();
				txt_Objects.Text=dr["Objects"].ToString();
				txt_Cause.Text=dr["Cause"].ToString(); 
				txt_Content.Text=dr["Content"].ToString(); 
				txt_Memo.Text=dr["Memo"].ToString(); 
				txt_Numbers.Text=dr["Numbers"].ToString();
				txt_Languages.Text =dr["Languages"].ToString();
				txt_Teacher.Text=dr["Teacher"].ToString(); 
				txt_Linkman.Text=dr["Linkman"].ToString(); 
				txt_Phone.Text=dr["Phone"].ToString();
				txt_Email.Text =dr["Email"].ToString();
				//课程所属
				string Property=dr["Property"].ToString(); 
				// DBNull.Value.ToString() is an empty string, so only an empty Property is
				// skipped; a non-empty value has to match one of ddl_Property's items.
				if(Property!=System.DBNull.Value.ToString()) ddl_Property.SelectedValue=Property;
				//地区
				string LocusPlace=dr["LocusPlace"].ToString(); 
				if(LocusPlace!=System.DBNull.Value.ToString()) 
				{
					// LocusPlace holds "area-city", the format the submit handler writes. "5-12"
					// gives area 5 and city 12, and "5-" gives area 5 with no city.
					Arraystr=LocusPlace.Split('-');

					ddl_LocusPlaceArea.SelectedValue=Arraystr[0];
					ddl_LocusPlaceCity.Items.Clear();
					int areaId;
					if(int.TryParse(Arraystr[0],out areaId))
					{
						// This query orders by Pid, unlike Get_SemenCity, so the area row is found
						// by comparing its Pid with the stored area rather than by its position.
						string mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+areaId+" or Parentid="+areaId+" Order By Pid Asc,Orderid Asc";
						SqlDataReader mydr; 
						mydr=mydbconn.ReaderRows(mysql);
						while(mydr.Read())
							if(Arraystr[0]==mydr["Pid"].ToString())
								ddl_LocusPlaceCity.Items.Add(new ListItem(mydr["cnPlaceName"].ToString(),mydr["Pid"].ToString()));
							else
								ddl_LocusPlaceCity.Items.Add(new ListItem("- "+mydr["cnPlaceName"].ToString(),mydr["Pid"].ToString()));
						mydr.Close();
					}
					
					// The hidden field is set as well, so a submit that leaves the city dropdown
					// untouched sends the same city back.
					if(Arraystr[1]!="")
					{
						int i;
						for(i=0;i<ddl_LocusPlaceCity.Items.Count;i++)
						{ 
							if(ddl_LocusPlaceCity.Items[i].Value.ToString()==Arraystr[1])
							{
								ddl_LocusPlaceCity.SelectedValue=Arraystr[1];
								hid_LocusPlaceCity.Value=Arraystr[1];
							}
						}
					}
				}

			}
			else
			{
				dr.Close();
				// The form stays empty and this message is written ahead of the page output.
				Response.Write("没有找到您指定的信息！");
				return;
			}
			dr.Close();
		
		}
		#endregion
		#region 编辑提交
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Mid="0",Traid="0";
			string Username="";
			// The return path defaults to this page itself.
			string prevurl=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Traid"]!=null && ToolPublic.IsNumeric(Request.Params["Traid"].ToString()))
				Traid=ToolPublic.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && ToolPublic.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=ToolPublic.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Username"]!=null)
				Username=ToolPublic.ReplaceString(Request.Params["Username"].ToString());
			if(Request.Params["PrevUrl"]!=null)
				prevurl=ToolPublic.ReplaceString(Request.Params["PrevUrl"].ToString());
			// A PrevUrl that fails IsLocalUrl is replaced with this page's own path.
			if(!IsLocalUrl(prevurl))
				prevurl=Request.CurrentExecutionFilePath.ToString();
			
			string LessonName=ToolPublic.ReplaceString(txt_LessonName.Text.ToString());
			string Property=ToolPublic.ReplaceString(ddl_Property.SelectedValue.ToString());
			string BeginDate=ToolPublic.ReplaceString(txt_BeginDate.Text.ToString());
			string EndDate=ToolPublic.ReplaceString(txt_EndDate.Text.ToString());
			string PictureUrl=ToolPublic.ReplaceString(txt_PictureUrl.Text.ToString());
			// Joins the area dropdown's value and the hidden city field into the "area-city" form
			// that Info_Read splits.
			string LocusPlace=ToolPublic.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString()+"-"+hid_LocusPlaceCity.Value.ToString());
			string Address=ToolPublic.ReplaceString(txt_Address.Text.ToString());
			string Price=ToolPublic.ReplaceString(txt_Price.Text.ToString());
			// The four long text fields go through ReplaceRichString; all other fields use
			// ReplaceString.
			string Objects=ToolPublic.ReplaceRichString(txt_Objects.Text.ToString());
			string Cause=ToolPublic.ReplaceRichString(txt_Cause.Text.ToString());
			string Content=ToolPublic.ReplaceRichString(txt_Content.Text.ToString());
			string Memo=ToolPublic.ReplaceRichString(txt_Memo.Text.ToString());
			string Numbers=ToolPublic.ReplaceString(txt_Numbers.Text.ToString());
			string Languages=ToolPublic.ReplaceString(txt_Languages.Text.ToString());
			string Teacher=ToolPublic.ReplaceString(txt_Teacher.Text.ToString());
			string Linkman=ToolPublic.ReplaceString(txt_Linkman.Text.ToString());
			string Phone=ToolPublic.ReplaceString(txt_Phone.Text.ToString());
			string Email=ToolPublic.ReplaceString(txt_Email.Text.ToString());

			string returnvalue=tranSql.Train_Lesson_Update(Mid,Traid,Username,LessonName,Property,BeginDate,EndDate,PictureUrl,LocusPlace,Address,Price,Objects,Cause,Content,Memo,Numbers,Languages,Teacher,Linkman,Phone,Email);
			// Train_Lesson_Update reports success as the string "1". Any other value keeps the
			// form on the page and shows the error label.
			if(returnvalue=="1")
				Response.Write("<script>alert('操作成功！');location.href='"+JsString(prevurl)+"';</script>");
			else
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}

		/// <summary>
		/// Accepts only paths that carry no scheme and no host.
		/// </summary>
		private static bool IsLocalUrl(string url)
		{
			if(url==null || url.Length==0) return false;
			foreach(char c in url)
			{
				if(char.IsControl(c)) return false;
			}
			if(char.IsWhiteSpace(url[0])) return false;
			string u=url.Replace('\\','/');
			// Because backslashes were turned into slashes, "\\host" is caught here as "//host".
			if(u.StartsWith("//")) return false;
			int colon=u.IndexOf(':');
			if(colon<0) return true;
			int delim=u.IndexOfAny(new char[]{'/','?','#'});
			return delim>=0 && delim<colon;
		}

		/// <summary>
		/// Escapes a value for use inside a single-quoted script string literal.
		/// </summary>
		private static string JsString(string s)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach(char c in s)
			{
				if(c=='\\'||c=='\''||c=='"'||c=='<'||c=='>'||c=='&'||c<0x20||c=='\u2028'||c=='\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		#endregion
	}
}
