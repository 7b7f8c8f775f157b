/*
 * Serves a form through which a logged-in campus account publishes a student record, and also
 * answers the form's own cascading list requests. On first load Page_Load checks the session,
 * checks the account's StudentNum quota, reads site settings, fills the fixed lists and attaches
 * client onchange scripts. When a request carries a homeplaceid, wishjobid or provinceid value,
 * one of the three XmlPost methods writes the child rows as plain text and ends the response.
 * Child choices made in the browser reach the server through hidden fields. btn_Submit_Click
 * checks the quota again, saves the record and lowers the quota by one.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.Data;
    using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Cam_Student_Publish : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain are filled by get_systemTitle, which only runs on the first,
		/// non-postback load, so on postbacks these stay null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Copied from Session["Subid"] on every request in Page_Load and passed to
		/// get_systemTitle.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.RadioButtonList rbn_Sex;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Sex;
		protected System.Web.UI.WebControls.DropDownList ddl_Marriage;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_BirthDay;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceCity;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.TextBox txt_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_BYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BMonth;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Specialty;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJobType;
		protected System.Web.UI.WebControls.RangeValidator rav_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_OnJobDate;
		/// <summary>
		/// Receives the job value chosen in the browser. On the server, ddl_WishJob only gets the
		/// "1000" placeholder in this code, so btn_Submit_Click reads this field instead.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_WishWorkPlaceArea;
		/// <summary>
		/// Same role as hid_WishJob, for the work-place city chosen in the browser.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_GradeDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_GradeDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;
		protected System.Web.UI.WebControls.TextBox txt_CertDesc;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Mt;
		protected System.Web.UI.WebControls.TextBox txt_Postcode;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		/// <summary>
		/// Same role as hid_WishJob, for the home city chosen in the browser.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;

		/// <summary>
		/// Helper objects are created fresh with each page instance: Db runs the SQL, CampusDB
		/// saves the student, and DbPublics supplies the Replace calls and UpFileTaken.
		/// </summary>
		private Components.Publics DbPublics = new Components.Publics();
		private Components.Database Db = new Components.Database();
		private Components.CampusDB CampusDB = new Components.CampusDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the visitor is sent to the site index. Redirect ends the
			// request, so nothing below runs.
			if (this.Session["Subid"] == null)	
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = this.Session["Subid"].ToString();
			
				// The quota check, settings lookup and list binding happen only on the first load.
				// On postbacks the bound lists come back from view state.
				if (!this.Page.IsPostBack)
				{
					check_purview();
					this.get_systemTitle();
					
					Bind_ddl_BirthYear();
					Bind_ddl_BYear();
					Bind_ddl_Degree();
					Bind_ddl_HomePlaceArea();
					// The area change calls a client function that requests the child list. The
					// city change copies the chosen value into hid_HomePlaceCity through a form
					// named Form1, so renaming that form or the hidden field breaks the copy.
					this.ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
					this.ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");

					// The job and work-place lists follow the home-place pattern: a parent change
					// fetches the children, and a child change fills the matching hidden field.
					Bind_ddl_WishJobType();
					this.ddl_WishJobType.Attributes.Add("onchange","XmlPost_WishJob(this);");
					this.ddl_WishJob.Attributes.Add("onchange","javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;");	
				    
					Bind_ddl_WishWorkPlaceArea();
					this.ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
					this.ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");	
				}
				
				// These checks run on every request, after the first-load block. A request
				// carrying one of the three ids gets only the child list as text, because each
				// XmlPost method ends the response. The checks go in order, so only the first
				// non-empty id is answered. When an id is absent, its child list gets a "请选择"
				// entry valued 1000.
				if (this.post_HomePlaceId!="") 	    { XmlPost_HomePlaceCity(this.post_HomePlaceId); }		else { this.ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));}
				if (this.post_WishJobId!="")		{ XmlPost_WishJob(this.post_WishJobId); }				else { this.ddl_WishJob.Items.Add(new ListItem("请选择","1000"));}
				if (this.post_ProvinceId!="")		{ XmlPost_WishWorkPlaceCity(this.post_ProvinceId); }	else { this.ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000"));}
			}
		}

		#region 区域变量组

		/// <summary>
		/// 联动Post回来的城市ID参数。
		/// </summary>
		private string post_HomePlaceId
		{
			get
			{
				// View state is read first and wins over a request value of the same name.
				// Request[...] searches the query string, form, cookies and server variables. An
				// empty string means no cascade request.
				if (this.ViewState["homeplaceid"]!=null && this.ViewState["homeplaceid"].ToString()!="")
				{
					return this.ViewState["homeplaceid"].ToString() ;
				}
				else if ( Request["homeplaceid"]!=null && Request["homeplaceid"].ToString()!="" )
				{
					return Request["homeplaceid"] ;
				}
				else return "";
			}

			set
			{
				// The value is stored in view state, where the getter looks before the request.
				this.ViewState["homeplaceid"]=value;
			}
		}

		/// <summary>
		/// 联动Post回来的职位ID参数。
		/// </summary>
		private string post_WishJobId
		{
			get
			{
				// Same lookup order as post_HomePlaceId, keyed on wishjobid.
				if (this.ViewState["wishjobid"]!=null && this.ViewState["wishjobid"].ToString()!="")
				{
					return this.ViewState["wishjobid"].ToString() ;
				}
				else if ( Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="" )
				{
					return Request["wishjobid"] ;
				}
				else return "";
			}

			set
			{
				this.ViewState["wishjobid"]=value;
			}
		}

		/// <summary>
		/// 联动Post回来的工作地点 省 参数。
		/// </summary>
		private string post_ProvinceId
		{
			get
			{
				// Same lookup order as post_HomePlaceId, keyed on provinceid.
				if (this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="")
				{
					return this.ViewState["provinceid"].ToString() ;
				}
				else if ( Request["provinceid"]!=null && Request["provinceid"].ToString()!="" )
				{
					return Request["provinceid"] ;
				}
				else return "";
			}

			set
			{
				this.ViewState["provinceid"]=value;
			}
		}
		#endregion


		#region 基本信息相关列表

		/// <summary>
		/// 绑定出生年。
		/// </summary>
		private void Bind_ddl_BirthYear()
		{
			// Years run newest first, from 16 back to 100 years before the current one, which
			// gives 85 entries. The default is 24 years back.
			int start_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			int end_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int def_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString())-24;

			for (int i=end_Year;i>=start_Year;i--)
			{
				this.ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			this.ddl_BirthYear.SelectedValue=def_Year.ToString();

			for (int i=1;i<=12;i++)
			{
				this.ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			// Every month gets 31 day entries; this list does not depend on the chosen month.
			for (int i=1;i<=31;i++)
			{
				this.ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}	
		}

		private void Bind_ddl_BYear()
		{
			// Graduation years run from 5 years ahead down to 70 years back, which gives 76
			// entries. The default is the current year, with month 7 set below.
			int start_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int end_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int def_Year=System.Convert.ToInt32(DateTime.Now.Year.ToString());

			for (int i=end_Year;i>=start_Year;i--)
			{
				this.ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			this.ddl_BYear.SelectedValue=def_Year.ToString();

			for (int i=1;i<=12;i++)
			{
				this.ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			this.ddl_BMonth.SelectedValue="7";
		}
		/// <summary>
		/// 绑定学历。
		/// </summary>
		private void Bind_ddl_Degree()
		{
			// Mid becomes each item's value and cnName its shown text.
			string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
			System.Data.DataView MyDataView=new DataView();
			MyDataView=Db.ReaderDataView(strSql);

			this.ddl_Degree.DataSource=MyDataView;			    //指定源
			this.ddl_Degree.DataTextField="cnName";			    // to show text
			this.ddl_Degree.DataValueField="Mid";			    // for value code
			this.ddl_Degree.DataBind();							// 绑定

			// Once at least one row is bound, setting SelectedValue to a value no item holds
			// throws ArgumentOutOfRangeException.
			this.ddl_Degree.SelectedValue="60";					// 默认为 本科 
			MyDataView.Dispose();
		}


		#endregion 


		#region 模板选项列表
		/// <summary>
		/// 绑定户籍地 下省 列表。
		/// </summary>
		private void Bind_ddl_HomePlaceArea()
		{
			// Top-level places are the rows whose Parentid is 0. Their Pid values serve as the
			// parent ids that XmlPost_HomePlaceCity looks up.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView MyDataView=new DataView();
			MyDataView=Db.ReaderDataView(strSql);

			this.ddl_HomePlaceArea.DataSource=MyDataView;
			this.ddl_HomePlaceArea.DataValueField="Pid";
			this.ddl_HomePlaceArea.DataTextField="cnPlaceName";
			this.ddl_HomePlaceArea.DataBind();
			MyDataView.Dispose();
		}

		/// <summary>
		/// 绑定户籍地 下市 列表。
		/// </summary>
		private void XmlPost_HomePlaceCity(string Request_Pid)
		{
			string xmlContent="";				//返回给客户端的 整段xml数据
			string strSql;
			int pid;
			// A value that is not an integer gets an empty reply, which ends the request. Only the
			// parsed integer goes into the SQL text.
			if (!int.TryParse(Request_Pid, out pid))
			{
				this.Response.Write(xmlContent);
				this.Response.End();
				return;
			}
			// Fetches the parent row and its direct children. Ordering by Parentid puts a
			// top-level parent, whose Parentid is 0, ahead of children whose Parentid equals pid.
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ pid.ToString() + " or Parentid="+ pid.ToString() +" Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet MyDataSet=new DataSet();
			MyDataSet=Db.ReaderDataSet(strSql);
			if (MyDataSet.Tables[0].Rows.Count!=0)
			{
				// Rows become id|name pairs joined by commas, with a leading "- " before each name
				// after the first. For example, rows (5,A),(51,B),(52,C) give ",5|A,51|- B,52|-
				// C", and Substring(1) then drops the leading comma. The first row is always
				// written without the dash, so when pid has no row of its own, the first child
				// appears unmarked.
				xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[0][0].ToString() + "|" + MyDataSet.Tables[0].Rows[0][1].ToString();
				for  (int i=1;i<MyDataSet.Tables[0].Rows.Count;i++)
				{
					xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[i][0].ToString() + "|- " + MyDataSet.Tables[0].Rows[i][1].ToString();	
				}
				
				xmlContent=xmlContent.Substring(1);
			}
			// With no rows the reply is empty. Response.End stops the page, so no HTML follows the
			// list.
			this.Response.Write(xmlContent);
			this.Response.End();
		}

		/// <summary>
		/// 绑定期望职位类别列表。
		/// </summary>
		private void Bind_ddl_WishJobType()
		{
			// Top-level job types are the rows whose Parentid is 0.
			string strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView MyDataView=new DataView();
			MyDataView=Db.ReaderDataView(strSql);

			this.ddl_WishJobType.DataSource=MyDataView;
			this.ddl_WishJobType.DataValueField="Jid";
			this.ddl_WishJobType.DataTextField="cnJobName";
			this.ddl_WishJobType.DataBind();
			MyDataView.Dispose();
		}

		/// <summary>
		/// 绑定期望职位列表。
		/// </summary>
		private void XmlPost_WishJob(string Request_Pid)
		{
			string xmlContent="";				//返回给客户端的 整段xml数据
			string strSql;
			int pid;
			if (!int.TryParse(Request_Pid, out pid))
			{
				this.Response.Write(xmlContent);
				this.Response.End();
				return;
			}
			// Same lookup and text format as XmlPost_HomePlaceCity, over bst_System_JobType keyed
			// by Jid.
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+ pid.ToString() + " or Parentid="+ pid.ToString() +" Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet MyDataSet=new DataSet();
			MyDataSet=Db.ReaderDataSet(strSql);
			if (MyDataSet.Tables[0].Rows.Count!=0)
			{
				xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[0][0].ToString() + "|" + MyDataSet.Tables[0].Rows[0][1].ToString();
				for  (int i=1;i<MyDataSet.Tables[0].Rows.Count;i++)
				{
					xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[i][0].ToString() + "|- " + MyDataSet.Tables[0].Rows[i][1].ToString();	
				}
				
				xmlContent=xmlContent.Substring(1);
			}
			this.Response.Write(xmlContent);
			this.Response.End();
		}

		/// <summary>
		/// 绑定期望工作地点 省列表。
		/// </summary>
		private void Bind_ddl_WishWorkPlaceArea()
		{
			// Same top-level place query as Bind_ddl_HomePlaceArea, for the work-place list.
			string strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView MyDataView=new DataView();
			MyDataView=Db.ReaderDataView(strSql);

			this.ddl_WishWorkPlaceArea.DataSource=MyDataView;
			this.ddl_WishWorkPlaceArea.DataValueField="Pid";
			this.ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			this.ddl_WishWorkPlaceArea.DataBind();
			MyDataView.Dispose();
		}

		/// <summary>
		/// 绑定期望工作地点 市列表。
		/// </summary>
		private void XmlPost_WishWorkPlaceCity(string Request_Pid)
		{
			string xmlContent="";				//返回给客户端的 整段xml数据
			string strSql;
			int pid;
			if (!int.TryParse(Request_Pid, out pid))
			{
				this.Response.Write(xmlContent);
				this.Response.End();
				return;
			}
			// Same query and format as the home-place lookup; this copy serves the work-place city
			// list.
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ pid.ToString() + " or Parentid="+ pid.ToString() +" Order By Parentid Asc,Orderid Asc";
			System.Data.DataSet MyDataSet=new DataSet();
			MyDataSet=Db.ReaderDataSet(strSql);
			if (MyDataSet.Tables[0].Rows.Count!=0)
			{
				xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[0][0].ToString() + "|" + MyDataSet.Tables[0].Rows[0][1].ToString();
				for  (int i=1;i<MyDataSet.Tables[0].Rows.Count;i++)
				{
					xmlContent=xmlContent + "," + MyDataSet.Tables[0].Rows[i][0].ToString() + "|- " + MyDataSet.Tables[0].Rows[i][1].ToString();	
				}
				
				xmlContent=xmlContent.Substring(1);
			}
			this.Response.Write(xmlContent);
			this.Response.End();
		}

		#endregion


		#region 权限控制
		private void check_purview()
		{
			// If any login key is missing, the visitor is sent to Login.aspx with the current path
			// as PrevUrl. Redirect ends the request, so the reads below run only when all four
			// keys are set.
			if (Session["Camid"]==null || Session["camUsername"]==null || Session["camSetting"]==null || Session["camTerm"]==null)
			{
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString() );
			}

			string xCamId=Session["Camid"].ToString();
			string xStudentNum="0";

			SqlDataReader dr;
			string mySql;
			// Camid is taken from session, not from the form.
			mySql="Select StudentNum From [bst_Campus_Account] Where Camid=" + xCamId.ToString() ;
			dr=Db.ReaderRow(mySql);
			// With a null reader the quota is not checked and the page carries on.
			if (dr!=null)
			{
				xStudentNum=dr["StudentNum"].ToString();
				if (System.Convert.ToInt32(xStudentNum)<=0)
				{
					// The reader is closed before Redirect, because Redirect ends the request and
					// the Close below would not run.
					dr.Close();
					Response.Redirect("../c_Public/Error.aspx?Param=5914&PrevUrl=../c_Campus/UserCenter.aspx");
				}
				dr.Close();
			}	
		}
		#endregion


		#region 基本信息获取
		private void get_systemTitle()
		{
			Components.Systems Sys=new Components.Systems();
			// Settings are looked up by the Subid taken from session.
			SqlDataReader dr=Sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				// When WebState reads "False", the CloseInfo text becomes the whole reply. The
				// reader is closed before Response.End stops the page.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName		=	dr["WebName"].ToString();
				pub_WebDomain	=	dr["WebDomain"].ToString();
				dr.Close();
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
			// InitializeComponent attaches Page_Load before base.OnInit runs.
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

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Only Camid and camUsername are checked here; check_purview below also requires
			// camSetting and camTerm.
			if (Session["Camid"]==null || Session["camUsername"]==null)	
			{
				Response.Redirect("Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString() );
			}

			// The quota is checked again on every submit, since the form may stay open after the
			// last slot has been used.
			check_purview();

			string vv;

			// The account id and user name come from session, never from posted fields.
			string PostCamid=Session["Camid"].ToString();
			string PostUsername=Session["camUsername"].ToString();
			string PostRealname=DbPublics.ReplaceString(this.txt_Realname.Text.ToString());
			string PostSex=DbPublics.ReplaceString(this.rbn_Sex.SelectedValue.ToString());
			// Birthday and graduation values are plain hyphen-joined text without zero padding.
			// For example, month 5 and day 9 end the birthday in "-5-9", and day 31 can be picked
			// for any month.
			string PostBirthday=DbPublics.ReplaceString(this.ddl_BirthYear.SelectedValue.ToString() +"-"+ this.ddl_BirthMonth.SelectedValue.ToString() +"-"+ this.ddl_BirthDay.SelectedValue.ToString());
			string PostGradYear=DbPublics.ReplaceString(this.ddl_BYear.SelectedValue.ToString() +"-"+ this.ddl_BMonth.SelectedValue.ToString());
			string PostDegree=DbPublics.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
			string PostSpecialty=DbPublics.ReplaceString(this.txt_Specialty.Text.ToString());
			string PostMarriage=DbPublics.ReplaceString(this.ddl_Marriage.SelectedValue.ToString());
			// The province comes from the server-side list, but the city comes from
			// hid_HomePlaceCity, because the city options were filled by client script.
			string PostHomePlace=DbPublics.ReplaceString(this.ddl_HomePlaceArea.SelectedValue.ToString());
			string PostHomePlaceCity=DbPublics.ReplaceString(this.hid_HomePlaceCity.Value.ToString());
			string PostPhotoUrl=DbPublics.ReplaceString(this.txt_PhotoUrl.Text.ToString());
			// When UpFileTaken returns true, the save stops before anything is written and the
			// message is shown.
			if(DbPublics.UpFileTaken("bst_Campus_Student","PhotoUrl","Camid",PostPhotoUrl,PostCamid))
			{
				lbl_Error.Text="<br><br>照片文件名无效！";
				return;
			}
			// Wish job and work place are stored as the parent value, a dash, and then the child
			// value from the matching hidden field.
			string PostWishJob=DbPublics.ReplaceString(this.ddl_WishJobType.SelectedValue.ToString()+"-"+this.hid_WishJob.Value.ToString());
			string PostWishWorkPlace=DbPublics.ReplaceString(this.ddl_WishWorkPlaceArea.SelectedValue.ToString()+"-"+this.hid_WishWorkPlaceCity.Value.ToString());
			string PostWishPay=DbPublics.ReplaceString(this.ddl_WishPay.SelectedValue.ToString());
			string PostOnJobDate=DbPublics.ReplaceString(this.txt_OnJobDate.Text.ToString());
			// The five description fields go through ReplaceRichString rather than ReplaceString.
			string PostGradeDesc=DbPublics.ReplaceRichString(this.txt_GradeDesc.Text.ToString());
			string PostWorkDesc=DbPublics.ReplaceRichString(this.txt_WorkDesc.Text.ToString());
			string PostSkillDesc=DbPublics.ReplaceRichString(this.txt_SkillDesc.Text.ToString());
			string PostCertDesc=DbPublics.ReplaceRichString(this.txt_CertDesc.Text.ToString());
			string PostMemo=DbPublics.ReplaceRichString(this.txt_Memo.Text.ToString());
			string PostPhone=DbPublics.ReplaceString(this.txt_Phone.Text.ToString());
			string PostEmail=DbPublics.ReplaceString(this.txt_Email.Text.ToString());
			string PostMt=DbPublics.ReplaceString(this.txt_Mt.Text.ToString());
			string PostPostcode=DbPublics.ReplaceString(this.txt_Postcode.Text.ToString());
			string PostAddress=DbPublics.ReplaceString(this.txt_Address.Text.ToString());
			// A reply of "0" means the save failed; any other value is treated as success.
			vv	=  CampusDB.Campus_Student_Add(PostCamid,PostUsername,PostRealname,PostSex,PostBirthday,PostGradYear,PostDegree,PostSpecialty,PostMarriage,PostHomePlace,PostHomePlaceCity,PostPhotoUrl,PostWishJob,PostWishWorkPlace,PostWishPay,PostOnJobDate,PostGradeDesc,PostWorkDesc,PostSkillDesc,PostCertDesc,PostMemo,PostPhone,PostEmail,PostMt,PostPostcode,PostAddress);
			if (vv!="0")
			{
                // The quota drops by one only after a successful save. The StudentNum>0 condition
                // keeps it from going below zero, and doubling the quotes keeps a name containing
                // ' inside the string literal.
                Db.UpdateData("Update [bst_Campus_Account] Set StudentNum=StudentNum-1 Where Camid=" + PostCamid + " And Username='" + PostUsername.Replace("'", "''") + "' And StudentNum>0");
				// The script is written into the reply, so the success message and the move to
				// Cam_Student.aspx happen in the browser.
				Response.Write("<script>alert('操作成功！');location.href='Cam_Student.aspx';</script>");
			}
			else
            {
                lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
            }
        }
	}
}
