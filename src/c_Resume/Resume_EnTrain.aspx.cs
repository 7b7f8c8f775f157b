/*
 * A logged-in person uses this page to list, add, edit and delete training entries on one of their
 * resumes, chosen by the Resid query parameter and, for a single entry, by Mid. Page_Load needs a
 * Subid session value. On first load it checks the login, reads site parameters, fills the date
 * lists and binds the existing entries, then acts on the Action parameter. On postback the two
 * button handlers read the same parameters and session values again and validate the dates. They
 * then write through ResumeDB, touch the resume and account timestamps, rebuild the HTML resume
 * and redirect back with the same Resid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Xml.Xsl;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Resume_EnTrain : System.Web.UI.Page
	{
		/// <summary>
		/// Filled from the WebName column of the site parameter row in Load_VisitParameter.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Set from Session["Subid"] on every request before the postback check, so the button
		/// handlers can pass it to Build_HtmlResume.
		/// </summary>
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_MyTrain;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
		protected System.Web.UI.WebControls.TextBox txt_TrainName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainName;
		protected System.Web.UI.WebControls.TextBox txt_TrainPlace;
		protected System.Web.UI.WebControls.TextBox txt_LessonName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonName;
		protected System.Web.UI.WebControls.TextBox txt_CertName;
		protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		
		/// <summary>
		/// Shows the date-order message set by both button handlers; when it is set, nothing is
		/// saved.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		
		/// <summary>
		/// Helper objects created for each page instance. List_MyTrain and btn_Update_Click use
		/// resobj, while Begin_Action and btn_Submit_Click create their own ResumeDB.
		/// </summary>
		private Publics utilobj = new Publics();
		private Database dbobj = new Database();
		private Systems myobj = new Systems();
		private ResumeDB resobj = new ResumeDB();

		#region "============ Load_Page ============"
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so without a Subid none of the loading
			// below runs.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				
				// Runs only on the first request. On postback the list items and entries come from
				// view state. Load_DropList_Date must come before Begin_Action, because the update
				// action sets SelectedValue on lists that need their items already present.
				if (!Page.IsPostBack)    
				{
					Load_VisitState();
					Load_VisitParameter();
					Load_DropList_Date();
					List_MyTrain();
					Begin_Action();
				}
			}
		}
		#endregion
		
		#region "Load_VisitState--访问可用性状态 "
		/// <summary>
		/// Sends a visitor with no Perid or perUsername in session to the login page, with a return
		/// URL that points back here with the same Resid.
		/// </summary>
		private void Load_VisitState()
		{
			
			// Defaults to "0" so the return URL still carries a Resid when the parameter is
			// missing or empty.
			string addfavorid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				addfavorid = utilobj.ReplaceString(Request.Params["Resid"].ToString());
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+addfavorid.ToString());
		}
		#endregion
		
		
		#region "Load_VisitParameter--访问网站参数 "
		private void Load_VisitParameter()
		{
			Systems myobj = new Systems();
			SqlDataReader dr=myobj.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
			  // When the site is marked closed, the close notice is written and Response.End stops
			  // the request, so Page_Load's later loading steps do not run.
			  if(dr["WebState"].ToString()=="False") {
			    Response.Write(dr["CloseInfo"].ToString());
				dr.Close();
				Response.End();			  
			  }
				
				pub_WebName = dr["WebName"].ToString();
				
				// On this path the reader is closed here. The closed-site path above closes it
				// before Response.End.
				dr.Close();
			}
		}
		#endregion

		#region "Web Form Designer generated code 设计器产生的代码"
		/// <summary>
		/// InitializeComponent wires Page_Load to the Load event before base.OnInit runs.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region "IsNumericId--编号校验 "
		/// <summary>
		/// True only for a non-empty string made wholly of ASCII digits: "123" passes, while "12a",
		/// "-5" and "" fail. There is no length limit. Callers reset Resid and Mid to "0" when this
		/// fails, before either value is placed into query text.
		/// </summary>
		private static bool IsNumericId(string value)
		{
			if(value==null || value=="")
				return false;
			foreach(char ch in value)
			{
				if(ch<'0' || ch>'9')
					return false;
			}
			return true;
		}
		#endregion

		#region "Begin_Action--起始操作 "
		/// <summary>
		/// Reads Resid, Mid and Action, confirms that the resume belongs to the session's Perid,
		/// then deletes an entry, prefills the edit panel or shows the add panel.
		/// </summary>
		private void Begin_Action()
		{

			string mysql=pub_Subid;

			string Flag,Perid,Perusername,action;	
			
			string Resid="0";
			string Mid="0";
			action="" ;
			
			ResumeDB myresobj=new ResumeDB();
			
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = utilobj.ReplaceString(Request.Params["Resid"].ToString());
			// The check runs on the value after ReplaceString, so any non-digit input becomes "0"
			// before the ownership query.
			if(!IsNumericId(Resid))
				Resid="0";
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid = utilobj.ReplaceString(Request.Params["Mid"].ToString());
			if(!IsNumericId(Mid))
				Mid="0";
			if(Request.Params["Action"]!=null)
				action=Request.Params["Action"].ToString();
			
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			
			Perid=Session["Perid"].ToString();
			Perusername=Session["perUsername"].ToString();
			
			// If no resume row matches both this Perid and this Resid, the user goes to the error
			// page and nothing further is done.
			mysql="Select Resid From [bst_Person_Resume] Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
			if(!dbobj.ReaderFlag(mysql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
			
			if(action=="delete")
			{
				// Only a Flag of "1" triggers the follow-up updates; any other result still falls
				// through to the redirect below.
				Flag=myresobj.Person_Train_Delete(Perid,Resid,Mid);
				if(Flag=="1")
				{
					// If no Lang=2 training rows remain for the resume after the delete,
					// EnStateTrain is cleared to 0. btn_Submit_Click sets it back to 1 on every
					// successful add.
					mysql="Select Mid From [bst_Person_Train] Where Lang=2 And Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
					if(!dbobj.ReaderFlag(mysql))
					{
						mysql="Update [bst_Person_Resume] Set EnStateTrain=0 Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
						dbobj.UpdateData(mysql);
					}
					
					mysql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
					dbobj.UpdateData(mysql);
					mysql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString();
					dbobj.UpdateData(mysql);

					// Rebuilds the HTML resume for this person, resume and Subid so it reflects
					// the deletion.
					string resumeFile = myresobj.Build_HtmlResume(Perid, Resid, pub_Subid);
				}
				
				// The redirect keeps only Resid and drops Action and Mid, so reloading the page
				// does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			else if(action=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				
				lbl_Operate.Text="Edit Training";
				
				// If no row matches Perid, Resid and Mid, the edit panel still shows, with empty
				// fields and the default selections.
				SqlDataReader dr = myresobj.Person_Train_Read(Perid, Resid, Mid);
			
				if (dr.Read()) {
					string eBeginYear = dr["BeginYear"].ToString();
					string eBeginMonth = dr["BeginMonth"].ToString();
					string eEndYear = dr["EndYear"].ToString();
					string eEndMonth = dr["EndMonth"].ToString();
					
					// DBNull.Value.ToString() is the empty string, so a null column leaves the
					// list on its default selection instead of assigning an empty value.
					if(eBeginYear!=System.DBNull.Value.ToString()) ddl_eBeginYear.SelectedValue = eBeginYear;
					if(eBeginMonth!=System.DBNull.Value.ToString()) ddl_eBeginMonth.SelectedValue = eBeginMonth;
					if(eEndYear!=System.DBNull.Value.ToString()) ddl_eEndYear.SelectedValue = eEndYear;
					if(eEndMonth!=System.DBNull.Value.ToString()) ddl_eEndMonth.SelectedValue = eEndMonth;

					txt_TrainName.Text=dr["TrainName"].ToString();
					txt_TrainPlace.Text=dr["TrainPlace"].ToString();
					txt_LessonName.Text=dr["LessonName"].ToString();
					txt_CertName.Text=dr["CertName"].ToString();
					txt_TrainDesc.Text=dr["TrainDesc"].ToString();
					
					// The box stays checked for any State value except "0".
					chk_State.Checked=true;
					if(dr["State"].ToString()=="0") chk_State.Checked=false;
				}
				dr.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				
				lbl_Operate.Text="Add Training";
			}
		}
		#endregion
		
		#region "Load_DropList_Date--加载下拉列表 "
		/// <summary>
		/// The year lists run from the current year Y down to Y-70, 71 items each, newest first.
		/// The month lists hold 1 to 12, with text equal to value.
		/// </summary>
		private void Load_DropList_Date()
		{
			int y1=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int y2=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=y2;i>=y1;i--)
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			
			for(int i=1;i<=12;i++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion
		
		#region "List_MyTrain--我的培训 "
		private void List_MyTrain()
		{
			string Perid;
			
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = utilobj.ReplaceString(Request.Params["Resid"].ToString());
			
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			
			Perid=Session["Perid"].ToString();
			
			if(!IsNumericId(Resid))
				Resid="0";
			DataView dv =resobj.Person_Train_List(Perid,Resid,"2");
			lit_MyTrain.DataSource=dv;
			lit_MyTrain.DataBind();
			// Disposal comes after DataBind, which has already built the list items from the view.
			dv.Dispose();
		}
		/// <summary>
		/// For each data row, numbers the entry from 1 and formats its period. Columns 3 to 6 are
		/// read by position, so the list query must keep begin year, begin month, end year and end
		/// month in those slots. For example, 2015, 3, 0 gives "2015/3 - Present", and 2015, 3,
		/// 2016, 7 gives "2015/3 - 2016/7".
		/// </summary>
		protected void lit_MyTrain_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row and are skipped.
			if( e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Date=(Label)e.Item.FindControl("lbl_Date");
				
				string beginyear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string beginmonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string endyear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string endmonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
				lbl_Date.Text=beginyear+"/"+beginmonth+" - ";
				if(endyear=="0")
					lbl_Date.Text+="Present";
				else
					lbl_Date.Text+=endyear+"/"+endmonth+"";
				
			}
		}
		#endregion
		
		#region "btn_Submit_Click 添加培训事件 "
		/// <summary>
		/// Adds a new entry from the add panel, after the same parameter and session checks that
		/// Begin_Action makes.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string mysql=pub_Subid;
			string Flag,Perid,Perusername;
			string Resid="0";
			// Passed as the state argument to Person_Train_Add; the update path takes no such
			// argument.
			string state="2";
			string eBeginYear,eBeginMonth,eEndYear,eEndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,chkst;
			ResumeDB obj=new ResumeDB();

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = utilobj.ReplaceString(Request.Params["Resid"].ToString());
			if(!IsNumericId(Resid))
				Resid="0";
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());

			Perid=Session["Perid"].ToString();
			Perusername=Session["perUsername"].ToString();

			eBeginYear=utilobj.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			eBeginMonth=utilobj.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			eEndYear=utilobj.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			eEndMonth=utilobj.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			TrainName=utilobj.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace=utilobj.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName=utilobj.ReplaceString(txt_LessonName.Text.ToString());
			CertName=utilobj.ReplaceString(txt_CertName.Text.ToString());
			// The description goes through ReplaceRichString, while the other fields use
			// ReplaceString.
			TrainDesc=utilobj.ReplaceRichString(txt_TrainDesc.Text.ToString());
			
			chkst="1";
			if(!chk_State.Checked)
			{
				chkst="0";

			}
			
			// An end year of "0" skips the range check. Otherwise all four selected values are
			// converted to integers and passed to BeginAndEndDate_Validator, and a false result
			// shows the message and saves nothing.
			if(eEndYear!="0" && !utilobj.BeginAndEndDate_Validator(
			Convert.ToInt32(eBeginYear),Convert.ToInt32(eBeginMonth),Convert.ToInt32(eEndYear),Convert.ToInt32(eEndMonth))) 
					lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
			else
			{
				Flag=obj.Person_Train_Add(Perid,Perusername,Resid,eBeginYear,eBeginMonth,eEndYear,eEndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,state,chkst);
				
				// Person_Train_Add signals failure with "0"; any other value counts as success.
				if(Flag!="0")
				{
					// One statement both marks the resume as having training entries and updates
					// its UpdateDate.
					mysql="Update [bst_Person_Resume] Set EnStateTrain=1,UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
					dbobj.UpdateData(mysql);
					mysql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString();
					dbobj.UpdateData(mysql);

					string resumeFile = obj.Build_HtmlResume(Perid, Resid, pub_Subid);

					// The redirect reloads the list, and because no Action is present the add
					// panel shows again.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";

			}
		}
		#endregion

		#region "btn_Update_Click 修改培训事件 "
		/// <summary>
		/// Saves changes to the entry chosen by Mid. It mirrors btn_Submit_Click, but it passes no
		/// state argument and leaves EnStateTrain unchanged.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string mysql=pub_Subid;
			string Flag,Perid,Perusername;
			string Resid="0";
			string Mid="0";
			string eBeginYear,eBeginMonth,eEndYear,eEndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,chkst;

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid = utilobj.ReplaceString(Request.Params["Resid"].ToString());
			if(!IsNumericId(Resid))
				Resid="0";
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid = utilobj.ReplaceString(Request.Params["Mid"].ToString());
			if(!IsNumericId(Mid))
				Mid="0";
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());

			Perid=Session["Perid"].ToString();
			Perusername=Session["perUsername"].ToString();

			eBeginYear=utilobj.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			eBeginMonth=utilobj.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			eEndYear=utilobj.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			eEndMonth=utilobj.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			TrainName=utilobj.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace=utilobj.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName=utilobj.ReplaceString(txt_LessonName.Text.ToString());
			CertName=utilobj.ReplaceString(txt_CertName.Text.ToString());
			TrainDesc=utilobj.ReplaceRichString(txt_TrainDesc.Text.ToString());
			
			chkst="1";
			if(!chk_State.Checked)
			{
				chkst="0";

			}
			
			if(eEndYear!="0" && !utilobj.BeginAndEndDate_Validator(
			Convert.ToInt32(eBeginYear),Convert.ToInt32(eBeginMonth),Convert.ToInt32(eEndYear),Convert.ToInt32(eEndMonth))) 
					lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
			else
			{
				Flag=resobj.Person_Train_Update(Perid,Perusername,Resid,Mid,eBeginYear,eBeginMonth,eEndYear,eEndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,chkst);
				
				if(Flag!="0")
				{
					mysql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString();
					dbobj.UpdateData(mysql);
					mysql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString();
					dbobj.UpdateData(mysql);

					string resumeFile = resobj.Build_HtmlResume(Perid, Resid, pub_Subid);

					// The redirect drops Action=update and Mid, so the page comes back with the
					// add panel and the refreshed list.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else
				lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";

			}
		}
		#endregion
	}
}
