/*
 * Lets a signed-in person list, add, edit and delete the English IT skill entries (data language
 * "2") of one of their resumes, chosen by the Resid query parameter. Page_Load requires a Subid in
 * session. On first load it checks the person login and the site state, binds the skill list and
 * the top-level skill types, and hooks client-side scripts to the two dropdowns. Operate then
 * picks delete, edit or add mode from the Action parameter. A request carrying skillid gets only a
 * plain-text list of child skills, and the response ends there. The two save buttons write through
 * ResumeDB, refresh the update stamps and rebuild the HTML resume, then redirect back to the page
 * with the same Resid.
 */
namespace DranoVio.c_Resume
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Res_Resume_EnItSkill : System.Web.UI.Page
	{

		/// <summary>
		/// Site name, filled by Read_WebTitle from the system parameters for the current Subid.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] in Page_Load on every request. Read_WebTitle and each
		/// Build_HtmlResume call use it.
		/// </summary>
		public string pub_Subid;
		
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyItSkill;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillType;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillName;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillType;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UseMonth;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_UseMonth;
		/// <summary>
		/// Both save handlers read the skill name from this hidden field, not from ddl_SkillName.
		/// The onchange script added in Page_Load keeps it in step with the dropdown, and Operate
		/// sets it in edit mode.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SkillName;
		protected System.Web.UI.WebControls.TextBox txt_UseMonth;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		
		DranoVio.Components.Publics			obj_Publics=new DranoVio.Components.Publics();
		DranoVio.Components.Database			obj_Database=new DranoVio.Components.Database();
		DranoVio.Components.Systems			obj_Systems=new DranoVio.Components.Systems();
		DranoVio.Components.ResumeDB			obj_ResumeDB=new DranoVio.Components.ResumeDB();
		

		/// <summary>
		/// The ViewState value wins over the request value so that a value stored by the setter
		/// survives postbacks. Returns "" when neither holds a non-empty value, and Page_Load
		/// treats "" as no skill-list request.
		/// </summary>
		private string skillid
		{
			get
			{
				if(ViewState["skillid"]!=null && ViewState["skillid"].ToString()!="")
				{
					return ViewState["skillid"].ToString(); 
				}
				else if(Request["skillid"]!=null && Request["skillid"].ToString()!="")
				{
					return Request["skillid"].ToString();
				}
				else
				{
					return "";
				}
			}

			set
			{
				ViewState["skillid"] = value;
			}
		}

		/// <summary>
		/// Returns the Resid parameter as normalized long text, for example "007" gives "7".
		/// Returns "0" when the parameter is missing or does not parse, for example "12abc".
		/// </summary>
		private String Read_Resid()
		{
			long l_Resid;
			if (Request.Params["Resid"] !=null && long.TryParse(Request.Params["Resid"].ToString(), out l_Resid))
			{
				return l_Resid.ToString();
			}
			return "0";
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect without an endResponse argument ends the request, so nothing below
			// runs for a visitor without a Subid.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				
				if (!Page.IsPostBack)
				{
					OpenWin_Person();
					Read_WebTitle();
					ResumeContent();
					Bind_Type_1();
					ddl_SkillType.Attributes.Add("onchange","XmlPost_Skill(this);");
					ddl_SkillName.Attributes.Add("onchange","javascript:document.Form1.hid_SkillName.value=this.options[this.selectedIndex].value;");
				}


				// Runs on postbacks too. With a skillid, Bind_ToType_Content ends the response, so
				// Operate and the button handlers never run for that request.
				if (skillid !="")
				{
					Bind_ToType_Content(skillid);
				}
				else
				{
					// With no skillid, the name dropdown starts with a single placeholder whose
					// value is 1000. Operate replaces its items in edit mode.
					ddl_SkillName.Items.Add(new ListItem("Please Select","1000"));
				}

				
				if (!Page.IsPostBack){Operate();}
				
			
			}
		}


		#region OpenWin_Person
		/// <summary>
		/// Sends anyone lacking Perid or perUsername in session to the person login, with a return
		/// URL back to this page. For example, Resid=5 gives Prevurl=&lt;current path&gt;?Resid=5,
		/// and a missing Resid gives Resid=0.
		/// </summary>
		private void OpenWin_Person() 
		{  
			String S_Resid="0";
			if (Request.Params["Resid"] !=null && Request.Params["Resid"].ToString()!="")
			{
				S_Resid = obj_Publics.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}
		}
		#endregion
		
		
		#region Read_WebTitle
		/// <summary>
		/// Closes the site when the WebState column reads "False": it writes CloseInfo and calls
		/// Response.End, closing the reader first so it is released on both paths.
		/// </summary>
		private void Read_WebTitle() 
		{  
			DranoVio.Components.Systems cls_Systems  = new DranoVio.Components.Systems();

			System.Data.SqlClient.SqlDataReader dr_open = cls_Systems.System_Parameter_Title(pub_Subid);
			if (dr_open!=null)
			{
				if(dr_open["WebState"].ToString()=="False")
				{
					Response.Write(dr_open["CloseInfo"].ToString());
					dr_open.Close();
					Response.End();
				}
				pub_WebName  = dr_open["WebName"].ToString();
				dr_open.Close();
			}
		}
		#endregion

		#region Web Form Designer
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region Operate
		/// <summary>
		/// Runs only on first load. Mid names the skill record and defaults to "0"; Action selects
		/// delete, update, or any other value for add mode.
		/// </summary>
		private void Operate()
		{
			String S_Subid = pub_Subid;
			String S_sqlstr,S_Mid;

			String S_Action = "";
			String S_Perid,S_perUsername,S_Resid="0";
			String retval,S_IsState;

			String S_Mastery;
				

			S_Resid = Read_Resid();
			if (Request.Params["Mid"] !=null && Request.Params["Mid"].ToString()!="")
			{
				S_Mid = obj_Publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			else
			{
				S_Mid = "0";
			}
			if (Request.Params["Action"] !=null)
			{
				S_Action = Request.Params["Action"].ToString();
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}

			

			S_Perid = Session["Perid"].ToString();
			S_perUsername = Session["perUsername"].ToString();
			
			// The resume must belong to the session's Perid. Otherwise the visitor goes to the
			// error page with Param=1001, and no delete or edit happens.
			S_sqlstr = "Select Resid From [bst_Person_Resume] Where Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
			if (!obj_Database.ReaderFlag(S_sqlstr))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}


			// A delete counts as done only when ResumeDB returns "1". EnStateIt is cleared only
			// when no Lang=2 IT skill row is left for this resume. The redirect runs whatever the
			// result and drops Action, so reloading the page cannot repeat the delete.
			if (S_Action=="delete")
			{

				retval = obj_ResumeDB.Person_ItSkill_Delete(S_Perid,S_Resid,S_Mid);
				if (retval=="1")
				{
					S_sqlstr = "Select Mid From [bst_Person_ItSkill] Where Lang=2 And Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
					
					if(!obj_Database.ReaderFlag(S_sqlstr))
					{
						S_sqlstr = "Update [bst_Person_Resume] Set EnStateIt=0 Where Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
						obj_Database.UpdateData(S_sqlstr);
					}

					S_sqlstr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
					obj_Database.UpdateData(S_sqlstr);

					S_sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +"";
					obj_Database.UpdateData(S_sqlstr);

                    string strHtml = obj_ResumeDB.Build_HtmlResume(S_Perid, S_Resid, S_Subid);
				}

				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}
			else if (S_Action=="update")
			{
				pan_Add.Visible = false;
				pan_Update.Visible = true;
				lbl_Operate.Text = "Edit It Skills";


				// Edit mode copies the stored record into the update panel's controls. When no row
				// matches, the controls keep their defaults.
				System.Data.SqlClient.SqlDataReader dr_open = obj_ResumeDB.Person_ItSkill_Read(S_Perid,S_Resid,S_Mid);
				if(dr_open.Read())
				{
					
                    String strTypeid = dr_open["SkillType"].ToString();
                    String strClassid = dr_open["SkillName"].ToString();
					
					// DBNull.Value.ToString() is the empty string, so this skips the type when the
					// column is NULL or blank.
					if (strTypeid !=DBNull.Value.ToString())
					{
						ddl_SkillType.SelectedValue = strTypeid;

						// The name list is rebuilt for the stored type, because the list from
						// Page_Load holds only the placeholder.
						ddl_SkillName.Items.Clear();
						S_sqlstr = "Select Mid,enName From [bst_System_ItSkill] Where Parentid="+ strTypeid +" Order by Orderid Asc";
						System.Data.SqlClient.SqlDataReader dr_Skill  = obj_Database.ReaderRows(S_sqlstr);
						
						while(dr_Skill.Read())
						{
							ddl_SkillName.Items.Add(new ListItem("- " + dr_Skill["enName"].ToString(), dr_Skill["Mid"].ToString()));
						}
						dr_Skill.Close();

						if (strClassid !=DBNull.Value.ToString())
						{
							// SelectedValue is set only when the stored name exists among the
							// options, since assigning a value not in the list throws. The hidden
							// field gets the same value, so saving without touching the dropdown
							// keeps the skill.
							for (int l=0;l<ddl_SkillName.Items.Count;l++)
							{
								if(ddl_SkillName.Items[l].Value.ToString()==strClassid)
								{
									ddl_SkillName.SelectedValue =strClassid;

									hid_SkillName.Value =strClassid;
								}
							}
						}
					}




					S_Mastery = dr_open["Mastery"].ToString();
					if (S_Mastery !=DBNull.Value.ToString())
					{
						ddl_Mastery.SelectedValue = S_Mastery.ToString();
					}

					txt_UseMonth.Text = dr_open["UseMonth"].ToString();

					// Only a State of exactly "0" unchecks the box. Any other value, blank
					// included, leaves it checked.
					chk_State.Checked = true;
					S_IsState = dr_open["State"].ToString();
					if (S_IsState=="0")
					{
						chk_State.Checked = false;
					}

				}
				dr_open.Close();

			}

			else
			{
				pan_Add.Visible = true;
				pan_Update.Visible = false;
				lbl_Operate.Text = "Add It Skills";
			}
		}
		#endregion





		#region Bind_Type_1
		/// <summary>
		/// Binds the top-level skill types, the rows with Parentid=0 in Orderid order, with Mid as
		/// the value and enName as the text.
		/// </summary>
		private void Bind_Type_1() 
		{  
			String S_sqlstr;

			S_sqlstr = "Select Mid,enName From [bst_System_ItSkill] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView dv_ItSkill = new System.Data.DataView();
			dv_ItSkill = obj_Database.ReaderDataView(S_sqlstr);


			ddl_SkillType.DataSource = dv_ItSkill;
			ddl_SkillType.DataValueField ="Mid";
			ddl_SkillType.DataTextField ="enName";
			ddl_SkillType.DataBind();

			
			dv_ItSkill.Dispose();
		}
		#endregion
		
		#region Bind_ToType_Content
		/// <summary>
		/// Writes the child skills of a type as "Mid|- Name" pairs joined by commas, then ends the
		/// response. For example, rows (5,"Java") and (6,"C#") build ",5|- Java,6|- C#", and
		/// Substring(1) drops the leading comma. A non-numeric id or a type with no rows writes an
		/// empty body.
		/// </summary>
		private void Bind_ToType_Content(String p_TypeID) 
		{  
			String S_Str1="";
			String S_Str2="";
			String S_sqlstr;
			int i_TypeID;

			if (int.TryParse(p_TypeID, out i_TypeID))
			{
				S_sqlstr = "Select Mid,enName From [bst_System_ItSkill] Where Parentid=" + i_TypeID.ToString() + " Order By Orderid Asc";
				System.Data.DataSet ds_ItSkill = new System.Data.DataSet();
				ds_ItSkill  = obj_Database.ReaderDataSet(S_sqlstr);

				if(ds_ItSkill.Tables[0].Rows.Count!=0)
				{
					for(int i=0;i<ds_ItSkill.Tables[0].Rows.Count;i++)
					{
						S_Str1 = S_Str1 + "," + ds_ItSkill.Tables[0].Rows[i][0].ToString() + "|- " + ds_ItSkill.Tables[0].Rows[i][1].ToString();
					}
					S_Str2 = S_Str1.Substring(1);
				}
			}

			Response.Write(S_Str2);
			Response.End();
		}
		#endregion

		#region ResumeContent
		/// <summary>
		/// Binds this resume's IT skill entries for data language "2" to the DataList. Each row is
		/// then shaped by lit_MyItSkill_ItemDataBound.
		/// </summary>
		private void ResumeContent()
		{			
			String S_Perid;

			String S_Resid="0";

			S_Resid = Read_Resid();
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}

			
			S_Perid = Session["Perid"].ToString();


			System.Data.DataView dv_MyItSkill = obj_ResumeDB.Person_ItSkill_List(S_Perid,S_Resid,"2");
			
			lit_MyItSkill.DataSource = dv_MyItSkill;
			lit_MyItSkill.DataBind();
			dv_MyItSkill.Dispose();

		}
		#endregion

		#region Item
		/// <summary>
		/// Header and footer items are skipped. The row is read by position: columns 3, 4 and 5
		/// must be skill type, skill name and mastery, in the order Person_ItSkill_List returns
		/// them. The row number is ItemIndex plus one, so the first row shows 1.
		/// </summary>
		protected void lit_MyItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Orderid = (Label) e.Item.FindControl("lbl_Orderid");
				Label lbl_SkillName = (Label) e.Item.FindControl("lbl_SkillName");
				Label lbl_Mastery = (Label) e.Item.FindControl("lbl_Mastery");
				
				String tmp_SkillType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String tmp_SkillName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				String tmp_Mastery = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();


				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex +1);
				lbl_SkillName.Text  = obj_Systems.System_ItSkill_Read(tmp_SkillType,tmp_SkillName,"2");
				lbl_Mastery.Text = obj_Publics.Person_EnLanguageMastery(tmp_Mastery);
			}

			
			
		}

		#endregion

		#region btn_Submit_Click
		/// <summary>
		/// Adds a new entry in data language "2", taking the skill name from hid_SkillName.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			String S_Subid = pub_Subid;
			String S_Perid,S_perUsername;
			String S_sqlstr;

			String S_Resid="0";

			String S_DataLang="2";
           
            String S_SkillType, S_SkillName, S_UseMonth;
			String S_IsState="1";


			String S_Mastery;


			S_Resid = Read_Resid();
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}


			S_Perid = Session["Perid"].ToString();
			S_perUsername = Session["perUsername"].ToString();


            S_SkillType = obj_Publics.ReplaceString(ddl_SkillType.SelectedValue.ToString());
            S_SkillName = obj_Publics.ReplaceString(hid_SkillName.Value.ToString());
            S_UseMonth = obj_Publics.ReplaceString(txt_UseMonth.Text.ToString());
            S_Mastery = obj_Publics.ReplaceString(ddl_Mastery.SelectedValue.ToString());


			// The checkbox maps to the state text "1" or "0" that Operate reads back in edit mode.
			if (chk_State.Checked  == true)
			{
				S_IsState = "1";
			}
			else
			{
				S_IsState = "0";
			}

            string strRetval = obj_ResumeDB.Person_ItSkill_Add(S_Perid, S_perUsername, S_Resid, S_SkillType, S_SkillName, S_UseMonth, S_Mastery, S_DataLang, S_IsState);
            // Any return other than "0" counts as success. That marks the resume as having English
            // IT skills (EnStateIt=1), stamps both update dates, rebuilds the HTML resume and
            // reloads the page.
            if (strRetval != "0")
			{
				S_sqlstr = "Update [bst_Person_Resume] Set EnStateIt=1,UpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
				obj_Database.UpdateData(S_sqlstr);

				S_sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +"";
				obj_Database.UpdateData(S_sqlstr);

                string strHtml = obj_ResumeDB.Build_HtmlResume(S_Perid, S_Resid, S_Subid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}
			else
			{
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		#endregion

		#region btn_Update_Click
		/// <summary>
		/// Saves the edit panel onto the record named by Mid, which stays "0" when the parameter is
		/// absent or empty. Unlike the add handler, it leaves EnStateIt as it is.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			String S_Subid = pub_Subid;
			String S_Perid,S_perUsername;
			String S_sqlstr;

			String S_Resid="0";
			String S_Mid="0";
           
            String S_SkillType, S_SkillName, S_UseMonth;
			String S_IsState="1";
			String S_Mastery;



			S_Resid = Read_Resid();
			if (Request.Params["Mid"] !=null && Request.Params["Mid"].ToString()!="")
			{
				S_Mid = obj_Publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}


			S_Perid = Session["Perid"].ToString();
			S_perUsername = Session["perUsername"].ToString();

	
            S_SkillType = obj_Publics.ReplaceString(ddl_SkillType.SelectedValue.ToString());
            S_SkillName = obj_Publics.ReplaceString(hid_SkillName.Value.ToString());
            S_UseMonth = obj_Publics.ReplaceString(txt_UseMonth.Text.ToString());
            S_Mastery = obj_Publics.ReplaceString(ddl_Mastery.SelectedValue.ToString());


			if (chk_State.Checked  == true)
			{
				S_IsState = "1";
			}
			else
			{
				S_IsState = "0";
			}


            string strRetval = obj_ResumeDB.Person_ItSkill_Update(S_Perid, S_perUsername, S_Resid, S_Mid, S_SkillType, S_SkillName, S_UseMonth, S_Mastery, S_IsState);

            // Success means any return other than "0", which differs from the delete path in
            // Operate, where only "1" counts. On failure the error goes to lbl_Error2, the label
            // in the update panel.
            if (strRetval != "0")
			{

				S_sqlstr = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +" And Resid=" + S_Resid.ToString() +"";
				obj_Database.UpdateData(S_sqlstr);

				S_sqlstr = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+ S_Perid.ToString() +"";
				obj_Database.UpdateData(S_sqlstr);

                string strHtml = obj_ResumeDB.Build_HtmlResume(S_Perid, S_Resid, S_Subid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid=" + S_Resid.ToString());
			}
			else
			{
				lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
			}
		}
		#endregion


	}
}
