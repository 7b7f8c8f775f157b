/*
 * Lets a logged-in member list, add, edit and delete the education entries of one resume, stored
 * with language "2" and shown with English labels. Page_Load checks the session and, on the first
 * request only, fills the lists and dropdowns and then lets init_Page act on the Action query
 * value: "delete" removes an entry, "update" loads one into the edit panel, and anything else
 * shows the add panel. btn_Submit_Click and btn_Update_Click read the same input controls, check
 * the date order and save through ResumeDB. After a save they refresh the completion flags and
 * timestamps, rebuild the static resume page and redirect back. Resid and Mid are re-read from the
 * request in each method and reset to "0" when they are not integers.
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
namespace DranoVio.c_Resume
{
	/// <summary>
	/// 经历－教育经历
	/// </summary>
	public class Res_Resume_EnEducate : System.Web.UI.Page
	{
		/// <summary>
		/// Set during the first load: pub_WebName from the system parameters in init_Param, and
		/// pub_Subid from Session in Page_Load, which is then passed to System_Parameter_Title and
		/// Build_HtmlResume.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;

		/// <summary>
		/// Helper components for this request: ClassDB runs the inline SQL, ClassRes supplies the
		/// list, ClassSystem maps degree ids to names, and ClassPubs holds the string and date
		/// helpers.
		/// </summary>
		DranoVio.Components.Publics ClassPubs = new DranoVio.Components.Publics();
		DranoVio.Components.Database ClassDB = new DranoVio.Components.Database();
		DranoVio.Components.Systems ClassSystem = new DranoVio.Components.Systems();
		DranoVio.Components.ResumeDB ClassRes = new DranoVio.Components.ResumeDB();

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_SpecialtyType;
		protected System.Web.UI.WebControls.DropDownList ddl_Degree;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
		protected System.Web.UI.WebControls.TextBox txt_SchoolName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SchoolName;
		protected System.Web.UI.WebControls.TextBox txt_SchoolPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SpecialtyType;
		protected System.Web.UI.WebControls.TextBox txt_Specialty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Specialty;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Degree;
		protected System.Web.UI.WebControls.TextBox txt_CertNo;
		protected System.Web.UI.WebControls.TextBox txt_SpecialtyDesc;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		/// <summary>
		/// init_Page makes only one of pan_Add and pan_Update visible, but both button handlers
		/// read the same input controls.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyEducate;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Label lbl_eDateValid;
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without Subid the request goes to the site index; Response.Redirect ends the
			// response, so nothing below runs.
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// The setup runs only on the first request because on postback the dropdown items
				// and selections come back from view state, and filling them again would duplicate
				// items. init_Page runs last because it sets SelectedValue from the stored row,
				// which needs the date, specialty and degree lists already filled.
				if (!Page.IsPostBack)
				{
                    //检查会员登录
                    init_CheckPer();
					//初始化模块信息
					init_Param();
					//教育经历列表
					init_Total();
					//年月
					init_Date();
					//专业
					init_Specialty();
					//学位
					init_Degree();
					//初始化页面信息
					init_Page();
				}
			}
		}

		private void init_CheckPer()
		{
			// Resid is used here only to build the return address, so after logging in the member
			// comes back to this page for the same resume.
			String Param_Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Param_Resid = ClassPubs.ReplaceString(Request.Params["Resid"].ToString());
			}
			//会员资料
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString()  + "?Resid=" + Param_Resid.ToString());
			}	
		}

		/// <summary>
		/// 初始化系统设置参数
		/// </summary>
		private void init_Param()
		{
			DranoVio.Components.Systems  GetSystem = new DranoVio.Components.Systems();
			// Fields are read without calling Read, so the returned reader is expected to sit on a
			// row already. When it is null no settings are applied and pub_WebName stays null.
			SqlDataReader GetOneRow = GetSystem.System_Parameter_Title(pub_Subid);
			if (GetOneRow != null)
			{
				//判断网站是否关闭
				if (GetOneRow["WebState"].ToString() == "False")
				{
					Response.Write(GetOneRow["CloseInfo"].ToString());
					GetOneRow.Close();
					Response.End();
				}
				pub_WebName = GetOneRow["WebName"].ToString();
                GetOneRow.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit because it attaches Page_Load to the
		/// Load event; without it the page does nothing.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
		#endregion

		private void init_Page()
		{
			string Sql;
			string Param_Action;
			string Param_UserID;
			string Param_UserName;
			string Param_Resid = "0";
			string Param_Mid="0";
			DranoVio.Components.ResumeDB GetCom = new DranoVio.Components.ResumeDB();
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Param_Resid = ClassPubs.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidValue;
			// Any Resid that is not an integer after ReplaceString becomes "0". For example,
			// "12abc" becomes "0", the ownership query below finds no resume, and the request goes
			// to the error page.
			if (!int.TryParse(Param_Resid, out ResidValue)) Param_Resid = "0";
			if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
			{
				Param_Mid = ClassPubs.ReplaceString(Request.Params["Mid"].ToString());
			}
			int MidValue;
			if (!int.TryParse(Param_Mid, out MidValue)) Param_Mid = "0";
			// Action is compared case-sensitively with "delete" and "update"; a missing or other
			// value gives the add view.
			if (Request.Params["Action"] != null)
			{
				Param_Action = Request.Params["Action"].ToString();
			}
			else
			{
				Param_Action = "";
			}
			//会员资料
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}		
			// These lines run only when both session values exist, because the redirect above ends
			// the response.
			Param_UserID = Session["Perid"].ToString();
			Param_UserName = Session["perUsername"].ToString();
			//检查简历是否存在
			Sql = "Select Resid From [bst_Person_Resume] Where Perid=" + Param_UserID.ToString() + " And Resid=" + Param_Resid.ToString();
			if(!ClassDB.ReaderFlag(Sql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
			//删除经历
			if(Param_Action=="delete")
			{
				// The follow-up updates run only when the delete reports "1". The redirect happens
				// either way, dropping Action from the address so a reload does not repeat the
				// delete.
				string strAppend = GetCom.Person_Educate_Delete(Param_UserID,Param_Resid,Param_Mid);
				if (strAppend == "1")
				{
					//修改简历完成度
					Sql = "Select Mid From [bst_Person_Educate] Where Lang=2 And Perid=" + Param_UserID.ToString() + " And Resid=" + Param_Resid.ToString();
					if(!ClassDB.ReaderFlag(Sql))
					{
						Sql = "Update [bst_Person_Resume] Set EnStateEducate=0 Where Perid=" + Param_UserID.ToString() + " And Resid=" + Param_Resid.ToString();
						ClassDB.UpdateData(Sql);
						Sql = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + Param_UserID.ToString() + " And Resid=" + Param_Resid.ToString();
						ClassDB.UpdateData(Sql);
					}
					//简历修改时间
					Sql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Param_UserID.ToString() + " And Resid=" + Param_Resid.ToString();
					ClassDB.UpdateData(Sql);
					//更新简历库的修改时间
					Sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Param_UserID.ToString();
					ClassDB.UpdateData(Sql);
                    //重建静态分页文件
                    string mystr = GetCom.Build_HtmlResume(Param_UserID, Param_Resid, pub_Subid);
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}
			else if(Param_Action=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit Education";
				SqlDataReader GetReader;
				// The read is filtered by member, resume and Mid, so another member's entry comes
				// back empty. If there is no row, the edit panel still shows with blank fields.
				GetReader = GetCom.Person_Educate_Read(Param_UserID,Param_Resid,Param_Mid);
				if (GetReader.Read())
				{
					string BeginYear=GetReader["BeginYear"].ToString();
					string BeginMonth=GetReader["BeginMonth"].ToString();
					string EndYear=GetReader["EndYear"].ToString();
					string EndMonth=GetReader["EndMonth"].ToString();
					string SpecialtyType=GetReader["SpecialtyType"].ToString();
					string Degree=GetReader["Degree"].ToString();

					// A null column reads as an empty string, the same as DBNull.Value.ToString(),
					// so empty values leave the dropdown on its default instead of setting
					// SelectedValue to "".
					if(BeginYear!=System.DBNull.Value.ToString()) this.ddl_eBeginYear.SelectedValue=BeginYear;
					if(BeginMonth!=System.DBNull.Value.ToString()) this.ddl_eBeginMonth.SelectedValue=BeginMonth;
					if(EndYear!=System.DBNull.Value.ToString()) this.ddl_eEndYear.SelectedValue=EndYear;
					if(EndMonth!=System.DBNull.Value.ToString()) this.ddl_eEndMonth.SelectedValue=EndMonth;
					this.txt_SchoolName.Text=GetReader["SchoolName"].ToString();
					this.txt_SchoolPlace.Text=GetReader["SchoolPlace"].ToString();
					if(SpecialtyType!=System.DBNull.Value.ToString()) this.ddl_SpecialtyType.SelectedValue=SpecialtyType;
					if(Degree!=System.DBNull.Value.ToString()) this.ddl_Degree.SelectedValue=Degree;
					this.txt_Specialty.Text=GetReader["Specialty"].ToString();
					this.txt_SpecialtyDesc.Text=GetReader["SpecialtyDesc"].ToString();
					this.txt_CertNo.Text=GetReader["CertNo"].ToString();
					// The checkbox starts checked and only a stored State of exactly "0" clears
					// it, so a null or any other value shows as checked.
					this.chk_State.Checked=true;
                    if (GetReader["State"].ToString() == "0") this.chk_State.Checked = false;
                     
				}
				GetReader.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add Education";
			}
		}

		//年月
		private void init_Date()
		{
			// With current year Y, begin years run Y down to Y-70 (71 items) and end years run Y+5
			// down to Y-70 (76 items), newest first; the end list reaches ahead to allow expected
			// graduation years.
			int intYear=Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
			int intBegin=Convert.ToInt32(DateTime.Now.Year.ToString());
			int intEnd=Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;
			for (int i = intBegin; i >= intYear; i--)
			{
				this.ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			for (int i = intEnd; i >= intYear; i--)
			{
				this.ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			// Months are added as 1 to 12 without leading zeros, and init_Page selects stored
			// months by that text.
			for (int i = 1; i <= 12 ; i++)
			{
				this.ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				this.ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}			
		}

		//专业列表
		private void init_Specialty()
		{
			// Specialties show their enName and carry MID as the value that is saved, in Orderid
			// order.
			string Sql="Select MID,enName From [bst_System_Specialty] Order by Orderid Asc";
			SqlDataReader GetReader;
			GetReader = ClassDB.ReaderRows(Sql);
			while(GetReader.Read())
			{			
				this.ddl_SpecialtyType.Items.Add(new ListItem(GetReader["enName"].ToString(),GetReader["MID"].ToString()));
			}			
			GetReader.Close();		
		}

		//学位列表
		private void init_Degree()
		{
			// Degrees are filled the same way; the saved MID is turned back into a name in the
			// list by System_Degree_Read.
			string Sql="Select MID,enName From [bst_System_Degree] Order by Orderid Asc";
			SqlDataReader GetReader;
			GetReader = ClassDB.ReaderRows(Sql);
			while(GetReader.Read())
			{			
				this.ddl_Degree.Items.Add(new ListItem(GetReader["enName"].ToString(),GetReader["MID"].ToString()));
			}			
			GetReader.Close();		
		}

		private void init_Total()
		{
			string Param_Resid="0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Param_Resid = ClassPubs.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidValue;
			if (!int.TryParse(Param_Resid, out ResidValue)) Param_Resid = "0";
			//用户资料
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}
			String PerId=Session["Perid"].ToString();				
			// Only entries with language "2" for this member and resume are listed; each row is
			// formatted in lit_MyEducate_ItemDataBound during DataBind.
			DataView GetList=ClassRes.Person_Educate_List(PerId,Param_Resid,"2");	
			lit_MyEducate.DataSource=GetList;	
			lit_MyEducate.DataBind();	
			GetList.Dispose();
		}

		protected void lit_MyEducate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows carry a DataItem; header, footer and separator items are skipped.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{	
				System.Web.UI.WebControls.Label lbl_Orderid = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Orderid");
				System.Web.UI.WebControls.Label lbl_Date = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Date");
				System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				//数据项
				string BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();			
				string BeginMonth= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();			
				string EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();			
				string EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();			
				string Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				//序列号
				lbl_Orderid.Text=Convert.ToString( e.Item.ItemIndex + 1 );
				//起止时间
				lbl_Date.Text=BeginYear + "/" + BeginMonth + " - ";
				// An end year of "0" marks an ongoing course: 2015, 9, 0 shows "2015/9 - Present",
				// while an end of 2019/6 shows "2015/9 - 2019/6".
				if(EndYear=="0")
					lbl_Date.Text =lbl_Date.Text +"Present";
				else
					lbl_Date.Text =lbl_Date.Text + EndYear + "/" + EndMonth + "";
				//学位
				lbl_Degree.Text=ClassSystem.System_Degree_Read(Degree,"2");
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Sql;
			string Param_Resid="0";
			DranoVio.Components.ResumeDB GetCom = new DranoVio.Components.ResumeDB();
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Param_Resid = ClassPubs.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidValue;
			if (!int.TryParse(Param_Resid, out ResidValue)) Param_Resid = "0";
			//用户资料
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}		
			String PerId=Session["Perid"].ToString();
			String UserName=Session["perUsername"].ToString();
			// Lang "2" tags the new entry so that the listing and the delete completion check,
			// which both filter on language 2, include it.
			String Param_Lang="2";
			string BeginYear;
			string BeginMonth;
			string EndYear;
			string EndMonth;
			string SchoolName;
			string SchoolPlace;
			string Degree;
			string CertNo;
			string SpecialtyType;
			string Specialty;
			string SpecialtyDesc;
			string State="1";
			BeginYear = ClassPubs.ReplaceString(this.ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth = ClassPubs.ReplaceString(this.ddl_eBeginMonth.SelectedValue.ToString());
			EndYear = ClassPubs.ReplaceString(this.ddl_eEndYear.SelectedValue.ToString());
			EndMonth = ClassPubs.ReplaceString(this.ddl_eEndMonth.SelectedValue.ToString());
			SchoolName = ClassPubs.ReplaceString(this.txt_SchoolName.Text.ToString());
			SchoolPlace = ClassPubs.ReplaceString(this.txt_SchoolPlace.Text.ToString());
			Degree = ClassPubs.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
			CertNo = ClassPubs.ReplaceString(this.txt_CertNo.Text.ToString());
			SpecialtyType=ClassPubs.ReplaceString(this.ddl_SpecialtyType.SelectedValue.ToString());  
			Specialty = ClassPubs.ReplaceString(this.txt_Specialty.Text.ToString());
			// The description goes through ReplaceRichString, while every other field uses
			// ReplaceString.
			SpecialtyDesc = ClassPubs.ReplaceRichString(this.txt_SpecialtyDesc.Text.ToString());
			if(chk_State.Checked==true)
				State="1";
			else
				State="0";

			// The order check is skipped for an ongoing entry (end year "0"). Otherwise all four
			// values must parse as integers for Convert.ToInt32; when the check fails the message
			// is shown and nothing is saved.
			if(EndYear != "0" && ClassPubs.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear),Convert.ToInt32(BeginMonth),Convert.ToInt32(EndYear),Convert.ToInt32(EndMonth))==false)
			{
				this.lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";	
				return;
			}
			// Person_Educate_Add returns "0" on failure; any other value counts as success.
			string strAppend = GetCom.Person_Educate_Add(PerId,UserName,Param_Resid,BeginYear,BeginMonth,EndYear,EndMonth,SchoolName,SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,SpecialtyDesc,Param_Lang,State);
			if (strAppend != "0")
			{
				//修改简历完成度中的学历经验
				Sql = "Update [bst_Person_Resume] Set EnStateEducate=1,UpdateDate=Getdate() Where Perid=" + PerId.ToString() + " And Resid=" + Param_Resid.ToString();
				ClassDB.UpdateData(Sql);
				Sql = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + PerId.ToString() + " And Resid=" + Param_Resid.ToString();
				ClassDB.UpdateData(Sql);					
				//更新简历库的修改时间
				Sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + PerId.ToString();
				ClassDB.UpdateData(Sql);
                //重建静态分页文件
                string mystr = GetCom.Build_HtmlResume(PerId, Param_Resid, pub_Subid);
				//跳转页面
				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}
			else
			{
				this.lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
				return;
			}
		}

		/// <summary>
		/// Saves changes to the entry named by Mid. The number of entries does not change, so
		/// unlike adding, the completion flags are left alone and only the timestamps and static
		/// page are refreshed.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string Sql;
			string Param_Resid="0";
			string Param_Mid="0";
			DranoVio.Components.ResumeDB GetCom = new DranoVio.Components.ResumeDB();
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Param_Resid = ClassPubs.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidValue;
			if (!int.TryParse(Param_Resid, out ResidValue)) Param_Resid = "0";
			if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
			{
				Param_Mid = ClassPubs.ReplaceString(Request.Params["Mid"].ToString());
			}
			int MidValue;
			if (!int.TryParse(Param_Mid, out MidValue)) Param_Mid = "0";
			//用户资料
			if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}		
			String PerId=Session["Perid"].ToString();
			String UserName=Session["perUsername"].ToString();
			string BeginYear;
			string BeginMonth;
			string EndYear;
			string EndMonth;
			string SchoolName;
			string SchoolPlace;
			string Degree;
			string CertNo;
			string SpecialtyType;
			string Specialty;
			string SpecialtyDesc;
			string State="1";
			BeginYear = ClassPubs.ReplaceString(this.ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth = ClassPubs.ReplaceString(this.ddl_eBeginMonth.SelectedValue.ToString());
			EndYear = ClassPubs.ReplaceString(this.ddl_eEndYear.SelectedValue.ToString());
			EndMonth = ClassPubs.ReplaceString(this.ddl_eEndMonth.SelectedValue.ToString());
			SchoolName = ClassPubs.ReplaceString(this.txt_SchoolName.Text.ToString());
			SchoolPlace = ClassPubs.ReplaceString(this.txt_SchoolPlace.Text.ToString());
			Degree = ClassPubs.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
			CertNo = ClassPubs.ReplaceString(this.txt_CertNo.Text.ToString());
			SpecialtyType=ClassPubs.ReplaceString(this.ddl_SpecialtyType.SelectedValue.ToString());  
			Specialty = ClassPubs.ReplaceString(this.txt_Specialty.Text.ToString());
			SpecialtyDesc = ClassPubs.ReplaceRichString(this.txt_SpecialtyDesc.Text.ToString());
			if(chk_State.Checked==true)
				State="1";
			else
				State="0";
	
			// Same date rule as when adding: ongoing entries skip the check, and a failure stops
			// before anything is written.
			if(EndYear != "0" && ClassPubs.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear),Convert.ToInt32(BeginMonth),Convert.ToInt32(EndYear),Convert.ToInt32(EndMonth))==false)
			{
				this.lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";	
				return;
			}
			// The update is keyed by member, resume and Mid; "0" means failure, which is reported
			// in lbl_Error2 instead of lbl_Error.
			string strAppend = GetCom.Person_Educate_Update(PerId,UserName,Param_Resid,Param_Mid,BeginYear,BeginMonth,EndYear,EndMonth,SchoolName,SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,SpecialtyDesc,State);
			if (strAppend != "0")
			{
				//简历修改时间
				Sql = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + PerId.ToString() + " And Resid=" + Param_Resid.ToString();
				ClassDB.UpdateData(Sql);
				//更新简历库的修改时间
				Sql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + PerId.ToString();
				ClassDB.UpdateData(Sql);
                //重建静态分页文件
                string mystr = GetCom.Build_HtmlResume(PerId, Param_Resid, pub_Subid);
				//跳转页面
				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Param_Resid.ToString());
			}
			else
			{
				this.lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
				return;
			}
		}	
	}
}
