/*
 * Lets a signed-in person list, add, edit and delete the education entries of one resume, chosen
 * by the Resid query parameter. On the first request, Page_Load checks the session, reads site
 * settings, binds the existing entries, fills the drop-downs, and then lets Check_Operation act on
 * the Action parameter. Check_Operation either deletes an entry, loads one into pan_Update for
 * editing, or shows pan_Add. Both button handlers read the same form controls, check the date
 * order, save through ResumeDB, refresh resume flags and timestamps, rebuild the HTML resume and
 * redirect back with the same Resid. Every step needs the session values Perid and perUsername.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	public class Res_Resume_EnEducate : System.Web.UI.Page
	{
		/// <summary>
		/// Site name from Page_Initialize; it is only assigned on non-postback requests, so on
		/// postbacks it keeps its default null.
		/// </summary>
		public string pub_WebName;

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
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		/// <summary>
		/// Entry list; each row's number, date range and degree text are filled in by
		/// lit_MyEducate_ItemDataBound.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_MyEducate;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.Label lbl_eDateValid;
		/// <summary>
		/// Receives the start-before-end message from both button handlers when the chosen dates
		/// are out of order.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_DateValid;

		/// <summary>
		/// These helper components are created afresh for each request to this page and hold no
		/// state between requests.
		/// </summary>
		DranoVio.Components.Publics BSPublic		 = new DranoVio.Components.Publics();
		DranoVio.Components.Database BSDatabase   = new DranoVio.Components.Database();
		/// <summary>
		/// Used by lit_MyEducate_ItemDataBound to turn a degree MID into display text;
		/// Page_Initialize uses its own local of the same name instead.
		/// </summary>
		DranoVio.Components.Systems BSSystem	 = new DranoVio.Components.Systems();
		DranoVio.Components.ResumeDB BSResume		 = new DranoVio.Components.ResumeDB();


		#region  ´úÂëÉú³ÉÆ÷Éú³ÉµÄ´úÂë

		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event, so without this call none of
		/// the first-request setup would run.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: ¸Ã µ÷ÓÃÊÇ ASP.NET Web Form ÉèÖÃÆ÷ËùÐèµÄ¡£
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Éè¼ÆÆ÷Ö§³Ö ËùÐèµÄ·½·¨¡ª¡ªÇë²»ÒªÊ¹ÓÃ´úÂë±à¼­Æ÷ÐÞ¸Ä
		/// ´Ë·½·¨µÄÄÚÈÝ¡£
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// Setup runs only on the first request; on postbacks the controls keep their items and
		/// values from view state and the button handlers do the work. The Declare_* calls come
		/// before Check_Operation because it sets SelectedValue on those lists when loading an
		/// entry for editing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Check_Users();
				Page_Initialize();
				Bind_Data();
				Declare_Years();
				Declare_Specialty();
				Declare_Degree();

				Check_Operation();
			}
		}

		/// <summary>
		/// Checks that a user is signed in.
		/// </summary>
		private void Check_Users()
		{
			// Resid is only used here to build the return address for the login page;
			// Response.Redirect ends the request, so nothing after it runs for a signed-out user.
			string Resid="0";//¼òÀúID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=BSPublic.ReplaceString(Request.Params["Resid"].ToString());

			//¼ì²éÓÃ»§½øÈëÈ¨ÏÞ
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		}

		/// <summary>
		/// Keeps only a whole-number id, otherwise "0".
		/// </summary>
		private string SafeId(string value)
		{
			// int.TryParse keeps only whole numbers within Int32 range, e.g. "15" gives "15", " 15
			// " gives "15", "-3" gives "-3", while "abc" or "99999999999" (overflow) give "0".
			int id;
			if (int.TryParse(value, out id))
				return id.ToString();
			return "0";
		}

		/// <summary>
		/// ÏÔÊ¾Ò³Ãæ½Ó¿Ú²ÎÊý¡£
		/// </summary>
		private void Page_Initialize()
		{
			//ÍøÖ·
			int Parentid = 0;//0±íÊ¾ÆðÊ¼µã£¬¶ÔÓÚ½Ó¿Ú2¿ÉÒÔÖ±½ÓÈ¡¶ÔÓ¦´úÂë£¬Îª0±íÊ¾½Ó¿Ú1
			// This local shadows the BSSystem field; Parentid 0 is passed as the string "0".
			DranoVio.Components.Systems BSSystem=new Systems();
			SqlDataReader DR=BSSystem.System_Parameter_Title(Parentid.ToString());
			// When no reader comes back, nothing is checked and pub_WebName stays unset.
			if (DR!=null)
			{
				//¼ì²éÍøÕ¾ÊÇ·ñÔÝÍ£
				if (DR["WebState"].ToString()=="False")
				{
					// A WebState of "False" means the closing text is written out and Response.End
					// stops the request, so the page itself is never rendered.
					Response.Write(DR["CloseInfo"].ToString());
					DR.Close();
					Response.End();
				}

				pub_WebName=DR["WebName"].ToString();//ÍøÕ¾Ãû³Æ

				DR.Close();//¹Ø±ÕÊý¾Ý¼¯¶ÔÏó
			}
		}



		/// <summary>
		/// ÉêÃ÷DropDownListÏîÄ¿
		/// </summary>
		private void Declare_Years()
		{
			// With Y as the current year, the start list runs from Y down to Y-70 (71 items) and
			// the end list from Y+5 down to Y-70 (76 items). Both are newest first, so the first
			// item is the default selection.
			int i;

			//ÆðÊ¼ÄêÏÂÀ­À¸
			int BeginYear = Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int EndYear = Convert.ToInt32(DateTime.Now.Year.ToString());

			//½áÊøÄêÏÂÀ­À¸
			int EndYear2 = Convert.ToInt32(DateTime.Now.Year.ToString())+5;

			//ÆðÊ¼ÄêÆÚ
			for (i=EndYear;i>=BeginYear;i--)
			{             
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}  

			//½áÊøÄêÆÚ
			for (i=EndYear2;i>=BeginYear;i--)
			{             
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			} 

			//Month drop-downs
			for (i=1; i<=12; i++) //ÔÂ
			{
				// Month values are unpadded ("9", not "09"), so values loaded for editing must
				// match this form exactly to be selected.
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));//ÔÂ·ÝÁÐ±í
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));//ÔÂ·ÝÁÐ±í
			}
		}


		/// <summary>
		/// ÉêÃ÷DropDownListÏîÄ¿
		/// </summary>
		private void Declare_Specialty()
		{
			//×¨ÒµÏÂÀ­À¸ - SpecialtyType
			string strSQL="Select MID,enName From [bst_System_Specialty] Order by Orderid Asc";
			// Item text is enName and item value is MID, so Check_Operation selects an entry's
			// stored specialty by its MID. Rows come in Orderid order.
			SqlDataReader DR=BSDatabase.ReaderRows(strSQL);
			while (DR.Read())
			{
				ddl_SpecialtyType.Items.Add(new ListItem(DR["enName"].ToString(),DR["MID"].ToString()));
			}
			DR.Close();
		}

		/// <summary>
		/// ÉêÃ÷DropDownListÏîÄ¿
		/// </summary>
		private void Declare_Degree()
		{
			//Ñ§Àú²ã´ÎÏÂÀ­À¸ - Degree
			string strSQL="Select MID,enName From [bst_System_Degree] Order by Orderid Asc";
			// Same pattern as Declare_Specialty: the degree MID is the item value that
			// Check_Operation and the save handlers use.
			SqlDataReader DR=BSDatabase.ReaderRows(strSQL);
			while (DR.Read())
			{
				ddl_Degree.Items.Add(new ListItem(DR["enName"].ToString(),DR["MID"].ToString()));
			}
			DR.Close();
		}


		/// <summary>
		/// Repeats the session check because the Perid read below needs a session; Redirect ends
		/// the request before a null could be read.
		/// </summary>
		private void Bind_Data()
		{
			string Perid;
			string Resid="0";//¼òÀúID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=BSPublic.ReplaceString(Request.Params["Resid"].ToString());

			//¼ì²éÓÃ»§½øÈëÈ¨ÏÞ
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());

			Perid=Session["Perid"].ToString();
			// The "2" passed here matches the "2" that btn_Submit_Click passes when adding, and
			// the Lang=2 filter used after a delete.
			DataView DV=BSResume.Person_Educate_List(Perid,Resid,"2");
			lit_MyEducate.DataSource=DV;
			lit_MyEducate.DataBind();
			DV.Dispose();//ÊÍ·ÅDataView×ÊÔ´
		}

		/// <summary>
		/// Formats each data row of the list; header, footer and other item types are left alone.
		/// </summary>
		protected void lit_MyEducate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)//ÐÐÏÔÊ¾ÑùÊ½
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Date=(Label)e.Item.FindControl("lbl_Date");
				Label lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");

				// Columns are read by position (3–6 and 8), so this depends on the column order
				// returned by Person_Educate_List; reordering those columns would put the wrong
				// values in the labels.
				string BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string DegreeMid=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				// ItemIndex starts at 0, so the shown numbering starts at 1.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
				lbl_Date.Text=BeginYear+("/")+BeginMonth+" - ";
				// Example: 2001, 9, 2005, 6 gives "2001/9 - 2005/6"; a stored EndYear of "0" gives
				// "2001/9 - Present" and ignores EndMonth.
				if (EndYear=="0")
					lbl_Date.Text+="Present";
				else
					lbl_Date.Text+=EndYear+"/"+EndMonth+"";

				lbl_Degree.Text=BSSystem.System_Degree_Read(DegreeMid,"2");
			}
		}

		/// <summary>
		/// ¼òÀú²Ù×÷µÄ¼ì²éÅÐ¶Ï
		/// </summary>
		private void Check_Operation()
		{
			// Resid and Mid go through SafeId, so only whole numbers reach the SQL text built
			// below. Action is matched case-sensitively against "delete" and "update"; anything
			// else shows the add panel.
			string strSQL;

			string Resid="0";//¼òÀúID
			string Mid="0";//ÃèÊöID
			string Action="";//²Ù×÷
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=SafeId(BSPublic.ReplaceString(Request.Params["Resid"].ToString()));
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid=SafeId(BSPublic.ReplaceString(Request.Params["Mid"].ToString()));
			if(Request.Params["Action"]!=null)
				Action=Request.Params["Action"].ToString();

			//¼ì²éÓÃ»§½øÈëÈ¨ÏÞ
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();

			//È·ÈÏ¸Ã¼òÀúÊôÓÚµ±Ç°ÓÃ»§
			strSQL="Select Resid From [bst_Person_Resume] Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
			if (!BSDatabase.ReaderFlag(strSQL))
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}

			//ÓÐ²Ù×÷£¨É¾³ý£©----------------------------------------------------------------
			if(Action=="delete")
			{
				// Only a return of "1" counts as success; on any other value the bookkeeping is
				// skipped but the redirect below still happens.
				string strReturn=BSResume.Person_Educate_Delete(Perid,Resid,Mid);
				if (strReturn=="1")
				{
					//¼ì²éÊÇ·ñÓÐÓÐÐ§ÊýÊý¾Ý
					strSQL="Select Mid From [bst_Person_Educate] Where Lang=2 And Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
					// If no Lang=2 entries remain, the education flag is cleared first and the
					// level is recomputed afterwards, so the sum sees the new 0. For example,
					// flags 1,1,1,1,0 (Basic, Educate, Appraise, WishJob, Work) drop from 4 to 3.
					if (!BSDatabase.ReaderFlag(strSQL))
					{
						//Èç¹ûÃ»ÓÐ£¬·ÅÆú¸Ã¼òÀú
						strSQL="Update [bst_Person_Resume] Set EnStateEducate=0 Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
						BSDatabase.UpdateData(strSQL);
					
						//¸üÐÂ¼òÀú×ÛºÏÖÊÁ¿
						strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
						BSDatabase.UpdateData(strSQL);
					}
					//¸üÐÂ¼òÀúÊ±¼ä
					strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
					BSDatabase.UpdateData(strSQL);
					//¸üÐÂ¸öÈË¼òÀú¸üÐÂÊ±¼ä
					strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString()+"";
					BSDatabase.UpdateData(strSQL);

					//Regenerate the static resume
					string strReact=BSResume.Build_HtmlResume(Perid,Resid,"0");
				}
				//ÏÔÊ¾Ìí¼ÓÑ¡Ïî-------------------------------
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			else if(Action=="update")//ÏÔÊ¾¸üÐÂÑ¡Ïî------------------------------------------
			{
				// Switches to the edit panel, so btn_Update_Click and not btn_Submit_Click handles
				// the next postback.
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit Education";//²Ù×÷
			
				// When no row matches Perid, Resid and Mid, the edit panel still shows but its
				// fields keep their defaults.
				SqlDataReader DR=BSResume.Person_Educate_Read(Perid,Resid,Mid);
				if(DR.Read()==true)
				{
					string BeginYear=DR["BeginYear"].ToString();
					string BeginMonth=DR["BeginMonth"].ToString();
					string EndYear=DR["EndYear"].ToString();
					string EndMonth=DR["EndMonth"].ToString();
					string SpecialtyType=DR["SpecialtyType"].ToString();
					string Degree=DR["Degree"].ToString();

					// DBNull.Value.ToString() is the empty string, so these checks skip NULL or
					// empty columns and leave the list on its first item.
					if (BeginYear!=DBNull.Value.ToString())
						ddl_eBeginYear.SelectedValue=BeginYear;
					if (BeginMonth!=DBNull.Value.ToString())
						ddl_eBeginMonth.SelectedValue=BeginMonth;
					if (EndYear!=DBNull.Value.ToString())
						ddl_eEndYear.SelectedValue=EndYear;
					if (EndMonth!=DBNull.Value.ToString())
						ddl_eEndMonth.SelectedValue=EndMonth;
					txt_SchoolName.Text=DR["SchoolName"].ToString();
					txt_SchoolPlace.Text=DR["SchoolPlace"].ToString();
					if (SpecialtyType!=DBNull.Value.ToString())
						ddl_SpecialtyType.SelectedValue=SpecialtyType;
					if (Degree!=DBNull.Value.ToString())
						ddl_Degree.SelectedValue=Degree;
					txt_Specialty.Text=DR["Specialty"].ToString();
					txt_SpecialtyDesc.Text=DR["SpecialtyDesc"].ToString();
					txt_CertNo.Text=DR["CertNo"].ToString();
					// Only a stored State of "0" leaves the box unchecked; any other value,
					// including empty, checks it.
					chk_State.Checked=true;//ÏÔÊ¾
					if (DR["State"].ToString()=="0") chk_State.Checked=false;

					DR.Close();//¹Ø±ÕÊý¾Ý¼¯¶ÔÏó
				}
			}
			else//ÏÔÊ¾Ìí¼ÓÑ¡Ïî-------------------------------
			{
				// Default view for a missing or unknown Action: the add form.
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add Education";//²Ù×÷
			}
		}

		/// <summary>
		/// Add operation
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//¼òÀúÉú³ÉHTML
			string IsHTML="0";//0/1
			// IsHTML "0" is passed to Build_HtmlResume after a successful save.
			string strReturn,strSQL;

			string Resid="0";//¼òÀúID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=SafeId(BSPublic.ReplaceString(Request.Params["Resid"].ToString()));

			//¼ì²éÓÃ»§½øÈëÈ¨ÏÞ
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();

			string BeginYear=BSPublic.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			string BeginMonth=BSPublic.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			string EndYear=BSPublic.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			string EndMonth=BSPublic.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			string SchoolName=BSPublic.ReplaceString(txt_SchoolName.Text.ToString());
			string SchoolPlace=BSPublic.ReplaceString(txt_SchoolPlace.Text.ToString());
			string Degree=BSPublic.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string CertNo=BSPublic.ReplaceString(txt_CertNo.Text.ToString());
			string SpecialtyType=BSPublic.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			string Specialty=BSPublic.ReplaceString(txt_Specialty.Text.ToString());
			// The description goes through ReplaceRichString, while every other field uses
			// ReplaceString.
			string SpecialtyDesc=BSPublic.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
			string State="1";
			if (!chk_State.Checked) State="0";

			//ÈÕÆÚ¼ì²é
			if (EndYear!="0" && !BSPublic.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear),Convert.ToInt32(BeginMonth),Convert.ToInt32(EndYear),Convert.ToInt32(EndMonth)))
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
			else
			{
				// "2" sits in the same argument position that the list call in Bind_Data fills
				// with "2". A return of "0" means the add failed.
				strReturn=BSResume.Person_Educate_Add(Perid,perUsername,Resid,BeginYear,BeginMonth,EndYear,
					EndMonth,SchoolName,SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,
					SpecialtyDesc,"2",State);
				if (strReturn!="0")
				{
					// The flag is set before the level is summed so the new entry counts. For
					// example, flags Basic 1, Educate 0→1, Appraise 0, WishJob 1, Work 1 give a
					// level of 4.
					strSQL="Update [bst_Person_Resume] Set EnStateEducate=1,UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
					BSDatabase.UpdateData(strSQL);
					
					//¸üÐÂ¼òÀú×ÛºÏÖÊÁ¿
					strSQL="Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
					BSDatabase.UpdateData(strSQL);
				
					strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString()+"";
					BSDatabase.UpdateData(strSQL);

					//Regenerate the static resume
					string strReact=BSResume.Build_HtmlResume(Perid,Resid,IsHTML);

					// Redirecting to the plain Resid address reloads the list with the new entry
					// and shows the add form again.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}

		/// <summary>
		/// ¸üÐÂ²Ù×÷
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			//¼òÀúÉú³ÉHTML
			string IsHTML="0";//0/1
			// Follows the same path as btn_Submit_Click but saves into the existing entry named by
			// Mid.
			string strReturn,strSQL;

			string Resid="0";//¼òÀúID
			string Mid="0";//ÃèÊöID
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				Resid=SafeId(BSPublic.ReplaceString(Request.Params["Resid"].ToString()));
			// Mid comes from the query string the edit link opened with; the posted form keeps
			// that URL.
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				Mid=SafeId(BSPublic.ReplaceString(Request.Params["Mid"].ToString()));

			//¼ì²éÓÃ»§½øÈëÈ¨ÏÞ
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
		
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();

			string BeginYear=BSPublic.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			string BeginMonth=BSPublic.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			string EndYear=BSPublic.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			string EndMonth=BSPublic.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			string SchoolName=BSPublic.ReplaceString(txt_SchoolName.Text.ToString());
			string SchoolPlace=BSPublic.ReplaceString(txt_SchoolPlace.Text.ToString());
			string Degree=BSPublic.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string CertNo=BSPublic.ReplaceString(txt_CertNo.Text.ToString());
			string SpecialtyType=BSPublic.ReplaceString(ddl_SpecialtyType.SelectedValue.ToString());
			string Specialty=BSPublic.ReplaceString(txt_Specialty.Text.ToString());
			string SpecialtyDesc=BSPublic.ReplaceRichString(txt_SpecialtyDesc.Text.ToString());
			string State="1";
			if (!chk_State.Checked) State="0";

			//ÈÕÆÚ¼ì²é
			if (EndYear!="0" && !BSPublic.BeginAndEndDate_Validator(Convert.ToInt32(BeginYear),Convert.ToInt32(BeginMonth),Convert.ToInt32(EndYear),Convert.ToInt32(EndMonth)))
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
			else
			{
				strReturn=BSResume.Person_Educate_Update(Perid,perUsername,Resid,Mid,BeginYear,BeginMonth,EndYear,EndMonth,SchoolName,
					SchoolPlace,Degree,CertNo,SpecialtyType,Specialty,SpecialtyDesc,State);
				// Editing leaves the entry count unchanged, so only the timestamps are refreshed
				// and the education flag and level are left as they are.
				if (strReturn!="0")
				{
					//¸üÐÂ¼òÀúÊ±¼ä
					strSQL="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
					BSDatabase.UpdateData(strSQL);

					strSQL="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+Perid.ToString()+"";
					BSDatabase.UpdateData(strSQL);
				
					//Regenerate the static resume
					string strReact=BSResume.Build_HtmlResume(Perid,Resid,IsHTML);
					
					// Redirecting drops Action and Mid, so the page returns to the add form with
					// the refreshed list.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else
					lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
	}
}
