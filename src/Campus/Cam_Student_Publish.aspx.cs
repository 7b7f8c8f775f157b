/*
 * Collects one new graduate record for a campus account, checks the session and the remaining
 * publishing quota, and saves the record through Campus_Student_Add, taking one from StudentNum on
 * success. On the first load it fills the date, degree, home-place, wish-job and work-place
 * dropdowns. It also wires each parent dropdown to a client XmlPost_* call and each child dropdown
 * to copy its choice into a hidden field. The same page answers those lookup requests: whenever
 * homeplaceid, wishjobid or provinceid is present, Page_Load writes an "id|name" list of the
 * parent and its children and ends the response. On submit, the child choices are read from the
 * hidden fields, because the child options are filled in the browser.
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

namespace DranoVio.Campus
{
	/// <summary>
	/// Cam_Student_Publish Class
	/// </summary>
	public class Cam_Student_Publish : System.Web.UI.Page
	{

		public string pub_WebName;
		public string pub_WebDomain;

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
		/// Holds the child job id picked in the browser; btn_Submit_Click reads it instead of
		/// ddl_WishJob.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_WishWorkPlaceArea;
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
		/// Holds the home city id picked in the browser; its posted value is what gets saved as the
		/// home city.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;

		Publics		ObjPublic = new Publics();
		Database		ObjDatabase = new Database();		
		CampusDB   ObjCampusDB = new CampusDB();

		#region 获取Url参数 --HomePlaceID,WishJobID,ProvinceID
		/// <summary>
		/// A non-empty ViewState value wins. Otherwise a non-empty request value (query string,
		/// form, cookie or server variable) is used. Otherwise the result is "". WishJobID and
		/// ProvinceID below follow the same order.
		/// </summary>
		private string HomePlaceID
		{
			get 
			{
				if(this.ViewState["homeplaceid"]!=null && this.ViewState["homeplaceid"].ToString()!="") return this.ViewState["homeplaceid"].ToString();
				else if(Request["homeplaceid"]!=null && Request["homeplaceid"].ToString()!="") return Request["homeplaceid"].ToString();
				else return "";
			}
			set {this.ViewState["homeplaceid"]=value;}
		}

		private string WishJobID
		{
			get 
			{
				if(this.ViewState["wishjobid"]!=null && this.ViewState["wishjobid"].ToString()!="") return this.ViewState["wishjobid"].ToString();
				else if(Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="") return Request["wishjobid"].ToString();
				else return "";
			}
			set {this.ViewState["wishjobid"]=value;}
		}

		private string ProvinceID
		{
			get 
			{
				if(this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="") return this.ViewState["provinceid"].ToString();
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="") return Request["provinceid"].ToString();
				else return "";
			}
			set {this.ViewState["provinceid"]=value;}
		}
		#endregion
		
		/// <summary>
		/// Runs on every request, postbacks included. After the first-load setup, a present
		/// homeplaceid, wishjobid or provinceid makes the matching Display_* method write its
		/// lookup text and end the response. When a parameter is absent, the child dropdown gets a
		/// single placeholder item instead.
		/// </summary>
		private void Page_Load( object sender , System.EventArgs e )
		{
            if (!Page.IsPostBack)
            {
                //防止用户还没有登陆就输入此页面的网址
                Is_UserLogin();

                //读取系统数据库中的信息
                Bind_SysParameter();

                //主体部分
                DateList();
                // The dropdowns must be bound before the onchange attributes below are added, so
                // each list exists when the page renders.
                StudentType_Bind();
                HomePlaceAreaBind();

				//居住地
				ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
				// The server takes the home city from hid_HomePlaceCity on submit, so this handler
				// must keep that field in step with the visible choice.
				ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");

                WishJobType_Bind();
				WishJobWorkPlace_Bind();
				
				//求职意向
				ddl_WishJobType.Attributes.Add("onchange","XmlPost_WishJob(this);");
				ddl_WishJob.Attributes.Add("onchange","javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;");
				
				//意向工作地区
				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
				ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
				
            }
			//居住地
			if(HomePlaceID!="") Display_HomePlaceCity(HomePlaceID);
			else ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));
							
			//求职意向
			if(WishJobID!="") Display_WishJob(WishJobID);
			else ddl_WishJob.Items.Add(new ListItem("请选择","1000"));
			
			//意向工作地区
			if(ProvinceID!="") Display_WishWorkPlaceCity(ProvinceID);
			else ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000"));
		}

		#region 检测用户是否已经登录==Is_UserLogin()
		private void Is_UserLogin()
		{
			// This guard needs four session keys, while the submit and list checks need only two.
			// A redirect ends the request, so the lines below only run for a full session.
			if(Session["Camid"]==null || Session["camUsername"]==null || Session["camSetting"]==null || Session["camTerm"]==null) Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string Camid = Session["Camid"].ToString();
			string StudentNum = "0";

			//检测学生的信息发布条数
			SqlDataReader dr;
			// Reads how many graduate records the account may still publish. When no reader comes
			// back, no quota check is made and the page carries on.
			dr=ObjDatabase.ReaderRow("Select StudentNum From [bst_Campus_Account] Where Camid="+Camid.ToString());
			if(dr != null)
			{
				StudentNum = dr["StudentNum"].ToString();
				// A count of zero or less sends the user to the shared error page with a fixed
				// Param code and a return link to the user centre.
				if(Convert.ToInt32(StudentNum)<=0) {dr.Close(); Response.Redirect("../Public/Error.aspx?Param=5914&PrevUrl=../Campus/UserCenter.aspx");}
				dr.Close();
			}
		}
		#endregion
		
		#region 读取系统数据库中的信息--Bind_SysParameter
		private void Bind_SysParameter()
		{
			int id = 0;
			Systems scl	=	new Systems();
			SqlDataReader dr = scl.System_Parameter_Title(id.ToString());
			if(dr != null)
			{
				// When the site is switched off, only CloseInfo is written. The reader is closed
				// before Response.End because End stops the page at once.
				if(dr["WebState"].ToString() == "False") {Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();}
				pub_WebName		=	dr["WebName"].ToString();
				pub_WebDomain		=	dr["WebDomain"].ToString();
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

		#region 居住地区绑定 - HomePlaceAreaBind()
		private void HomePlaceAreaBind()
		{
			
			// Top-level places are the rows with Parentid=0; they fill the province-level dropdown
			// in Orderid order.
			string sql_str = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

			DataView dv = new DataView();
			dv = ObjDatabase.ReaderDataView(sql_str);
			ddl_HomePlaceArea.DataSource = dv;
			ddl_HomePlaceArea.DataValueField="Pid";
			ddl_HomePlaceArea.DataTextField="cnPlaceName";
			ddl_HomePlaceArea.DataBind();
			
			dv.Dispose();
		}
		#endregion

		#region 居住地区子类 - Display_HomePlaceCity(pid)
		private void Display_HomePlaceCity(string pid)
		{
			int intPid;
			// A pid that is not an integer ends the response with no text, so the client gets an
			// empty reply.
			if(!int.TryParse(pid, out intPid)) Response.End();

			string strId_Name="";
			// Selects the parent row itself plus its direct children. Ordering by Parentid puts
			// the parent first when its own Parentid is lower than its id, as it is for a
			// top-level place with Parentid 0.
			string sql_str = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intPid.ToString()+" or Parentid="+intPid.ToString()+" Order By Parentid Asc,Orderid Asc";

			DataSet ds =new DataSet();
			ds = ObjDatabase.ReaderDataSet(sql_str);
			if(ds.Tables[0].Rows.Count != 0)
			{
				// The first row is written without the "- " marker and later rows with it. Rows
				// (5,A), (51,B), (52,C) build ",5|A,51|- B,52|- C", and Substring(1) drops the
				// leading comma. With no rows, an empty string is written.
				strId_Name = strId_Name+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strId_Name = strId_Name+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strId_Name=strId_Name.Substring(1);
			}
			Response.Write(strId_Name);
            // Ends the page here, so only this text reaches the XmlPost caller and no HTML follows
            // it.
            Response.End();
		}
		#endregion

		#region 生日年月类别 - DateList()
		private void DateList()
		{
			//生日
			int BY_from=Convert.ToInt32(DateTime.Now.Year.ToString())-100;
			// With the current year Y, birth years run from Y-16 down to Y-100 (85 entries), and
			// Y-24 is preselected.
			int BY_to=Convert.ToInt32(DateTime.Now.Year.ToString())-16;
			int BYs=Convert.ToInt32(DateTime.Now.Year.ToString())-24;
			for (int i=BY_to; i >= BY_from;i--)
			{ 
				ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			} 
			ddl_BirthYear.SelectedValue=BYs.ToString();

			for (int j=1;j<=12;j++)
			{ 
				ddl_BirthMonth.Items.Add(new ListItem(j.ToString(),j.ToString()));
			} 
			// Days are always 1 to 31, whatever month is chosen; no month-length check happens
			// here.
			for (int j=1;j<=31;j++)
			{ 
				ddl_BirthDay.Items.Add(new ListItem(j.ToString(),j.ToString()));
			} 

			//求职时间：
			int BY_from1=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			// The start-date years run from Y+5 down to Y-70 (76 entries), with Y preselected and
			// month 7 set below.
			int BY_to1=Convert.ToInt32(DateTime.Now.Year.ToString())+5;
			int BYs1=Convert.ToInt32(DateTime.Now.Year.ToString());
			for (int i=BY_to1; i >= BY_from1;i--)
			{ 
				ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			} 
			ddl_BYear.SelectedValue=BYs1.ToString();

			for (int j=1;j<=12;j++)
			{ 
				ddl_BMonth.Items.Add(new ListItem(j.ToString(),j.ToString()));
			} 
			ddl_BMonth.SelectedValue="7";
		} 
		#endregion

		#region 学历类别 - StudentType_Bind()
		private void StudentType_Bind()
		{
			string sql_str = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";

			DataView dv = new DataView();
			dv = ObjDatabase.ReaderDataView(sql_str);
			ddl_Degree.DataSource = dv;
			ddl_Degree.DataTextField="cnName";
			ddl_Degree.DataValueField="Mid";
			ddl_Degree.DataBind();
			// Preselects the degree whose Mid is "60"; that value must be among the bound Mid
			// values, or the SelectedValue setter throws.
			ddl_Degree.SelectedValue="60";

			dv.Dispose();
		} 
		#endregion

		#region 意向职位类别 - WishJobType_Bind()
		private void WishJobType_Bind()
		{
			// Only top-level job types (Parentid=0) are bound; their children come from
			// Display_WishJob when one is chosen in the browser.
			string sql_str = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
			
			DataView dv = new DataView();
			dv = ObjDatabase.ReaderDataView(sql_str);
			ddl_WishJobType.DataSource = dv;
			ddl_WishJobType.DataValueField="Jid";
			ddl_WishJobType.DataTextField="cnJobName";
			ddl_WishJobType.DataBind();
			
			dv.Dispose();
		}
		#endregion

		#region 适合职位子类 - Display_WishJob(pid)
		private void Display_WishJob(string pid)
		{
			int intPid;
			if(!int.TryParse(pid, out intPid)) Response.End();

			string strId_Name="";
			// Builds the same "id|name" lookup as Display_HomePlaceCity, but over
			// bst_System_JobType keyed by Jid, with the same parent-first ordering and "|- "
			// marker for children.
			string sql_str = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="+intPid.ToString()+" or Parentid="+intPid.ToString()+" Order By Parentid Asc,Orderid Asc";

			DataSet ds =new DataSet();
			ds = ObjDatabase.ReaderDataSet(sql_str);
			if(ds.Tables[0].Rows.Count != 0)
			{
				strId_Name = strId_Name+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strId_Name = strId_Name+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strId_Name=strId_Name.Substring(1);
			}
			Response.Write(strId_Name);
            Response.End();
		}
		#endregion

		#region 求职目的地区 - WishJobWorkPlace_Bind()
		private void WishJobWorkPlace_Bind()
		{
			// Uses the same top-level place query as HomePlaceAreaBind, but fills the
			// wish-work-place dropdown.
			string sql_str = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			
			DataView dv = new DataView();
			dv = ObjDatabase.ReaderDataView(sql_str);
			ddl_WishWorkPlaceArea.DataSource = dv;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			
			dv.Dispose();
		}
		#endregion

		#region 适合地区子类 - Display_WishWorkPlaceCity(pid)
		private void Display_WishWorkPlaceCity(string pid)
		{
			int intPid;
			if(!int.TryParse(pid, out intPid)) Response.End();

			string strId_Name="";
			// Writes the same place lookup text as Display_HomePlaceCity for the chosen work-place
			// province, then ends the response.
			string sql_str = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+intPid.ToString()+" or Parentid="+intPid.ToString()+" Order By Parentid Asc,Orderid Asc";

			DataSet ds =new DataSet();
			ds = ObjDatabase.ReaderDataSet(sql_str);
			if(ds.Tables[0].Rows.Count != 0)
			{
				strId_Name = strId_Name+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
				for(int i=1;i<ds.Tables[0].Rows.Count;i++)
				{
					strId_Name = strId_Name+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();
				}
				strId_Name=strId_Name.Substring(1);
			}
			Response.Write(strId_Name);
            Response.End();
		}
		#endregion

		#region 提交信息发布 - btn_Submit_Click(sender,e)
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// A redirect ends the request when either key is missing. Is_UserLogin then adds the
			// camSetting and camTerm checks and the quota check.
			if(Session["Camid"]==null || Session["camUsername"]==null) Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			// The quota is checked again on every submit, since the form may stay open after the
			// last slot has been used.
			Is_UserLogin();

			string strResult;
			string strOperator = Session["Camid"].ToString();
			string strUsername = Session["camUsername"].ToString();
			string strRealname = ObjPublic.ReplaceString(txt_Realname.Text.ToString());
			string strSex = ObjPublic.ReplaceString(rbn_Sex.SelectedValue.ToString());
			// Joins the three dropdown values without zero padding, so month 7 and day 3 end in
			// "-7-3".
			string strBeBorn = ObjPublic.ReplaceString(ddl_BirthYear.SelectedValue.ToString() + "-" + ddl_BirthMonth.SelectedValue.ToString() + "-" + ddl_BirthDay.SelectedValue.ToString());
			// The dropdown start date is kept separate from strOnJobdate (the txt_OnJobDate text
			// below); both are passed, in their own argument positions.
			string strOnJobDate = ObjPublic.ReplaceString(ddl_BYear.SelectedValue.ToString() + "-" + ddl_BMonth.SelectedValue.ToString());
			string strDegree = ObjPublic.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string strSpecialty = ObjPublic.ReplaceString(txt_Specialty.Text.ToString());
			string strMarriage = ObjPublic.ReplaceString(ddl_Marriage.SelectedValue.ToString());
			string strHomePlaceID = ObjPublic.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
			string strHomePlaceCityID = ObjPublic.ReplaceString(hid_HomePlaceCity.Value.ToString());
			string strPhoto = ObjPublic.ReplaceString(txt_PhotoUrl.Text.ToString());
			// When UpFileTaken returns true, the error is shown and the method returns before
			// anything is saved, so the quota is left unchanged.
			if (ObjPublic.UpFileTaken("bst_Campus_Student", "PhotoUrl", "Camid", strPhoto, strOperator))
			{
				lbl_Error.Text = "<br><br>照片文件名无效！";
				return;
			}
			// Combines the job type with the hidden child id: type 3 and child 31 give "3-31"; an
			// empty hidden field gives "3-". strTargetProvinceID is built the same way.
			string strWishJobID = ObjPublic.ReplaceString(ddl_WishJobType.SelectedValue.ToString()+"-"+hid_WishJob.Value.ToString());
			string strTargetProvinceID = ObjPublic.ReplaceString(ddl_WishWorkPlaceArea.SelectedValue.ToString()+"-"+hid_WishWorkPlaceCity.Value.ToString());
			string strWishPay = ObjPublic.ReplaceString(ddl_WishPay.SelectedValue.ToString());
			string strOnJobdate = ObjPublic.ReplaceString(txt_OnJobDate.Text.ToString());
			// The five long description fields go through ReplaceRichString, while the short
			// fields go through ReplaceString.
			string strGradeDesc = ObjPublic.ReplaceRichString(txt_GradeDesc.Text.ToString());
			string strWorkDesc = ObjPublic.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string strSkillDesc = ObjPublic.ReplaceRichString(txt_SkillDesc.Text.ToString());
			string strCertDesc = ObjPublic.ReplaceRichString(txt_CertDesc.Text.ToString());
			string strMemo = ObjPublic.ReplaceRichString(txt_Memo.Text.ToString());
			string strPhone = ObjPublic.ReplaceString(txt_Phone.Text.ToString());
			string strEmail = ObjPublic.ReplaceString(txt_Email.Text.ToString());
			string strMt = ObjPublic.ReplaceString(txt_Mt.Text.ToString());
			string strPostcode = ObjPublic.ReplaceString(txt_Postcode.Text.ToString());
			string strAddress = ObjPublic.ReplaceString(txt_Address.Text.ToString());

			// The arguments are positional and must keep the order of Campus_Student_Add's
			// parameter list.
			strResult = ObjCampusDB.Campus_Student_Add(strOperator,strUsername,strRealname,strSex,strBeBorn,strOnJobDate,strDegree,strSpecialty,strMarriage,strHomePlaceID,strHomePlaceCityID,strPhoto,strWishJobID,strTargetProvinceID,strWishPay,strOnJobdate,strGradeDesc,strWorkDesc,strSkillDesc,strCertDesc,strMemo,strPhone,strEmail,strMt,strPostcode,strAddress);

			// A result of "0" counts as failure; any other value counts as a saved record.
			if (strResult != "0")
			{
				// The StudentNum>0 condition keeps the count from going below zero. Single quotes
				// in the user name are doubled so it stays a valid SQL string literal.
				ObjDatabase.UpdateData("Update [bst_Campus_Account] Set StudentNum=StudentNum-1 Where Camid="+strOperator+" And Username='"+strUsername.Replace("'","''")+"' And StudentNum>0");

				// The script shows a message and then moves the browser to the list page,
				// Cam_Student.aspx.
				Response.Write("<script>alert('操作成功！');location.href='Cam_Student.aspx';</script>");
			}
			else lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";

		} 
		#endregion
	}
}
