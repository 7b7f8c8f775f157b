/*
 * Edits one plurality record picked by the Pluid, Perid and Username query values, and also
 * answers the area dropdown's script: a request carrying provinceid gets a plain list of that
 * area's places and ends there. On a first request Page_Load fills the job types and areas and
 * wires the client handlers. BindEdit then loads the record through Person_Plurality_Read and
 * selects the stored area and city. On submit the form values go to Person_Plurality_Update; on
 * success a script alerts and navigates to PrevUrl, after ReturnUrl checks it and ScriptString
 * escapes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Plurality_Person_Update 的摘要说明。
	/// </summary>
	public class Plurality_Person_Update : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobType;
		protected System.Web.UI.WebControls.RadioButtonList rbn_JobProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_ValidityDays;
		protected System.Web.UI.WebControls.TextBox txt_Treatment;
		protected System.Web.UI.WebControls.TextBox txt_MyDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MyDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;

		public string pub_Subid;

		Publics	cls_Pub = new Publics();
		Offices cls_System = new Offices();
		Database cls_Data = new Database();
		PluralityDB cls_Plurality = new PluralityDB();

		/// <summary>
		/// Reads view state first, then the request's provinceid, and otherwise returns empty text.
		/// Page_Load uses it to decide whether this request is a place-list lookup.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="") return ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="") return Request["provinceid"];
				else return "";
			}
			set
			{
				ViewState["provinceid"]=value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			// 用户权限检查，请不要删除
			if(Session["Subid"] == null) Response.Redirect("Login.aspx");

			pub_Subid = Session["Subid"].ToString();
		
			Check_Valid();
			if(!Page.IsPostBack)
			{
				BindDropDownList();
				BindWorkPlaceArea();
				// Changing the area calls the page script that fetches the city list. Picking a
				// city copies its value into hid_WorkPlaceCity, which is what the submit handler
				// reads.
				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// With a provinceid, BindWorkCity writes the list and ends the response, so neither
			// BindEdit nor any button handler runs in that request. Otherwise the city list starts
			// with one placeholder item.
			if(p_provinceid != "") BindWorkCity(p_provinceid);
			else ddl_WorkPlaceCity.Items.Add(new ListItem("-","1000"));

			// This runs after the placeholder is added; BindEdit clears the city list again when
			// the record has a work place.
			if(!Page.IsPostBack) BindEdit();
		}


		private void Check_Valid()
		{
			if ((Session["SuperName"] != null && Session["Subid"] != null))
			{
				string v_Username = Session["SuperName"].ToString();
				string v_Subid = Session["Subid"].ToString();
				
				// 判断是否具有操作权限。防止非法用户的操作
				if(!cls_System.System_Subweb_Valid(v_Username,v_Subid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else Response.Redirect("Login.aspx");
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


		private void BindDropDownList()
		{
			string strSql;
			
			strSql = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";

			SqlDataReader dr = cls_Data.ReaderRows(strSql);

			while(dr.Read())
			{
				// Option text is cnName and the value is Mid, which matches the JobType value
				// BindEdit selects later.
				ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(),dr["Mid"].ToString()));
			}

			dr.Close();
		}

		
		/// <summary>
		/// //绑定工作地区
		/// </summary>
		private void BindWorkPlaceArea()
		{
			string strSql;

			// Parentid 0 selects the top-level areas.
			strSql  = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

			DataView myData = new DataView();
			myData = cls_Data.ReaderDataView(strSql);

			ddl_WorkPlaceArea.DataSource = myData;
			ddl_WorkPlaceArea.DataValueField = "Pid";
			ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
			ddl_WorkPlaceArea.DataBind();

			myData.Dispose();
		}


		/// <summary>
		/// 根据省份、地区段获取对应地区列表
		/// </summary>
		/// <param name="p_key"></param>
		private void BindWorkCity(string p_key)
		{
			string strSql,tmpStr="";
			int v_Key;
			// A key that is not an integer skips the query, and the response is written empty.
			if(int.TryParse(p_key, out v_Key))
			{
				// Ordering by Parentid puts a top-level area (Parentid 0) ahead of its children.
				strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+v_Key.ToString()+" or Parentid="+v_Key.ToString()+" Order By Parentid Asc,Orderid Asc";
				DataSet ds = new DataSet();
				ds = cls_Data.ReaderDataSet(strSql);
				if(ds.Tables[0].Rows.Count!=0)
				{
					// Builds comma-joined Pid|Name pairs, with child names prefixed by a dash. Key
					// 5 with child 12 gives 5|Area,12|- City once Substring(1) cuts the leading
					// comma.
					tmpStr = tmpStr + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();

					for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					{
						tmpStr = tmpStr + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
					}

					tmpStr = tmpStr.Substring(1);
				}
			}

			Response.Write(tmpStr);
			Response.End();
		}


		/// <summary>
		/// //绑定数据
		/// </summary>
		private void BindEdit()
		{
			string strSql;

			string v_Pluid,v_Perid,v_Username;
			
			v_Pluid = "0";
			v_Perid = "0";
			v_Username = "";

			// Absent or non-numeric ids stay "0". btn_Submit_Click rebuilds the same values from
			// the same parameters, so both must read them alike.
			if(Request.Params["Pluid"] != null && cls_Pub.IsNumeric(Request.Params["Pluid"].ToString())) v_Pluid = cls_Pub.ReplaceString(Request.Params["Pluid"].ToString());
			if(Request.Params["Perid"] != null && cls_Pub.IsNumeric(Request.Params["Perid"].ToString())) v_Perid = cls_Pub.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"] != null) v_Username = cls_Pub.ReplaceString(Request.Params["Username"].ToString());
			
			SqlDataReader dr = cls_Plurality.Person_Plurality_Read(v_Perid,v_Username,Convert.ToInt32(v_Pluid));

			if(dr.Read())
			{
				//兼职类型
				string tmpJobType = dr["JobType"].ToString();
				// A null column converts to the same text as DBNull.Value, so for a null the
				// control keeps its default selection.
				if(tmpJobType != System.DBNull.Value.ToString()) ddl_JobType.SelectedValue = tmpJobType;
				//工作性质
				string tmpJobProperty = dr["JobProperty"].ToString();
				if(tmpJobProperty != System.DBNull.Value.ToString()) rbn_JobProperty.SelectedValue = tmpJobProperty;
				//有效期
				string tmpValidityDays = dr["ValidityDays"].ToString();
				if(tmpValidityDays != System.DBNull.Value.ToString()) ddl_ValidityDays.SelectedValue = tmpValidityDays;
				//工作地区（省份或地区段：地区）
				string tmpWorkPlace = dr["WorkPlace"].ToString();
				if(tmpWorkPlace != System.DBNull.Value.ToString())
				{
					// WorkPlace is stored as area-city, the shape btn_Submit_Click writes. re[0]
					// is the area Pid and re[1] the city Pid.
					string[] re = tmpWorkPlace.Split(new Char[]{'-'});

					ddl_WorkPlaceArea.SelectedValue = re[0];

					ddl_WorkPlaceCity.Items.Clear();
					int v_Area;
					if(int.TryParse(re[0], out v_Area))
					{
						// These are the same rows BindWorkCity returns, built on the server so the
						// stored city can be selected before any script runs. The area itself is
						// listed without the dash prefix.
						strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+v_Area.ToString()+" or Parentid="+v_Area.ToString()+" Order By Pid Asc,Orderid Asc";
						SqlDataReader dr2 = cls_Data.ReaderRows(strSql);
						while(dr2.Read())
						{
							if(re[0]==dr2["Pid"].ToString())
								ddl_WorkPlaceCity.Items.Add(new ListItem(dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString()));
							else
								ddl_WorkPlaceCity.Items.Add(new ListItem("- "+dr2["cnPlaceName"].ToString(),dr2["Pid"].ToString()));
						}

						dr2.Close();
					}

					if(re[1] != "")
					{
						// Setting hid_WorkPlaceCity as well keeps the stored city on submit when
						// the user never touches the city list.
						for(int i=0;i<ddl_WorkPlaceCity.Items.Count;i++)
						{
							if(ddl_WorkPlaceCity.Items[i].Value.ToString() == re[1])
							{
								ddl_WorkPlaceCity.SelectedValue = re[1];
								hid_WorkPlaceCity.Value = re[1];
							}
						}
					}
				}
				txt_JobName.Text = dr["JobName"].ToString();
				txt_Treatment.Text = dr["Treatment"].ToString();
				txt_MyDesc.Text = dr["MyDesc"].ToString();
				txt_Linkman.Text = dr["Linkman"].ToString();
				txt_Phone.Text = dr["Phone"].ToString();
				txt_Email.Text = dr["Email"].ToString();
				dr.Close();
			}
			else
			{
				// When no record matches, the user is sent to the error page with code 9002.
				Response.Redirect("Error.aspx?Param="+9002);
				Response.End();
			}
		}


		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string	v_Msg;
			
			string v_Pluid = "0";
			string v_Perid = "0";
			string v_Username = "";
			string v_PreUrl = Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Pluid"] != null && cls_Pub.IsNumeric(Request.Params["Pluid"].ToString())) v_Pluid = cls_Pub.ReplaceString(Request.Params["Pluid"].ToString());
			if(Request.Params["Perid"] != null && cls_Pub.IsNumeric(Request.Params["Perid"].ToString())) v_Perid = cls_Pub.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Username"] != null) v_Username = cls_Pub.ReplaceString(Request.Params["Username"].ToString());
			// PrevUrl is used only if ReturnUrl accepts it; otherwise the page returns to itself.
			if(Request.Params["PrevUrl"] != null) v_PreUrl = ReturnUrl(cls_Pub.ReplaceString(Request.Params["PrevUrl"].ToString()), v_PreUrl);

			string v_JobName = cls_Pub.ReplaceString(txt_JobName.Text.ToString());
			// The city is read from the hidden field rather than ddl_WorkPlaceCity, because the
			// browser script may have rebuilt the city options.
			string v_WorkPlace = cls_Pub.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
			string v_MyDesc = cls_Pub.ReplaceRichString(txt_MyDesc.Text.ToString());
			string v_Treatment = cls_Pub.ReplaceString(txt_Treatment.Text.ToString());
			
			string v_JobType = cls_Pub.ReplaceString(ddl_JobType.SelectedValue.ToString());
			string v_ValidityDays = cls_Pub.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
			string v_JobProperty = cls_Pub.ReplaceString(rbn_JobProperty.SelectedValue.ToString());

			string v_Linkman=cls_Pub.ReplaceString(txt_Linkman.Text.ToString());
			string v_Phone=cls_Pub.ReplaceString(txt_Phone.Text.ToString());
			string v_Email=cls_Pub.ReplaceString(txt_Email.Text.ToString());

			// An empty treatment is saved as the fixed default text below.
			if(v_Treatment=="")
			{
				v_Treatment="面议";
			}
				
			v_Msg = cls_Plurality.Person_Plurality_Update(v_Perid,v_Username,v_Pluid,v_JobName,v_WorkPlace,v_MyDesc,v_Treatment,v_JobType,v_ValidityDays,v_JobProperty,v_Linkman,v_Phone,v_Email);

			// Person_Plurality_Update returns "0" for failure; any other value counts as success.
			if(v_Msg == "0") lbl_Error.Text = "<br>保存失败！请检测您提交的数据是否符合标准";
			else
			{
				// The target URL is escaped before it goes inside the single-quoted script string.
				Response.Write("<script>alert('操作成功！');location.href='"+ ScriptString(v_PreUrl) +"';</script>");
			}
		}


		private string ReturnUrl(string p_Url, string p_Default)
		{
			Uri v_Uri;
			if(p_Url == null || p_Url.Length == 0) return p_Default;
			foreach(char c in p_Url)
			{
				if(c < ' ' || c == '\u007f') return p_Default;
			}
			if(!Uri.TryCreate(p_Url.Trim(), UriKind.RelativeOrAbsolute, out v_Uri)) return p_Default;
			if(v_Uri.IsAbsoluteUri && v_Uri.Scheme != Uri.UriSchemeHttp && v_Uri.Scheme != Uri.UriSchemeHttps) return p_Default;
			return p_Url;
		}


		private string ScriptString(string p_Value)
		{
			StringBuilder sb = new StringBuilder();
			foreach(char c in p_Value)
			{
				if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.AppendFormat("\\u{0:x4}", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
