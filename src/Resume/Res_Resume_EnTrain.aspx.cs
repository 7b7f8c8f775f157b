/*
 * Lists, adds, edits and deletes the Lang=2 training entries of one resume, chosen by the Resid
 * query value. A first GET checks the session, reads the site settings, binds the list and fills
 * the date dropdowns. It then acts on the Action query value: it deletes the entry named by Mid
 * and redirects, or loads that entry into the edit panel, or shows the empty add panel.
 * btn_Submit_Click and btn_Update_Click save the form after a begin/end date check, refresh the
 * resume's and account's update stamps, rebuild the HTML resume and redirect back to the list.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Summary description for Res_Resume_EnTrain.
	/// </summary>
	public class Res_Resume_EnTrain : System.Web.UI.Page
	{

		#region Control.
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
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		#endregion

		#region 变量定义及实例化.
		
		/// <summary>
		/// Set from the WebName column by Public_ReadSystem; it stays null when the settings reader
		/// is null.
		/// </summary>
		public string pub_WebName;                                                        //公共设置

        Publics dsmpub = new Publics();
        Database dsmdata = new Database();
        Systems dsmsys=new Systems();
        ResumeDB dsmres = new ResumeDB();
		#endregion
		
		#region Event.
		private void Page_Load(object sender, System.EventArgs e)
		{
			// All loading happens only on the first request; on a postback the controls keep the
			// posted values that the click handlers read.
			if(!Page.IsPostBack)
			{
				Res_Resume_EnTrain_Validate();     	//判断合法性
												
				Public_ReadSystem();              //读取参数表

				//添加页面数据绑定
				Res_Resume_EnTrain_ListBind();

				// Must run before Res_Resume_EnTrain_Init, which sets SelectedValue on these
				// dropdowns; setting a value that is not among the items throws, so the edit view
				// needs the lists filled first.
				Public_Todate();                  //默认当前时间

				//初始化页面参数
				Res_Resume_EnTrain_Init();

			}
		}
		#endregion
		
		#region 判断合法性
		public void Res_Resume_EnTrain_Validate()
		{
			//定义变量
			string Resid="0";


			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				// Here Resid only feeds the login return URL; Redirect ends the request, so the
				// later Page_Load steps run only for a signed-in user.
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}

		}
	
	
		#endregion

		#region 读取参数表
		public void Public_ReadSystem()
		{
			
			//定义变量
			int WebName_Id=0;


			//调用参数表信息函数
			DranoVio.Components.Systems system=new DranoVio.Components.Systems();
			SqlDataReader dr=system.System_Parameter_Title(WebName_Id.ToString());

			if(dr!=null)
			{
				//判断网站是否已经关闭
				if(dr["WebState"].ToString()=="False")
				{
					// A WebState of "False" writes the closing notice and ends the response; the
					// reader is closed first because Response.End stops the method here.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}


				pub_WebName=dr["WebName"].ToString();

				dr.Close();
			
			}

		}
		#endregion
	
		#region 初始化页面.
		public void Public_Todate()	//默认当前时间
		{

			//定义变量
			string Start_Year,End_Year;


			// With a current year Y, the loop below adds Y, Y-1, down to Y-70 to both year lists:
			// 71 items, newest first.
			Start_Year=System.Convert.ToString(System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-70);   
			End_Year=System.Convert.ToString(System.Convert.ToInt32(System.DateTime.Now.Year.ToString()));   

			for(int i=System.Convert.ToInt32(End_Year.ToString()); i>=System.Convert.ToInt32(Start_Year.ToString()); i--)                       //下拉选择默认当前年份
			{
				ddl_eBeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			// Both month lists get 1 to 12, with text equal to value, so the month numbers that
			// Res_Resume_EnTrain_Init selects from stored rows can match.
			for(int i=1; i<= 12; i++)                       //下拉选择默认当前月份
			{
				ddl_eBeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				ddl_eEndMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		#region 添加页面数据绑定
		public void Res_Resume_EnTrain_ListBind()	
		{
			//定义变量
			string strPerid;
			string Resid="0";
			

            //调用函数
            DranoVio.Components.ResumeDB resume = new DranoVio.Components.ResumeDB();
	

			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


            strPerid=Session["Perid"].ToString();
			


			//读取列表信息
			DataView dv=resume.Person_Train_List(strPerid,Resid,"2");             //调用函数
			// Person_Train_List is passed "2", the same Lang value that btn_Submit_Click stores;
			// lit_MyTrain_ItemDataBound then formats each bound row.
			lit_MyTrain.DataSource=dv;
			lit_MyTrain.DataBind();
			dv.Dispose();
		}


		/// <summary>
		/// Runs once per list item; header, footer and separator items fail the type test, so only
		/// data rows get a serial number and a date range.
		/// </summary>
		protected void lit_MyTrain_ItemDataBound(object sender, DataListItemEventArgs e)	
		{
			//绑定数据
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label m_MyOrderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label m_Date=(Label)e.Item.FindControl("lbl_Date");

				string m_BeginYear,m_BeginMonth,m_EndYear,m_EndMonth;

				// Columns 3 to 6 are read by position as begin year, begin month, end year and end
				// month, so the column order returned by Person_Train_List must keep these
				// positions.
				m_BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				m_BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				m_EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				m_EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				
				//设置序号
				m_MyOrderid.Text = Convert.ToString(e.Item.ItemIndex+1);

				//显示时间
				m_Date.Text=m_BeginYear+"/"+m_BeginMonth+" - ";
				// An end year of "0" marks an open entry: 2019, 9, 0 gives "2019/9 - Present",
				// while 2018, 3, 2019, 6 gives "2018/3 - 2019/6".
				if(m_EndYear == "0")
					m_Date.Text+="Present";
				else
				m_Date.Text+=m_EndYear+"/"+m_EndMonth+"";
			}
		}
		#endregion	
	
		#region 初始化页面.
		public void Res_Resume_EnTrain_Init()	
		{
			//定义变量
			string Action="";
			string Sql;
			string strPerid,strPerUsername;
			string Resid="0",Mid="0";
			
			DranoVio.Components.ResumeDB resume=new DranoVio.Components.ResumeDB();

			
			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}
			if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString()!="")
			{
				Mid=dsmpub.ReplaceString(Request.Params["Mid"].ToString());     
			}
			// Without an Action value the string stays empty and the final else shows the add
			// panel; the == tests against "delete" and "update" are case-sensitive.
			if(Request.Params["Action"] != null)
			{
				Action=Request.Params["Action"].ToString();
			}

			//编号校验
			long ResidNum;
			// Only Resid is replaced with "0" when it does not parse as a long; Mid stays as
			// ReplaceString returned it, or "0" when absent.
			if(!long.TryParse(Resid,out ResidNum))
				Resid="0";

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


            strPerid=Session["Perid"].ToString();
            strPerUsername=Session["perUsername"].ToString(); 

			//判断该用户是否存在
			Sql="Select Resid From [bst_Person_Resume] Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
			// Confirms that the resume belongs to the session's Perid; when ReaderFlag returns
			// false, the user goes to the error page with Param=1001.
			if(!dsmdata.ReaderFlag(Sql))
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}

			//判断是否存在删除操作
			if(Action=="delete")
			{
				//调用函数
				string strMsg;

				// Deletes the entry named by Mid; only a result of "1" runs the follow-up updates,
				// but the redirect below happens either way.
				strMsg=resume.Person_Train_Delete(strPerid,Resid,Mid);      

				if(strMsg=="1")
				{
					Sql="Select Mid From [bst_Person_Train] Where Lang=2 And Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
					// If no Lang=2 training row is left for this resume, EnStateTrain is reset to
					// 0, undoing the 1 that btn_Submit_Click sets on add.
					if(!dsmdata.ReaderFlag(Sql))
					{
						//设置去掉英文项
						Sql="Update [bst_Person_Resume] Set EnStateTrain=0 Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
						dsmdata.UpdateData(Sql);
					}
				
					//更新记录
					Sql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
					dsmdata.UpdateData(Sql);
					Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString()+"";
					dsmdata.UpdateData(Sql);

					string backStr= resume.Build_HtmlResume(strPerid,Resid,"0");

				}

				// Redirecting to the bare Resid URL drops Action and Mid, so a refresh cannot
				// repeat the delete and the page reopens in add mode.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			else if(Action=="update")
			{
				// Edit mode swaps the panels, so btn_Update_Click rather than btn_Submit_Click
				// handles the save; it reads Mid again from the query string of this URL.
				pan_Add.Visible=false;
				pan_Update.Visible=true;

				lbl_Operate.Text="Edit Training";
				//读取培训信息

				SqlDataReader dr=resume.Person_Train_Read(strPerid,Resid,Mid);    //调用函数

				if(dr.Read())
				{
					string m_BeginYear,m_BeginMonth,m_EndYear,m_EndMonth;

					m_BeginYear=dr["BeginYear"].ToString();
					m_BeginMonth=dr["BeginMonth"].ToString();
					m_EndYear=dr["EndYear"].ToString();
					m_EndMonth=dr["EndMonth"].ToString();

					// A NULL column equals DBNull's text form and leaves that dropdown's selection
					// unchanged; a stored value missing from the list would make SelectedValue
					// throw.
					if(m_BeginYear!=System.DBNull.Value.ToString())
						ddl_eBeginYear.SelectedValue=m_BeginYear;

					if(m_BeginMonth!=System.DBNull.Value.ToString())
						ddl_eBeginMonth.SelectedValue=m_BeginMonth;

					if(m_EndYear!=System.DBNull.Value.ToString())
						ddl_eEndYear.SelectedValue=m_EndYear;

					if(m_EndMonth!=System.DBNull.Value.ToString())
						ddl_eEndMonth.SelectedValue=m_EndMonth;

					txt_TrainName.Text=dr["TrainName"].ToString();
					txt_TrainPlace.Text=dr["TrainPlace"].ToString();
					txt_LessonName.Text=dr["LessonName"].ToString();
					txt_CertName.Text=dr["CertName"].ToString();
					txt_TrainDesc.Text=dr["TrainDesc"].ToString();

					// The checkbox is checked unless the stored State is exactly "0", so a NULL
					// State also shows as checked.
					chk_State.Checked=true;
					if(dr["State"].ToString()=="0")		
						chk_State.Checked=false;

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
	
		#region 保存操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//定义变量
			string Action="0";
			string strMsg;
			string strPerid,strPerUsername;
			string Resid="0",Sql;
			
			DranoVio.Components.ResumeDB resume=new DranoVio.Components.ResumeDB();
			
			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//编号校验
			long ResidNum;
			if(!long.TryParse(Resid,out ResidNum))
				Resid="0";

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


            strPerid=Session["Perid"].ToString();
            strPerUsername=Session["perUsername"].ToString();    

			//参数获取
			string BeginYear,BeginMonth,EndYear,EndMonth;
			string TrainName,TrainPlace,LessonName,CertName,TrainDesc,State;
			// Every new entry is stored with Lang "2"; the list binding and the delete check in
			// Res_Resume_EnTrain_Init use the same value.
			string Lang="2";

			BeginYear=dsmpub.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth=dsmpub.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			EndYear=dsmpub.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			EndMonth=dsmpub.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

			TrainName=dsmpub.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace=dsmpub.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName=dsmpub.ReplaceString(txt_LessonName.Text.ToString());
			CertName=dsmpub.ReplaceString(txt_CertName.Text.ToString());
			// The description goes through ReplaceRichString, while the single-line fields above
			// use ReplaceString.
			TrainDesc=dsmpub.ReplaceRichString(txt_TrainDesc.Text.ToString());

			State="1";
			if(!chk_State.Checked)
			{
				State="0";
			}


			// The order check runs only when an end year other than "0" is chosen; with "0", the
			// entry is saved as open-ended and listed as Present.
			if(EndYear != "0" && !dsmpub.BeginAndEndDate_Validator(System.Convert.ToInt32(BeginYear),System.Convert.ToInt32(BeginMonth),System.Convert.ToInt32(EndYear),System.Convert.ToInt32(EndMonth)))
			{
				// When the check fails nothing is saved, and the message goes to lbl_DateValid
				// rather than lbl_Error.
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";     
			}
			else
			{

				//调用函数
				strMsg=resume.Person_Train_Add(strPerid,strPerUsername,Resid,BeginYear,BeginMonth,EndYear,EndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,Lang,State); 

				// Person_Train_Add signals failure with "0"; any other result counts as success,
				// which sets EnStateTrain=1 and UpdateDate in one statement.
				if(strMsg!="0")
				{
					//更新记录
					Sql="Update [bst_Person_Resume] Set EnStateTrain=1,UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
					dsmdata.UpdateData(Sql);
					Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString()+"";
					dsmdata.UpdateData(Sql);

					string backStr= resume.Build_HtmlResume(strPerid,Resid,Action);
					// The redirect reloads the page as a fresh GET, so the list is rebound with
					// the new entry and the add form comes back empty.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else 
					lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！"; 
			}
		}	
		#endregion

		#region 修改操作
		/// <summary>
		/// Saves the edit panel over the entry named by Mid, with the same field cleanup and date
		/// check as btn_Submit_Click, but with no Lang value and no change to EnStateTrain.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			//定义变量
			string Action="0",Sql;
			string strMsg;
			string strPerid,strPerUsername;
			string Resid="0",Mid="0";
		

			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}
			// Mid comes from the query string that opened the edit view; without it, "0" is passed
			// to Person_Train_Update.
			if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString()!="")
			{
				Mid=dsmpub.ReplaceString(Request.Params["Mid"].ToString());     
			}

			//编号校验
			long ResidNum;
			if(!long.TryParse(Resid,out ResidNum))
				Resid="0";

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


            strPerid=Session["Perid"].ToString();
            strPerUsername=Session["perUsername"].ToString();    

			//参数获取
			string BeginYear,BeginMonth,EndYear,EndMonth;
			string TrainName,TrainPlace,LessonName,CertName,TrainDesc,State;

			BeginYear=dsmpub.ReplaceString(ddl_eBeginYear.SelectedValue.ToString());
			BeginMonth=dsmpub.ReplaceString(ddl_eBeginMonth.SelectedValue.ToString());
			EndYear=dsmpub.ReplaceString(ddl_eEndYear.SelectedValue.ToString());
			EndMonth=dsmpub.ReplaceString(ddl_eEndMonth.SelectedValue.ToString());

			TrainName=dsmpub.ReplaceString(txt_TrainName.Text.ToString());
			TrainPlace=dsmpub.ReplaceString(txt_TrainPlace.Text.ToString());
			LessonName=dsmpub.ReplaceString(txt_LessonName.Text.ToString());
			CertName=dsmpub.ReplaceString(txt_CertName.Text.ToString());
			TrainDesc=dsmpub.ReplaceRichString(txt_TrainDesc.Text.ToString());
	
			State="1";
			if(!chk_State.Checked)
			{
				State="0";
			}

			if(EndYear != "0" && !dsmpub.BeginAndEndDate_Validator(System.Convert.ToInt32(BeginYear),System.Convert.ToInt32(BeginMonth),System.Convert.ToInt32(EndYear),System.Convert.ToInt32(EndMonth)))
			{
				lbl_DateValid.Text="<br><img src=../Images/Public/Icon1.gif align=absbottom> Start date must be before end date！";     
			}
			else
			{

				//调用函数
				strMsg=dsmres.Person_Train_Update(strPerid,strPerUsername,Resid,Mid,BeginYear,BeginMonth,EndYear,EndMonth,TrainName,TrainPlace,LessonName,CertName,TrainDesc,State); 

				// As with adding, only "0" counts as failure; the error goes to lbl_Error2, the
				// label in the edit panel.
				if(strMsg!="0")
				{
					//更新记录
					Sql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
					dsmdata.UpdateData(Sql);
					Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString()+"";
					dsmdata.UpdateData(Sql);

					string backStr= dsmres.Build_HtmlResume(strPerid,Resid,Action);
					// After a successful edit, the redirect drops Action and Mid, so the page
					// returns to the list in add mode.
					Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				}
				else 
					lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！"; 
			}
		}	
		#endregion

	}
}
