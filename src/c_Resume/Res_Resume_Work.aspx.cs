/*
 * Lets a signed-in member add, edit and delete work-experience entries for one resume, chosen by
 * the Resid query parameter. On first load, Page_Load checks the login, reads the site parameters
 * and binds the existing entries to the DataList. It then fills the year, month and trade
 * drop-downs, and finally lets Person_Work act on the Action parameter: delete an entry, load one
 * into the edit panel, or show the add panel. The two button handlers read the form and check the
 * date range. They save through ResumeDB, and on success they refresh the resume's completeness
 * and timestamps, rebuild the HTML resume and redirect back to this page. Request state comes from
 * the session keys Subid, Perid and perUsername and from the query string.
 */
namespace DranoVio.c_Resume
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	public class Res_Resume_Work : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is copied from the session on every request in Page_Load. pub_WebName is set
		/// only by System_Parameters, which runs on first load only, so it stays null on postbacks.
		/// </summary>
		public string pub_WebName,pub_Subid;

		/// <summary>
		/// Each page instance creates its own helpers: fun supplies the input-cleaning and
		/// date-check methods, dal takes SQL text, and myResume wraps the work-entry reads and
		/// writes.
		/// </summary>
		Publics fun
		=new Publics ();
		Database dal
		=new Database ();
		Systems publicSystems
		=new Systems (); 
		ResumeDB myResume
		=new ResumeDB();

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.DropDownList ddl_wBeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_wBeginMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_wEndYear;
		protected System.Web.UI.WebControls.DropDownList ddl_wEndMonth;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginYear;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_wBeginMonth;
		protected System.Web.UI.WebControls.TextBox txt_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyProperty;
		protected System.Web.UI.WebControls.DropDownList ddl_CompanyEmployee;
		protected System.Web.UI.WebControls.TextBox txt_WorkPlace;
		protected System.Web.UI.WebControls.TextBox txt_Department;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
		protected System.Web.UI.WebControls.TextBox txt_JobDesc;
		protected System.Web.UI.WebControls.TextBox txt_LeaveReason;
		/// <summary>
		/// Person_Work makes exactly one of pan_Add and pan_Update visible, based on Action.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Add;

		/// <summary>
		/// btn_Update and lbl_Error2 belong to the edit panel, mirroring btn_Submit and lbl_Error
		/// in the add panel.
		/// </summary>
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		
		/// <summary>
		/// lit_MyWork_ItemDataBound reads the date fields of each bound row by position, at columns
		/// 3 to 6.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_MyWork;
		
		protected System.Web.UI.WebControls.Label lbl_Operate;
		/// <summary>
		/// Receives the message shown when the end date comes before the start date.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_DateValid;

	
	
	
		/// <summary>
		/// Without Subid in the session, the request goes to the site index. Response.Redirect with
		/// only a URL ends the response, so nothing after it runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{

			// Only pub_Subid is set on postbacks; the steps below run on first load only.
			pub_Subid=Session["Subid"].ToString();
			//权限判断--开始

			if(!this.Page.IsPostBack)
			{
				Permission();
				System_Parameters();
				Person_Work_List();
				// The drop-downs must be filled before Person_Work. In edit mode it sets
				// SelectedValue on these lists, and that value has to be among their items.
				Page_DropDownList();
				TradeClass_DropDownList();
				Person_Work();
			}
			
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

		

		/// <summary>
		/// 个人会员权限检查
		/// </summary>
		private void Permission()
		{
			string pub_GetUrl;
			pub_GetUrl="0";
			
			// Resid defaults to "0" and is replaced only when present and non-empty. It is then
			// appended to the Prevurl passed to the login page.
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			pub_GetUrl=fun.ReplaceString(Request.Params["Resid"].ToString());


			// Both Perid and perUsername must be in the session; if either is missing, the user is
			// redirected to login.
			if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_GetUrl.ToString());
	
		}
	
		/// <summary>
		/// 系统变量
		/// </summary>
		private void System_Parameters()
		{

			Systems myData = new Systems();

			SqlDataReader myReader = myData.System_Parameter_Title(pub_Subid);

			// A null reader skips the closed-site check and leaves pub_WebName unset.
			if(myReader!=null)
			{
				// When WebState's text is "False", the stored CloseInfo text is written and the
				// response ends, so no other part of the page renders. The reader is closed first
				// because Response.End does not return.
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
	
				pub_WebName=myReader["WebName"].ToString();
				
				
				myReader.Close();
			}

				
		}

		

		//*******************************************************************************************************
		//增加或编辑工作经历
		//*******************************************************************************************************

		/// <summary>
		/// 获取信息作新增或修改操作
		/// </summary>
		private void Person_Work()
		{
			string sqlGet;
			string pub_Subid=this.pub_Subid;
			string pub_Action;
			string pub_Perid,pub_Perusername,pub_DelWid,pub_Resid;
		
			// Resid and Mid default to "0" and Action to empty. Mid names the entry acted on by
			// delete and update.
			pub_Resid="0";
			pub_DelWid="0";
			pub_Action="";
			
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			pub_Resid=fun.ReplaceString(Request.Params["Resid"].ToString());
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			pub_DelWid=fun.ReplaceString(Request.Params["Mid"].ToString());

			long residNumber;
			// Resid must parse as a long; any other text, such as "12a", becomes "0".
			if(!long.TryParse(pub_Resid,out residNumber))
			pub_Resid="0";

			if(Request.Params["Action"]!=null)
			pub_Action=Request.Params["Action"].ToString();

			if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			
			pub_Perid=Session["Perid"].ToString();
			pub_Perusername=Session["perUsername"].ToString();

			// The resume must belong to the session's Perid. If no row matches, the user goes to
			// the error page with Param=1001 and nothing below runs.
			sqlGet="Select Resid From [bst_Person_Resume] Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString()+"";
			if(!dal.ReaderFlag(sqlGet))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}
		
			//删除

			if(pub_Action=="delete")
			{
				string retVal;
				// Only a return of "1" counts as a successful delete. On any other value the page
				// reloads without changing the resume.
				retVal=myResume.Person_Work_Delete(pub_Perid,pub_Resid,pub_DelWid);
				if(retVal=="1")
				{
					//取消简历完整度--开始
					sqlGet="Select Mid From [bst_Person_Work] Where Lang=1 And Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					// When no Lang=1 work row remains, StateWork is cleared and then ResumeLevel
					// is recomputed as the sum of the five State flags. The order matters because
					// the sum must see the new 0. Example: flags 1,1,1,1,1 give 5, and removing
					// the last entry drops it to 4.
					if(!dal.ReaderFlag(sqlGet))
					{
						sqlGet="Update [bst_Person_Resume] Set StateWork=0 Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
						dal.UpdateData(sqlGet);
						sqlGet="Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
						dal.UpdateData(sqlGet);
					}
					//取消简历完整度--完成
					
					sqlGet="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					dal.UpdateData(sqlGet);

					sqlGet="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
					dal.UpdateData(sqlGet);

					//生成html文件

					string retVal2;
				// The HTML resume is rebuilt only after all database changes, so it is generated
				// from the updated rows.
				retVal2=myResume.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);
				}

				// The redirect carries only Resid and drops Action and Mid, so refreshing the page
				// does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			
			//修改

			else if(pub_Action=="update")
			{
				// Edit mode switches panels and relabels the heading; btn_Update_Click later reads
				// the same Mid from the query string.
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="修改工作经验";

				// Looks up the entry by Perid, Resid and Mid. If no row is returned, the form
				// keeps its default values.
				SqlDataReader myReader = myResume.Person_Work_Read(pub_Perid,pub_Resid,pub_DelWid);

				if(myReader.Read())
				{

					string pub_BeginYear,pub_BeginMonth,pub_EndYear,pub_EndMonth,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee;
					pub_BeginYear= myReader["BeginYear"].ToString();
					pub_BeginMonth= myReader["BeginMonth"].ToString();
					pub_EndYear= myReader["EndYear"].ToString();
					pub_EndMonth= myReader["EndMonth"].ToString();
					pub_CompanyTrade= myReader["CompanyTrade"].ToString();
					pub_CompanyProperty= myReader["CompanyProperty"].ToString();
					pub_CompanyEmployee= myReader["CompanyEmployee"].ToString();

					// Each drop-down is assigned only when the column is not null, so null columns
					// leave the list on its default selection.
					if(pub_BeginYear!=System.DBNull.Value.ToString())ddl_wBeginYear.SelectedValue=pub_BeginYear;
					if(pub_BeginMonth!=System.DBNull.Value.ToString())ddl_wBeginMonth.SelectedValue=pub_BeginMonth;
					if(pub_EndYear!=System.DBNull.Value.ToString())ddl_wEndYear.SelectedValue=pub_EndYear;
					if(pub_EndMonth!=System.DBNull.Value.ToString())ddl_wEndMonth.SelectedValue=pub_EndMonth;
					if(pub_CompanyTrade!=System.DBNull.Value.ToString())ddl_CompanyTrade.SelectedValue=pub_CompanyTrade;
					if(pub_CompanyProperty!=System.DBNull.Value.ToString())ddl_CompanyProperty.SelectedValue=pub_CompanyProperty;
					if(pub_CompanyEmployee!=System.DBNull.Value.ToString())ddl_CompanyEmployee.SelectedValue=pub_CompanyEmployee;

					// Text boxes are filled unconditionally; null columns become empty text.
					txt_CompanyName.Text = myReader["CompanyName"].ToString();
					txt_WorkPlace.Text = myReader["WorkPlace"].ToString();
					txt_Department.Text = myReader["Department"].ToString();
					txt_JobName.Text = myReader["JobName"].ToString();
					txt_JobDesc.Text = myReader["JobDesc"].ToString();
					txt_LeaveReason.Text = myReader["LeaveReason"].ToString();

					


				}
				// The reader is closed whether or not a row was read.
				myReader.Close();

			}
			else
			{
				// Any other Action, including none, shows the add form.
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增工作经验";
			}
		}

		// 选项转换
		private void Page_DropDownList()
		{
			int i;
			int iBeginYear;
			int iEndYear;

			// Years run from the current year Y down to Y-70, newest first, giving 71 entries.
			// Both year lists get the same items, appended after any items already present.
			iBeginYear=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
			iEndYear=System.Convert.ToInt32(System.DateTime.Now.Year.ToString());

			for(i=iEndYear;i>=iBeginYear;i--)
			{
				ddl_wBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			// Months 1 to 12 use the same text for display and value, so they match the stored
			// BeginMonth and EndMonth text.
			for(i=1;i<=12;i++)
			{
				ddl_wBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_wEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		
		// 行业类别
		private void TradeClass_DropDownList()
		{
			string strSql;
			// Trades are listed in Orderid order, shown by cnName and keyed by TID, the value
			// stored as CompanyTrade.
			strSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader reader=dal.ReaderRows(strSql);
			while(reader.Read())
			{
				ddl_CompanyTrade.Items.Add(new ListItem(reader["cnName"].ToString(),reader["TID"].ToString()));
			}
			// The reader is closed after the loop has consumed every row.
			reader.Close();
		}

		//*******************************************************************************************************
		//读取我的简历列表
		//*******************************************************************************************************

		/// <summary>
		/// 取得工作经验列表
		/// </summary>
		private void Person_Work_List()
		{
			string pub_Perid,pub_Resid;
			pub_Resid="0";

			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			pub_Resid=fun.ReplaceString(Request.Params["Resid"].ToString());
	
			// Same login rule as Permission: either session key missing redirects to login with
			// the current Resid.
			if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			
			pub_Perid=Session["Perid"].ToString();

			// Binds the entries stored for this Perid and Resid to the DataList.
			DataView PrjList = myResume.Person_Work_List(pub_Perid,pub_Resid,"1");
			lit_MyWork.DataSource=PrjList;
			lit_MyWork.DataBind();
			PrjList.Dispose();
		}

		protected void lit_MyWork_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only Item and AlternatingItem rows carry data; header, footer and separator rows are
			// skipped.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Date=(Label)e.Item.FindControl("lbl_Date");

				
				// The dates are read by column position, so the list query must keep BeginYear,
				// BeginMonth, EndYear and EndMonth at positions 3 to 6.
				string BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				// ItemIndex is zero-based, so the first row shows 1.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);

				lbl_Date.Text=BeginYear+"年"+BeginMonth+"月 - ";
				// An EndYear of "0" marks an ongoing job: the dash is followed by the text for
				// "until now" instead of an end year and month.
				if(EndYear=="0")
				lbl_Date.Text=lbl_Date.Text+"至今";
				else
				lbl_Date.Text=lbl_Date.Text+EndYear+"年"+EndMonth+"月";
			}
		}


		
		/// <summary>
		/// 增加工作经验
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string pub_Subid=this.pub_Subid;
			string sqlGet;
			string pub_Perid,pub_Perusername;
			string pub_Resid;
			string pub_OrderId;
			string pub_BeginYear,pub_BeginMonth,pub_EndYear,pub_EndMonth,pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace,pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason;
			pub_Resid="0";
			// New entries always get order id "1".
			pub_OrderId="1";
		
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			pub_Resid=fun.ReplaceString(Request.Params["Resid"].ToString());

			long residNumber;
			if(!long.TryParse(pub_Resid,out residNumber))
			pub_Resid="0";

			if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			pub_Perid=Session["Perid"].ToString();
			pub_Perusername=Session["perUsername"].ToString();
			
			// Every field passes through fun.ReplaceString, except JobDesc, which goes through
			// ReplaceRichString.
			pub_BeginYear=fun.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			pub_BeginMonth=fun.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			pub_EndYear=fun.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			pub_EndMonth=fun.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			pub_CompanyName=fun.ReplaceString(txt_CompanyName.Text.ToString());
			pub_CompanyTrade=fun.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			pub_CompanyProperty=fun.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			pub_CompanyEmployee=fun.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			pub_WorkPlace=fun.ReplaceString(txt_WorkPlace.Text.ToString());
			pub_Department=fun.ReplaceString(txt_Department.Text.ToString());
			pub_JobName=fun.ReplaceString(txt_JobName.Text.ToString());
			pub_JobDesc=fun.ReplaceRichString(txt_JobDesc.Text.ToString());
			pub_LeaveReason=fun.ReplaceString(txt_LeaveReason.Text.ToString());



			//验证时间
			bool Valid=true;
			// The range check is skipped when the end year is "0". Otherwise all four selected
			// values go through Convert.ToInt32, so each must be numeric text.
			if(pub_EndYear!="0")
			Valid=fun.BeginAndEndDate_Validator(System.Convert.ToInt32(pub_BeginYear),System.Convert.ToInt32(pub_BeginMonth),System.Convert.ToInt32(pub_EndYear),System.Convert.ToInt32(pub_EndMonth));
			// On a failed check only lbl_DateValid is set; nothing is saved and the form keeps
			// what was entered.
			if(Valid==false)
			{
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
			}
			else
			{
				string retVal;
				retVal=myResume.Person_Work_Add(pub_Perid,pub_Perusername,pub_Resid,pub_BeginYear,pub_BeginMonth,pub_EndYear,pub_EndMonth,pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace,pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason,pub_OrderId);
				// Person_Work_Add returning "0" means failure; any other value counts as success.
				if(retVal!="0")
				{
					//修改简历完整度--开始
					sqlGet="Update [bst_Person_Resume] Set StateWork=1,UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					dal.UpdateData(sqlGet);
					sqlGet="Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					dal.UpdateData(sqlGet);
					//修改简历完整度--完成
					
					sqlGet="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
					dal.UpdateData(sqlGet);
				
					//生成html文件

					string retVal2;
				retVal2=myResume.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);

					// Redirecting after success reloads the page in add mode with the new entry
					// listed, and clears the posted form.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
				}
				else
				{
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				}
			}
		
		}

		/// <summary>
		/// 修改工作经验
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string pub_Subid=this.pub_Subid;
			string sqlGet;
			string pub_Perid,pub_Perusername;
			string pub_Resid,pub_Mid;
			// Mid comes from the query string set when the edit link was opened, and defaults to
			// "0" when absent.
			pub_Mid="0";
			pub_Resid="0";
		
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			pub_Resid=fun.ReplaceString(Request.Params["Resid"].ToString());

			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
			pub_Mid=fun.ReplaceString(Request.Params["Mid"].ToString());

			long residNumber;
			if(!long.TryParse(pub_Resid,out residNumber))
			pub_Resid="0";

			if(Session["Perid"]==null || Session["perUsername"]==null)
			Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			pub_Perid=Session["Perid"].ToString();
			pub_Perusername=Session["perUsername"].ToString();

			string pub_BeginYear,pub_BeginMonth,pub_EndYear,pub_EndMonth,pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace,pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason;
			pub_BeginYear=fun.ReplaceString(ddl_wBeginYear.SelectedValue.ToString());
			pub_BeginMonth=fun.ReplaceString(ddl_wBeginMonth.SelectedValue.ToString());
			pub_EndYear=fun.ReplaceString(ddl_wEndYear.SelectedValue.ToString());
			pub_EndMonth=fun.ReplaceString(ddl_wEndMonth.SelectedValue.ToString());
			pub_CompanyName=fun.ReplaceString(txt_CompanyName.Text.ToString());
			pub_CompanyTrade=fun.ReplaceString(ddl_CompanyTrade.SelectedValue.ToString());
			pub_CompanyProperty=fun.ReplaceString(ddl_CompanyProperty.SelectedValue.ToString());
			pub_CompanyEmployee=fun.ReplaceString(ddl_CompanyEmployee.SelectedValue.ToString());
			pub_WorkPlace=fun.ReplaceString(txt_WorkPlace.Text.ToString());
			pub_Department=fun.ReplaceString(txt_Department.Text.ToString());
			pub_JobName=fun.ReplaceString(txt_JobName.Text.ToString());
			pub_JobDesc=fun.ReplaceRichString(txt_JobDesc.Text.ToString());
			pub_LeaveReason=fun.ReplaceString(txt_LeaveReason.Text.ToString());




			//验证时间
			bool Valid=true;
			// Same range rule as for adding: an end year of "0" skips the comparison.
			if(pub_EndYear!="0")
			Valid=fun.BeginAndEndDate_Validator(System.Convert.ToInt32(pub_BeginYear),System.Convert.ToInt32(pub_BeginMonth),System.Convert.ToInt32(pub_EndYear),System.Convert.ToInt32(pub_EndMonth));
			if(Valid==false)
			{
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> 结束时间不能小于起始时间！";
			}
			else
			{


			string retVal;
				// Person_Work_Update returning "0" means failure; any other value counts as
				// success.
				retVal=myResume.Person_Work_Update(pub_Perid,pub_Perusername,pub_Resid,pub_Mid,pub_BeginYear,pub_BeginMonth,pub_EndYear,pub_EndMonth,pub_CompanyName,pub_CompanyTrade,pub_CompanyProperty,pub_CompanyEmployee,pub_WorkPlace,pub_Department,pub_JobName,pub_JobDesc,pub_LeaveReason);
				if(retVal!="0")
				{
				
					
					// Unlike adding and deleting, an update leaves StateWork and ResumeLevel
					// alone, because the number of entries does not change. Only the timestamps
					// are refreshed.
					sqlGet="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					dal.UpdateData(sqlGet);
					
					
					sqlGet="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
					dal.UpdateData(sqlGet);
					
					//生成html文件

					string retVal2;
				retVal2=myResume.Build_HtmlResume(pub_Perid,pub_Resid,pub_Subid);

					// The redirect carries only Resid, so the page returns to add mode after a
					// successful edit.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
				}
				else
				{
					lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
				}

			}

		}
		

	}
}
