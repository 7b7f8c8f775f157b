/*
 * Collects a new plurality record from a form and saves it through
 * PluralityDB.Person_Plurality_Add under the session's Perid and perUsername. A first GET checks
 * the login and site state, fills the area and job-type dropdowns and attaches client scripts. The
 * area's onchange calls XmlPost_WorkPlaceCity, and the city's onchange copies its value into
 * hid_WorkPlaceCity. Any request carrying a provinceid, postback or not, is answered with only a
 * plain list of places and ends there. On submit, the area value and the hidden city value are
 * joined into one work-place string.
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
	/// Per_Plurality_Publish 的摘要说明。
	/// </summary>
	public class Per_Plurality_Publish : Page
	{
		DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
		DranoVio.Components.PluralityDB PluralityDB = new DranoVio.Components.PluralityDB();
		public string pub_WebName;
		public string pub_Subid;
		protected TextBox txt_JobName;
		protected RequiredFieldValidator rfv_JobName;
	
		protected DropDownList ddl_JobType;
		protected RequiredFieldValidator rfv_JobType;

	
	
		protected RadioButtonList rbn_JobProperty;

		protected DropDownList ddl_WorkPlaceArea;
		protected DropDownList ddl_WorkPlaceCity;
		protected RangeValidator rav_WorkPlaceArea;
		protected RangeValidator rav_WorkPlaceCity;
	
	

	
	
	
		protected DropDownList ddl_ValidityDays;
	
		protected TextBox txt_Treatment;

		protected TextBox txt_MyDesc;
		protected RequiredFieldValidator rfv_MyDesc;

		protected TextBox txt_Linkman;
		protected RequiredFieldValidator rfv_Linkman;

		protected TextBox txt_Phone;
		protected RequiredFieldValidator rfv_Phone;
		protected RegularExpressionValidator rev_Phone;



		protected TextBox txt_Email;
		protected RegularExpressionValidator rev_Email;	
	


		protected Button btn_Submit;
		protected Label lbl_Error;
		protected HtmlInputHidden hid_WorkPlaceCity;


		private void Page_Load(Object sender, System.EventArgs e) 
		{
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			pub_Subid=Session["Subid"].ToString();			
			if(!Page.IsPostBack)
			{
				check_login();
				Title_Select_Model();
				WorkPlace_Select_Area();

				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
					
				sel_JobType();			
			}			
			// This check runs on every request, after the first-GET setup. When a provinceid is
			// present, the place list replaces the page output and Response.End stops the rest of
			// the page.
			if(provinceid!="")
			{
				Response.Write(WorkPlace_Select_City(provinceid)); 
				Response.End();
			}
			else ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));
		}

		private void check_login()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void Title_Select_Model()
		{
			DranoVio.Components.Systems prj = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader registerReader = prj.System_Parameter_Title(pub_Subid);
			if( registerReader!=null)    
			{
				if(registerReader["WebState"].ToString()=="False")
				{
					Response.Write(registerReader["CloseInfo"].ToString());
					registerReader.Close();
					Response.End();
				}
				pub_WebName=registerReader["WebName"].ToString();
				registerReader.Close();		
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

		#region 读取招聘模式信息
		private void sel_JobType()
		{			
			string p_Sql="Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader Dr_List= db.ReaderRows(p_Sql);
			while(Dr_List.Read())
				ddl_JobType.Items.Add(new ListItem(Dr_List["cnName"].ToString(), Dr_List["Mid"].ToString()));
			Dr_List.Close();
		}
		#endregion

		#region 工作地点信息
		private void WorkPlace_Select_Area()
		{
			string p_Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";	
			DataView p_Dr= new DataView();
			p_Dr =db.ReaderDataView(p_Sql);
			ddl_WorkPlaceArea.DataSource = p_Dr;
			ddl_WorkPlaceArea.DataValueField = "Pid";
			ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
			ddl_WorkPlaceArea.DataBind();  
			p_Dr.Dispose();
		}

		/// <summary>
		/// Returns comma-joined "id|name" pairs for a place and its children. A Pid that is not an
		/// integer returns an empty string before any query, and parsing into an int keeps the
		/// concatenated SQL numeric.
		/// </summary>
		private string WorkPlace_Select_City(string Pid)
		{
			string P_str="";
			int placeId;
			if(!int.TryParse(Pid, out placeId))
				return P_str;
			// Ordering by Parentid puts the place itself ahead of its children when its own
			// Parentid is smaller, as with top-level areas whose Parentid is 0.
			string p_Sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+placeId+" or Parentid="+placeId+" Order By Parentid Asc,Orderid Asc";
			DataSet p_Dr= new DataSet();
			p_Dr=db.ReaderDataSet(p_Sql);
			if(p_Dr.Tables[0].Rows.Count!=0)
			{
				// The first row is written bare and later rows get a "- " prefix, so place 5 with
				// children 51 and 52 gives "5|A,51|- B,52|- C". Substring(1) drops the leading
				// comma, and no rows give "".
				P_str=P_str+","+p_Dr.Tables[0].Rows[0][0].ToString() +"|"+p_Dr.Tables[0].Rows[0][1].ToString();
				for (int i=1;i<p_Dr.Tables[0].Rows.Count;i++)					
					P_str=P_str+","+p_Dr.Tables[0].Rows[i][0].ToString() +"|- "+p_Dr.Tables[0].Rows[i][1].ToString();			
				P_str=P_str.Substring(1);
			}
			return P_str;
		}
		#endregion

		/// <summary>
		/// Prefers a non-empty ViewState value, then a non-empty value from whichever collection
		/// Request[] finds, and otherwise returns the empty string.
		/// </summary>
		private string provinceid
		{
			get
			{
				//先从viewstate中获取
				if(this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="")
				{
					return this.ViewState["provinceid"].ToString();
				}
				//再从Request中获取
				else if (Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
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
				//将值写入ViewState中
				this.ViewState["provinceid"] = value;
			}
		}

		//提交Btu_Submit
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string chkValue;
			string Pid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();				
			string JobName=bll.ReplaceString(txt_JobName.Text.ToString());
			// The city comes from the hidden field, not from ddl_WorkPlaceCity, and is joined as
			// area-city: area 12 and city 1203 give "12-1203".
			string WorkPlace=bll.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString()+"-"+hid_WorkPlaceCity.Value.ToString());	
			// The description goes through ReplaceRichString, while every other field uses
			// ReplaceString.
			string MyDesc=bll.ReplaceRichString(txt_MyDesc.Text.ToString());
			string Treatment=bll.ReplaceString(txt_Treatment.Text.ToString());
			string JobType=bll.ReplaceString(ddl_JobType.SelectedValue.ToString());
			string ValidityDays=bll.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
			string JobProperty=bll.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
			string Linkman= bll.ReplaceString(txt_Linkman.Text.ToString());
			string Phone= bll.ReplaceString(txt_Phone.Text.ToString());
			string Email= bll.ReplaceString(txt_Email.Text.ToString());
			
			//工作待遇留空问题
            if (Treatment == "")
            {
                Treatment = "面议";
            }

			//保存
			chkValue=PluralityDB.Person_Plurality_Add(Pid,Username,JobName,WorkPlace,MyDesc,Treatment,JobType,ValidityDays,JobProperty,Linkman,Phone,Email,"0");		
			// A result of "0" is shown in the error label. Any other result writes a script that
			// alerts and then navigates to Per_Plurality_Manage.aspx, and the rest of the page
			// still renders after that script.
			if(chkValue=="0")
				lbl_Error.Text= "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
			else
				Response.Write("<script>alert('操作成功！');location.href='Per_Plurality_Manage.aspx';</script>");
						
		}		

	}
}
