/*
 * Shows, adds, edits and deletes the project-experience entries of one résumé, picked by the Resid
 * query value, for the person logged in through the session. On first load, Page_Load checks the
 * session, reads the site parameters, binds the entry list, fills the date dropdowns and then
 * picks the add or edit panel from the Action query value. A delete also happens during that load,
 * driven by Action=delete and Mid. The two button handlers save the form through ResumeDB, stamp
 * the résumé and account update times, rebuild the HTML résumé and redirect back to this page with
 * only Resid in the query.
 */
namespace DranoVio.Resume
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	public class Res_Resume_EnItem : System.Web.UI.Page
	{
		/// <summary>
		/// Bound by Show_MyItem, and each row is then formatted by lit_MyItem_ItemDataBound.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_MyItem;
		protected System.Web.UI.WebControls.Label lbl_Operate;

		protected System.Web.UI.WebControls.DropDownList ddl_eBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_eEndMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_eBeginMonth;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Only one of pan_Add and pan_Update is shown at a time; Show_Operate sets both on every
		/// first load.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.TextBox txt_ItemName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ItemName;
		protected System.Web.UI.WebControls.TextBox txt_Software;
		protected System.Web.UI.WebControls.TextBox txt_Hardware;
		protected System.Web.UI.WebControls.TextBox txt_ToolName;
		protected System.Web.UI.WebControls.TextBox txt_ItemDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ItemDesc;
		protected System.Web.UI.WebControls.TextBox txt_BurdenDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BurdenDesc;
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		/// <summary>
		/// Set from the WebName site parameter by Show_Title_Site_Profile, which runs only on the
		/// first load, not on postbacks.
		/// </summary>
		public String pub_WebName;

	    /// <summary>
	    /// New helper instances are created with each page object, so they hold nothing between
	    /// requests.
	    /// </summary>
	    Publics cls_Publics = new Publics();
	    Database cls_Database = new Database();
        Systems cls_Systems = new Systems();
	    ResumeDB cls_Resume = new ResumeDB();
   
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{		
				// The order matters: Show_Explain_DateList must fill the dropdowns before
				// Show_Operate sets their SelectedValue from a stored entry.
				Check_User();
				Show_Title_Site_Profile();
				Show_MyItem();
				Show_Explain_DateList();		
				Show_Operate();
			}
		}

		/// <summary>
		/// Sends a visitor with no Perid or perUsername in the session to the login page, passing
		/// this page and the Resid as Prevurl so the login page can return here.
		/// </summary>
		private void Check_User()
		{
            // Stays "0" when Resid is missing or empty, so the return URL always carries some
            // Resid.
            string    sPrevurl="0";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")				
				sPrevurl=cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

            // Response.Redirect(string) ends the response, so nothing after it runs for a visitor
            // who is not logged in.
            if (Session["Perid"]==null || Session["perUsername"]==null)
			    Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+sPrevurl.ToString());
        }
	
        private void Show_Title_Site_Profile()
        {
 
            //取系统参数
            int Mid=0;
            // Parameters are read with Mid 0; a null reader skips the check and leaves pub_WebName
            // unset.
            SqlDataReader Read_P = cls_Systems.System_Parameter_Title(Mid.ToString());
        
            if (Read_P!=null)
            {

					// When the site is switched off, the CloseInfo text becomes the whole response
					// and Response.End stops the page; the reader is closed before that, because
					// Response.End does not return.
					if (Read_P["WebState"].ToString()=="False")
					{
						Response.Write (Read_P["CloseInfo"].ToString());
						Read_P.Close();
						Response.End();
					}		
					pub_WebName=Read_P["WebName"].ToString();		
					Read_P.Close();
            }	

		}
		#region Web Form Designer generated code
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

		/// <summary>
		/// Lists the entries for the session's Perid and the Resid from the query, always passing
		/// state "2" to Person_Item_List.
		/// </summary>
		private void Show_MyItem()
		{
            //定义变量
            String sPerid = "0";
            String sResid = "0";
            String sState = "2";

			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			sResid =cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

            //判断权限
            if (Session["Perid"]==null || Session["perUsername"]==null)
			    Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());

            // This is reached only with a session, because the redirect above ends the request
            // otherwise.
            sPerid=Session["Perid"].ToString();

            //联接数据表
			DataView Dv;
			Dv = cls_Resume.Person_Item_List(sPerid, sResid, sState);			
            //绑定数据
            lit_MyItem.DataSource = Dv;
            lit_MyItem.DataBind();
            // DataBind has already built the list items, so the view is no longer needed here.
            Dv.Dispose();

		}

		/// <summary>
		/// Numbers each row from 1 and builds its date range from columns 3 to 6 of the row, taken
		/// by position, not by name: begin month, begin year, end month, end year.
		/// </summary>
		protected void lit_MyItem_ItemDataBound(object sender, DataListItemEventArgs e)
		{
		    //给出序号
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lab1 = (Label)e.Item.FindControl("lbl_Orderid");
				Label lab2 = (Label)e.Item.FindControl("lbl_Date");
				String sBeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String sBeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				String sEndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				String sEndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				lab1.Text=Convert.ToString(e.Item.ItemIndex+1);
				lab2.Text=sBeginMonth+"/"+sBeginYear+" - ";					
				// An end month of "0" is shown as open-ended; for example begin month 3, begin
				// year Y and end month 0 give "3/Y - Present".
				if (sEndMonth=="0")
					lab2.Text =lab2.Text+"Present";
				else
                    lab2.Text =lab2.Text+sEndMonth+"/"+sEndYear;					
			}

		}		

		/// <summary>
		/// Fills the begin and end year lists from the current year down to 70 years before it, 71
		/// entries with the newest first, and both month lists with 1 to 12.
		/// </summary>
		private void Show_Explain_DateList()
		{
			int iYear=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int iCurrentYear=Convert.ToInt32(DateTime.Now.Year.ToString());
			for(int i=iCurrentYear;i>=iYear;i--)
			{	
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));	
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));											
			}
			for(int j=1;j<=12;j++)
			{
				ddl_eBeginMonth.Items.Add(new ListItem(j.ToString(),j.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(j.ToString(),j.ToString()));						
			}
		}

		/// <summary>
		/// Saves a new entry from the add panel; on success the page redirects, and on failure
		/// lbl_Error shows the message and the page stays as it is.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
            //定义变量
            String    sHTML;
            String    sPrevurl="0";
            String    sPerid,sPerusername;
            String    sResid="0";
			String    sCount,sState;
            String    sState1="2";

            //判断权限
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")				
				sResid=cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

			long lResid;
			// A Resid that does not parse as a long is replaced by "0", so the SQL text below
			// always gets a number.
			if (!long.TryParse(sResid, out lResid)) sResid="0";

            if (Session["Perid"]==null || Session["perUsername"]==null)
			    Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());

			sPerid=Session["Perid"].ToString();
			sPerusername=Session["perUsername"].ToString();

			String  sBeginYear=cls_Publics.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			String  sBeginMonth=cls_Publics.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			String  sEndYear=cls_Publics.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			String  sEndMonth=cls_Publics.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			String  sItemName=cls_Publics.ReplaceString(txt_ItemName.Text.ToString());
			String  sSoftware=cls_Publics.ReplaceString(txt_Software.Text.ToString());
			String  sHardware=cls_Publics.ReplaceString(txt_Hardware.Text.ToString());
			String  sToolName=cls_Publics.ReplaceString(txt_ToolName.Text.ToString());
			String  sItemDesc=cls_Publics.ReplaceRichString(txt_ItemDesc.Text.ToString());
			String  sBurdenDesc=cls_Publics.ReplaceRichString(txt_BurdenDesc.Text.ToString());
			// Entry state from the checkbox: "1" when checked, "0" otherwise; it is passed last,
			// after sState1.
			String  sState0="1";

            if (chk_State.Checked==false)
            {
				sState0="0";
            }

			// The begin and end check runs only when the end year is not "0"; when the validator
			// returns false, the message is shown and nothing is saved.
			if(sEndYear!="0")
			    if(cls_Publics.BeginAndEndDate_Validator(Convert.ToInt32(sBeginYear),Convert.ToInt32(sBeginMonth),Convert.ToInt32(sEndYear),Convert.ToInt32(sEndMonth))==false)
				{
					lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
					return;
				}

            // A result of "0" means the add failed; any other value is taken as success.
            sState=cls_Resume.Person_Item_Add(sPerid, sPerusername, sResid, sBeginYear,sBeginMonth,sEndYear,sEndMonth,sItemName, sSoftware, sHardware,sToolName,sItemDesc, sBurdenDesc,sState1,sState0);		
        
            if (sState!="0")
            {
                  //重新更新Person_Resume表
                  sCount="Update bst_Person_Resume Set EnStateItem=1,UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
				  cls_Database.UpdateData ( sCount );
						
				  sCount="Update bst_Person_Account Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
				  cls_Database.UpdateData ( sCount );

			      //重新生成HTML简历
			      String sStr=cls_Resume.Build_HtmlResume(sPerid,sResid,sPrevurl);

                  //导航到相应的下一页
                  Response.Redirect (Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());
            }
            else
            {
                  lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";   
            }		
		}

		/// <summary>
		/// Handles the Action and Mid query values on first load: "delete" removes an entry and
		/// redirects, "update" fills the edit panel, and anything else shows the add panel.
		/// </summary>
		private void Show_Operate()
		{
            //定义变量
            String	sPrevurl = "0";
            String	sSQL;
            String	sAction = "";
            String	sState;
            String	sPerid, sPerusername;
            String	sResid = "0";
            String	sMid = "0";

            //取值
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")			
				sResid =cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

			long lResid;
			if (!long.TryParse(sResid, out lResid)) sResid="0";

			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")			
				sMid =cls_Publics.ReplaceString(Request.Params["Mid"].ToString());

			long lMid;
			// Mid gets the same fallback as Resid: a value that does not parse as a long becomes
			// "0".
			if (!long.TryParse(sMid, out lMid)) sMid="0";

			if (Request.Params["Action"]!=null)
				sAction =Request.Params["Action"].ToString();

            //判断权限
            if (Session["Perid"]==null || Session["perUsername"]==null)
			    Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());

			sPerid=Session["Perid"].ToString();
			sPerusername=Session["perUsername"].ToString();

			//判断操作是否合法
			sSQL="Select Resid From bst_Person_Resume Where Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
			if(cls_Database.ReaderFlag(sSQL)==false)
			{
   			  Response.Redirect ("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
			  Response.End();
			}

			if (sAction=="delete")
			{
				sState=cls_Resume.Person_Item_Delete(sPerid, sResid, sMid);
				// Only a result of "1" from the delete triggers the follow-up updates; any other
				// result just redirects.
				if (sState=="1")
				{
					// When no Lang=2 entry is left for this résumé, EnStateItem is cleared,
					// undoing the flag that btn_Submit_Click sets.
					sSQL="Select Mid From bst_Person_Item Where Lang=2 And Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
					if(cls_Database.ReaderFlag(sSQL)==false)
					{
						sSQL="Update bst_Person_Resume Set EnStateItem=0 Where Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
						cls_Database.UpdateData ( sSQL );
					}

					sSQL="Update bst_Person_Resume Set UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
					cls_Database.UpdateData ( sSQL );

					sSQL="Update bst_Person_Account Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
					cls_Database.UpdateData ( sSQL );

					//重新生成HTML简历
					String sStr=cls_Resume.Build_HtmlResume(sPerid,sResid,sPrevurl);
				}

				// Redirects whether or not the delete worked; the new URL drops Action and Mid, so
				// reloading the page does not run the delete again.
				Response.Redirect (Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());
			}
			else if (sAction=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit Project Experience";

				//联接数据表
				SqlDataReader Read_P;
				// With no matching row, Read returns false and the form keeps its defaults, though
				// the edit panel is still shown.
				Read_P = cls_Resume.Person_Item_Read(sPerid, sResid, sMid);
				if(Read_P.Read())
				{
					//定义变量
					String sBeginYear=Read_P["BeginYear"].ToString();
					String sBeginMonth=Read_P["BeginMonth"].ToString();
					String sEndYear=Read_P["EndYear"].ToString();
					String sEndMonth=Read_P["EndMonth"].ToString();					

					//给各项控件赋值
					if (sBeginYear!=System.DBNull.Value.ToString()) ddl_eBeginYear.SelectedValue = sBeginYear;					
					if (sBeginMonth!=System.DBNull.Value.ToString()) ddl_eBeginMonth.SelectedValue = sBeginMonth;
					if (sEndYear!=System.DBNull.Value.ToString()) ddl_eEndYear.SelectedValue = sEndYear;
					if (sEndMonth!=System.DBNull.Value.ToString()) ddl_eEndMonth.SelectedValue = sEndMonth;
					txt_ItemName.Text =Read_P["ItemName"].ToString();			
					txt_Software.Text =Read_P["Software"].ToString();
					txt_Hardware.Text =Read_P["Hardware"].ToString();
					txt_ToolName.Text =Read_P["ToolName"].ToString();
					txt_ItemDesc.Text =Read_P["ItemDesc"].ToString();
					txt_BurdenDesc.Text =Read_P["BurdenDesc"].ToString();	
					// The checkbox is checked unless the stored State is exactly "0".
					chk_State.Checked =true;
					if(Read_P["State"].ToString()=="0") chk_State.Checked =false;	

				}
				Read_P.Close();
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add Project Experience";
			}

		}

		/// <summary>
		/// Saves the entry named by Mid from the edit panel. It follows the same steps as
		/// btn_Submit_Click, except that it does not set EnStateItem, which is already set while
		/// entries exist.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
            //定义变量   
			String    sPrevurl="0";
            String    sHTML;
            String    sResid="0";
            String    sPerid,sPerusername;
            String    sChkPass,sCount;						
			String    sMid="0";

            //判断权限
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")				
				sResid=cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

			long lResid;
			if (!long.TryParse(sResid, out lResid)) sResid="0";

			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")				
				sMid=cls_Publics.ReplaceString(Request.Params["Mid"].ToString());

			long lMid;
			// Mid falls back to "0" when it does not parse, so the update then targets Mid 0.
			if (!long.TryParse(sMid, out lMid)) sMid="0";

            if (Session["Perid"]==null || Session["perUsername"]==null)
			    Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());

			sPerid=Session["Perid"].ToString();
			sPerusername=Session["perUsername"].ToString();

			//保存数据	
			
			String  sBeginYear=cls_Publics.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			String  sBeginMonth=cls_Publics.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			String  sEndYear=cls_Publics.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			String  sEndMonth=cls_Publics.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());
			String  sItemName=cls_Publics.ReplaceString(txt_ItemName.Text.ToString());
			String  sSoftware=cls_Publics.ReplaceString(txt_Software.Text.ToString());
			String  sHardware=cls_Publics.ReplaceString(txt_Hardware.Text.ToString());
			String  sToolName=cls_Publics.ReplaceString(txt_ToolName.Text.ToString());
			String  sItemDesc=cls_Publics.ReplaceRichString(txt_ItemDesc.Text.ToString());
			String  sBurdenDesc=cls_Publics.ReplaceRichString(txt_BurdenDesc.Text.ToString());
			String  sState="1";


            if (chk_State.Checked==false)
            {
				sState="0";
            }

			// Same date rule as the add path: it is skipped when the end year is "0", and a
			// failing range stops the save.
			if(sEndYear!="0")
			    if(cls_Publics.BeginAndEndDate_Validator(Convert.ToInt32(sBeginYear),Convert.ToInt32(sBeginMonth),Convert.ToInt32(sEndYear),Convert.ToInt32(sEndMonth))==false)
				{
					lbl_DateValid.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";
					return;
				}

			// "0" means the update failed, and lbl_Error2 in the edit panel shows the message; any
			// other value leads to the timestamps, the HTML rebuild and the redirect.
			sHTML=cls_Resume.Person_Item_Update(sPerid, sPerusername, sResid, sMid,sBeginYear,sBeginMonth,sEndYear,sEndMonth,sItemName, sSoftware, sHardware,sToolName,sItemDesc, sBurdenDesc,sState);		
        
            if (sHTML!="0")
            {
                  sCount="Update bst_Person_Resume Set UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+sResid.ToString();
				  cls_Database.UpdateData ( sCount );							

				  sCount="Update bst_Person_Account Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
				  cls_Database.UpdateData ( sCount );

			      //重新生成HTML简历
			      String sStr=cls_Resume.Build_HtmlResume(sPerid,sResid,sPrevurl);

                  //导航到相应的下一页
                  Response.Redirect (Request.CurrentExecutionFilePath.ToString()+"?Resid="+sResid.ToString());
			}	
            else
            {
                  lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";   
            }		
			
		}
	}
}
