/*
 * Lets a logged-in trainer edit one of their lessons, the lesson being chosen by the numeric Mid
 * request value. On first load the page checks the session, loads the site title settings, binds
 * the top-level places and fills the form from the stored lesson. Any request carrying a non-empty
 * provinceid is answered by XmlHttp_LocusPlaceCity with a plain-text city list, and the response
 * then ends, so that request never renders the page. On submit the form fields are cleaned through
 * Publics and passed to TrainDB.Train_Lesson_Update. The chosen city comes back through the
 * hid_LocusPlaceCity hidden field, which the city dropdown's client script keeps in step.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Tra_Lesson_Update : System.Web.UI.Page
	{
		Publics pub = new Publics();
		Database DB = new Database();
		TrainDB TDB = new TrainDB();
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		/// <summary>
		/// A value kept in ViewState takes priority over the request value, and the result is ""
		/// when neither is present. A non-empty result makes Page_Load answer the request as the
		/// city-list callback.
		/// </summary>
		protected string provinceid
		{
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
					return ViewState["provinceid"].ToString();   
				else if(Request["provinceid"] != null && Request["provinceid"].ToString()!="")
					return Request["provinceid"];
				else
					return "";
			}
			set
			{
				ViewState["provinceid"] = value ;
			}
		}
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request, so pub_Subid is set only when the Subid session
			// value exists.
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid = Session["Subid"].ToString();
			//验证请求
			if (!Page.IsPostBack)
			{
				Check_Request();
				Sys_Parameter_Title();
				LocusPlace_Area();
				// The area list posts the chosen province through the client function
				// XmlPost_LocusPlaceCity, which is served by this same page through provinceid.
				ddl_LocusPlaceArea.Attributes.Add("onchange", "XmlPost_LocusPlaceCity(this);");
				// The chosen city is copied into the hidden field because btn_Submit_Click reads
				// the city from hid_LocusPlaceCity, not from this dropdown.
				ddl_LocusPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// This runs on every request, postbacks included. With a provinceid,
			// XmlHttp_LocusPlaceCity ends the response, so nothing after this point runs.
			if(provinceid!="")
				XmlHttp_LocusPlaceCity(provinceid);
			else
				ddl_LocusPlaceCity.Items.Add(new ListItem("请选择","1000"));
	
			// Page_Update runs after the placeholder city item is added, because for a stored
			// place it clears that list and rebuilds it.
			if (!Page.IsPostBack)
				Page_Update();
		}
		// 客户端资源请求验证
		void Check_Request()
		{
			// Mid stays "0" unless pub.IsNumeric accepts the request value. Here it only goes into
			// the login return URL, so the user comes back to the same lesson.
			string Mid = "0";
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())==true)
				Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString()+"");
		}
		// Title
		void Sys_Parameter_Title()
		{
			Systems sy = new Systems();
			// When WebState reads "False", the closing message is written and the response ends.
			// Otherwise the web name and domain are kept for the page markup.
			SqlDataReader dr = sy.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		// 加载学习地区
		void LocusPlace_Area()
		{
			// Top-level places are the rows with Parentid 0, listed in Orderid order. Pid becomes
			// the item value and cnPlaceName the shown text.
			string Sqlstr="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView dv = new DataView();
			dv = DB.ReaderDataView(Sqlstr);
			ddl_LocusPlaceArea.DataSource = dv;
			ddl_LocusPlaceArea.DataValueField = "Pid";
			ddl_LocusPlaceArea.DataTextField = "cnPlaceName";
			ddl_LocusPlaceArea.DataBind();
			dv.Dispose();
		}
		#region 省份与城市的二级联动

		// 下拉列表框绑定XmlHttp的JS函数XmlPost_LocusPlaceCity(this);

		void XmlHttp_LocusPlaceCity(string parentid)//根据传来的省份id，加载城市
		{
			// A parentid that is not a number gets an empty body.
			string AllString="";
			long parentNumber;
			if(!long.TryParse(parentid, out parentNumber))
			{
				Response.Write(AllString);
				Response.End();
				return;
			}
			// The list holds the place itself plus its children, sorted by Parentid first. For a
			// top-level place (Parentid 0), its own row therefore sorts ahead of its children.
			string Sqlstr="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+parentNumber+" or Parentid="+parentNumber+" Order By Parentid Asc,Orderid Asc";
			DataSet ds=new DataSet();
			ds=DB.ReaderDataSet(Sqlstr);
			if(ds.Tables[0].Rows.Count!=0)
			{
				// Builds "id|name" pairs joined by commas, with "- " in front of each child name.
				// For example, province 5 with children 51 A and 52 B gives "5|Prov,51|- A,52|- B"
				// once the leading comma is removed below. No rows gives an empty body.
				AllString=AllString+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					AllString=AllString+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				AllString=AllString.Substring(1);
			}
			Response.Write(AllString);
			Response.End();
		}
		
		#endregion

		#region Add Book

		// 读取课程信息	
		void Page_Update()
		{
			string Mid = "0";
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())==true)
				Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString()+"");
			string Sqlstr;//Sql条件
			string Traid = Session["Traid"].ToString();
			string traUsername = Session["traUsername"].ToString();
			SqlDataReader Dr;
			// The lesson is looked up by Mid together with the session's Traid and username.
			// Without a matching row the user is sent to the error page.
			Dr=TDB.Train_Lesson_Read(Mid,Traid,traUsername);
			if(Dr.Read())
			{
				txt_LessonName.Text = Dr["LessonName"].ToString();
				txt_PictureUrl.Text = Dr["PictureUrl"].ToString();
				// Dates are parsed and shown as short dates in the server's culture.
				txt_BeginDate.Text = Convert.ToDateTime(Dr["BeginDate"].ToString()).ToShortDateString();
				txt_EndDate.Text = Convert.ToDateTime(Dr["EndDate"].ToString()).ToShortDateString();
				txt_Address.Text = Dr["Address"].ToString();
				txt_Price.Text = Dr["Price"].ToString();
				txt_Objects.Text = Dr["Objects"].ToString();
				txt_Cause.Text = Dr["Cause"].ToString();
				txt_Content.Text = Dr["Content"].ToString();
				txt_Memo.Text = Dr["Memo"].ToString();
				txt_Numbers.Text = Dr["Numbers"].ToString();
				txt_Languages.Text = Dr["Languages"].ToString();
				txt_Teacher.Text = Dr["Teacher"].ToString();
				txt_Linkman.Text = Dr["Linkman"].ToString();
				txt_Phone.Text = Dr["Phone"].ToString();
				txt_Email.Text = Dr["Email"].ToString();
				string Property = Dr["Property"].ToString();
				// A null column's ToString equals DBNull's, so the selection is skipped when
				// Property is null.
				if(Property!=System.DBNull.Value.ToString())
					ddl_Property.SelectedValue = Property;
				string LocusPlace = Dr["LocusPlace"].ToString();
				if(LocusPlace!=System.DBNull.Value.ToString())
				{
					string[] LocusPlace_Arrary;
					// LocusPlace is stored as "area-city". For example, "5-51" selects area 5,
					// rebuilds the city list from place 5 and its children, then selects 51.
					LocusPlace_Arrary = LocusPlace.Split('-');
					ddl_LocusPlaceArea.SelectedValue = LocusPlace_Arrary[0];
					this.ddl_LocusPlaceCity.Items.Clear();
					long areaNumber;
					if(long.TryParse(LocusPlace_Arrary[0], out areaNumber))
					{
						Sqlstr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + areaNumber + " or Parentid=" + areaNumber + " Order By Pid Asc,Orderid Asc";
						SqlDataReader dr;
						dr=DB.ReaderRows(Sqlstr);
						while(dr.Read())
						{
							// The area's own row is listed without the "- " prefix, matching the
							// format the XmlHttp callback sends.
							if(LocusPlace_Arrary[0].ToString()==dr["Pid"].ToString())
								this.ddl_LocusPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
							else
								this.ddl_LocusPlaceCity.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
						}
						dr.Close();
					}
					// SelectedValue is set only when the value is among the rebuilt items, because
					// setting a value that is not in the list throws.
					if(LocusPlace_Arrary[1]!="")
					{
						for(int i=0; i<this.ddl_LocusPlaceCity.Items.Count; i++)
						{
							if(ddl_LocusPlaceCity.Items[i].Value.ToString()==LocusPlace_Arrary[1])
							{
								this.ddl_LocusPlaceCity.SelectedValue = LocusPlace_Arrary[1];
								// This mirrors the stored city into the hidden field, so that
								// submitting without touching the dropdown keeps the city.
								this.hid_LocusPlaceCity.Value = LocusPlace_Arrary[1];
							}
						}
					}
				}
				
			}
			else
			{
				// The redirect ends the request, so the code after it runs only when a lesson row
				// was found.
				Response.Redirect("../c_Public/Error.aspx?Param=6002&PrevUrl=../c_Train/Tra_Lesson.aspx");
				return;
			}
			Dr.Close();
		}
		
		// 提交信息

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Mid is derived the same way as in Page_Load and names the lesson to update.
			string Mid = "0";
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())==true)
				Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString()+"");
			string Sqlstr;//Sql条件
			string Traid = Session["Traid"].ToString();
			string traUsername = Session["traUsername"].ToString();
			string LessonName = pub.ReplaceString(txt_LessonName.Text.ToString());
			string Property = pub.ReplaceString(ddl_Property.SelectedValue.ToString());
			string BeginDate = pub.ReplaceString(txt_BeginDate.Text.ToString());
			string EndDate = pub.ReplaceString(txt_EndDate.Text.ToString());
			string PictureUrl = pub.ReplaceString(txt_PictureUrl.Text.ToString());
			// When pub.UpFileTaken reports true for this picture name against the trainer's Traid
			// in bst_Train_Lesson, the save stops and an invalid-picture message is shown.
			if(pub.UpFileTaken("bst_Train_Lesson","PictureUrl","Traid",PictureUrl,Traid))
			{
				lbl_Error.Text="<br><br>图片文件名无效！";
				return;
			}
			// Rebuilds the "area-city" form that Page_Update splits. The city part comes from the
			// hidden field.
			string LocusPlace = pub.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString()+"-"+hid_LocusPlaceCity.Value.ToString());
			string Address = pub.ReplaceString(txt_Address.Text.ToString());
			string Price = pub.ReplaceString(txt_Price.Text.ToString());
			// The four long text fields go through ReplaceRichString, while the other fields use
			// ReplaceString.
			string Objects = pub.ReplaceRichString(txt_Objects.Text.ToString());
			string Cause = pub.ReplaceRichString(txt_Cause.Text.ToString());
			string Content = pub.ReplaceRichString(txt_Content.Text.ToString());
			string Memo = pub.ReplaceRichString(txt_Memo.Text.ToString());
			string Numbers = pub.ReplaceString(txt_Numbers.Text.ToString());
			string Languages = pub.ReplaceString(txt_Languages.Text.ToString());
			string Teacher = pub.ReplaceString(txt_Teacher.Text.ToString());
			string Linkman = pub.ReplaceString(txt_Linkman.Text.ToString());
			string Phone = pub.ReplaceString(txt_Phone.Text.ToString());
			string Email = pub.ReplaceString(txt_Email.Text.ToString());

			// The update returns a string. "1" shows a success alert and goes to Tra_Lesson.aspx;
			// any other value shows the failure message.
			Sqlstr=TDB.Train_Lesson_Update(Mid,Traid,traUsername,LessonName,Property,BeginDate,EndDate,PictureUrl,LocusPlace,Address,Price,
				Objects,Cause,Content,Memo,Numbers,Languages,Teacher,Linkman,Phone,Email);
			if(Sqlstr=="1")
				Response.Write("<script>alert('操作成功！');location.href='Tra_Lesson.aspx';</script>");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
			
		}

		#endregion

	}
}
