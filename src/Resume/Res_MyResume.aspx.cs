/*
 * Builds the signed-in person's resume overview. It shows a greeting with how many of the five
 * allowed resumes exist and when they were last updated, then lists each resume with its default
 * mark, per-language state, completeness stars and visibility icon. Row buttons send "delete" or
 * "refresh" commands. A delete removes the resume's rows from its related tables and recounts
 * ResumeNum. A refresh stamps the update times. Both commands then call mf_MyResume again, so the
 * summary and list are rebuilt on the same postback rather than through a redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_MyResume 的摘要说明。
	/// </summary>
	public class Res_MyResume : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeUpdateDate;
		protected System.Web.UI.WebControls.DataList lit_Resume;

		//自定义变量
		public String pub_WebName;
		Publics bll_pub = new Publics();
		Database bll_db = new Database();
		ResumeDB res_db = new ResumeDB();
		PersonDB per_db = new PersonDB();

		/// <summary>
		/// Runs only on the first GET. Command postbacks rebuild the page themselves in
		/// lit_Resume_ItemCommand.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (!this.Page.IsPostBack)
			{
				mf_CheckPerlogin();
				mf_Systemtitle();
				mf_MyResume();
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
		#region 根据参数返回数据表结果，重写为自定义的函数

		/// <summary>
		/// A single-argument Response.Redirect ends the response, so a visitor without both session
		/// values goes no further.
		/// </summary>
		private void mf_CheckPerlogin()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
		}
		
		/// <summary>
		/// If WebState reads "False", the closed-site message is written and Response.End stops the
		/// page. Otherwise WebName is stored for the markup.
		/// </summary>
		private void mf_Systemtitle ()
		{
			//获取系统参数
			Int32 pub_ColumnID = 0;
			Systems bll_system = new Systems();
			System.Data.SqlClient.SqlDataReader dr_list=bll_system.System_Parameter_Title (pub_ColumnID.ToString());
			if (dr_list != null)
			{
				if (dr_list["WebState"].ToString() == "False")  //全局站点状态
				{
					Response.Write (dr_list["CloseInfo"].ToString());
					dr_list.Close();
					Response.End();
				}

				pub_WebName = dr_list["WebName"].ToString();//站点名称
				dr_list.Close();
			}
		}
		#endregion

		#region 列出求职信息
		private void mf_MyResume()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
			
			//初始化数据
			String pub_Perid =Session["Perid"].ToString();
			String pub_Username =Session["perUsername"].ToString();
			String pub_Result_1,pub_Resume_Date,pub_Result_3;
			String pub_Sql,pub_Resume_Num;
			int pub_Resume_LeftNum;

			//获取简历总数
			pub_Sql="Select ResumeNum,ResumeUpdateDate From [bst_Person_Account] Where Perid='" + pub_Perid.Replace("'", "''") + "' And Username='" + pub_Username.Replace("'", "''") + "'"; 

			// Unlike the letter page, Perid is quoted here, and both values have single quotes
			// doubled.
			System.Data.SqlClient.SqlDataReader dr_list=bll_db.ReaderRow(pub_Sql);
			
			if (dr_list!=null)
			{
				pub_Resume_Num = dr_list["ResumeNum"].ToString();

				// The remaining capacity is 5 minus the stored count, so ResumeNum 3 leaves 2.
				pub_Resume_LeftNum = 5-Convert.ToInt32(pub_Resume_Num);

				// The count is compared as text, so only the exact string "0" selects the
				// no-resume greeting and skips the date.
				if (pub_Resume_Num == "0")
				{
					pub_Result_1 = pub_Username.ToString() + "：您好，您目前还没有简历，最多可保存5份";
					pub_Result_3 = "";
					lbl_ResumeNum.Text = pub_Result_1;
					lbl_ResumeUpdateDate.Text = pub_Result_3;
				}
				else
				{
					pub_Resume_Date = dr_list["ResumeUpdateDate"].ToString();

					// The date is assembled from separate parts without zero padding, so minute 5
					// shows as "5", not "05".
					pub_Result_3= Convert.ToDateTime(pub_Resume_Date).Year.ToString () + "年" +
						Convert.ToDateTime(pub_Resume_Date).Month.ToString () + "月" +
						Convert.ToDateTime(pub_Resume_Date).Day.ToString () + "日 " + 
						Convert.ToDateTime(pub_Resume_Date).Hour.ToString () + "：" +
						Convert.ToDateTime(pub_Resume_Date).Minute.ToString ();
					// The remaining count is worked out from 5 before this line, so a stored
					// ResumeNum above 5 would show a negative remainder.
					lbl_ResumeNum.Text = pub_Username.ToString() + "：您好，您目前共有 "+ pub_Resume_Num.ToString() +" 份简历，还可以保存 " + pub_Resume_LeftNum.ToString() + " 份；<br>";
					lbl_ResumeUpdateDate.Text = "您最近一次更新简历的时间是 "+pub_Result_3.ToString ();

				}
				//判断数据读取尾
				dr_list.Close();
			}

			//获取简历列表
			mf_List(pub_Perid, pub_Username);
		}

		/// <summary>
		/// This runs even when no account row was found, so the list can appear without a greeting.
		/// </summary>
		private void mf_List(string pub_Perid, string pub_Username)
		{
			DataView dv_list = res_db.Person_Resume_MyList(pub_Perid, pub_Username);
			lit_Resume.DataSource = dv_list;
			lit_Resume.DataBind();
			dv_list.Dispose();
		}
		#endregion

		#region 重写ItemDataBound
		protected void lit_Resume_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Values are read by column position, and the order from Person_Resume_MyList must
			// match. Index 0 is the id, 6 visibility, 7 the default flag, 8 and 12 the stored
			// levels, 10 and 11 the Chinese and English states, and 13 to 16 the basic and Cv
			// completeness flags. The lock icon appears only when the visibility value is numeric.
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Default =(Label)e.Item.FindControl ("lbl_Default");
				Label lbl_CnLanguage =(Label)e.Item.FindControl ("lbl_CnLanguage");
				Label lbl_EnLanguage =(Label)e.Item.FindControl ("lbl_EnLanguage");
				Label lbl_CnLevel =(Label)e.Item.FindControl ("lbl_CnLevel");
				Label lbl_EnLevel =(Label)e.Item.FindControl ("lbl_EnLevel");
				Label lbl_VisitState =(Label)e.Item.FindControl ("lbl_VisitState");

				//操作按纽
				Panel pan_CnOperate =(Panel)e.Item.FindControl ("pan_CnOperate");
				Panel pan_EnOperate =(Panel)e.Item.FindControl ("pan_EnOperate");
				//删除确认
				LinkButton lbn_delete=(LinkButton)e.Item.FindControl ("lbn_Delete");
				// Returning false from the confirm cancels the delete postback.
				lbn_delete.Attributes.Add("onclick","return confirm ('简历删除后将不能恢复，确认是否删除？')");


				//获取简历ID
				String pub_resultid=((DataRowView)e.Item.DataItem).Row.ItemArray [0].ToString ();
				//默认简历
				String pub_Default=((DataRowView)e.Item.DataItem).Row.ItemArray [7].ToString();
				//可见状态
				String pub_VisitState=((DataRowView)e.Item.DataItem).Row.ItemArray [6].ToString ();
				//中文简历状态
				String pub_CnState=((DataRowView)e.Item.DataItem).Row.ItemArray [10].ToString ();
				String pub_CnLevel=((DataRowView)e.Item.DataItem).Row.ItemArray [8].ToString ();
				//英文简历状态
				String pub_EnState=((DataRowView)e.Item.DataItem).Row.ItemArray [11].ToString ();
				String pub_EnLevel=((DataRowView)e.Item.DataItem).Row.ItemArray [12].ToString ();
				//中文简历完整性
				String pub_CnBasic=((DataRowView)e.Item.DataItem).Row.ItemArray [13].ToString ();
				String pub_CnCv=((DataRowView)e.Item.DataItem).Row.ItemArray [14].ToString ();
				//英文简历完整性
				String pub_EnBasic=((DataRowView)e.Item.DataItem).Row.ItemArray [15].ToString ();
				String pub_EnCv=((DataRowView)e.Item.DataItem).Row.ItemArray [16].ToString ();
				
				//默认简历显示
				if (pub_Default=="1")
					lbl_Default.Text= "<font color=#ff6600><b>√</b></font> <a href=Res_Resume_Default.aspx?Resid=" + pub_resultid.ToString() + "&Prevurl=Index.aspx class=uline>设置</a>";
				
				//中文简历列表
				if (pub_CnState=="1")
				{
					lbl_CnLanguage.Text="中文";
					// The version is marked incomplete when either the basic or the Cv flag
					// differs from "1".
					if (pub_CnBasic != "1" || pub_CnCv !="1") lbl_CnLanguage.Text +=" <font color=#ff6600>不完整</font>";

					// Both flags missing forces level "0", and exactly one missing forces "1".
					// Only when both are "1" does the stored level from column 8 stay. For
					// example, basic "1" with Cv "0" gives Star1_1.gif.
					if (pub_CnBasic !="1" && pub_CnCv != "1")
					{
						pub_CnLevel="0";
					}
					else if (pub_CnBasic !="1" || pub_CnCv != "1")
					{
						pub_CnLevel="1";
					}
					// The level becomes part of the star image name and is passed to Resume_Level
					// for the alt text.
					lbl_CnLevel.Text="<img src=../Images/Resume/Star1_"+pub_CnLevel.ToString ()+".gif width=55 height=10 alt=简历完整度：" + bll_pub.Resume_Level (pub_CnLevel.ToString ()) + ">";
					pan_CnOperate.Visible=true;
				}
				else
				{
					// With no Chinese version, the cell becomes a link to start one for this
					// Resid, and the edit panel is hidden.
					lbl_CnLanguage.Text="<a href=Res_Create_Basic.aspx?Resid=" + pub_resultid.ToString() + " class=uline>填写中文简历</a>";
					lbl_CnLevel.Text="&nbsp;";
					pan_CnOperate.Visible=false;
				}

				//英文简历列表
				if(pub_EnState=="1")
				{
					lbl_EnLanguage.Text="英文";
					if (pub_EnBasic != "1" || pub_EnCv !="1") lbl_EnLanguage.Text +=" <font color=#ff6600>不完整</font>";

					// Applies the same level rule to the English flags, keeping column 12's stored
					// level only when both flags are "1".
					if (pub_EnBasic !="1" && pub_EnCv !="1")
						pub_EnLevel="0";
					else if (pub_EnBasic !="1" || pub_EnCv != "1")
						pub_EnLevel="1";
                    
					lbl_EnLevel.Text="<img src=../Images/Resume/Star1_" + pub_EnLevel.ToString() + ".gif width=55 height=10 alt=简历完整度：" + bll_pub.Resume_Level(pub_EnLevel.ToString ()) + ">";
					pan_EnOperate.Visible=true;	
				}
				else
				{
					// With no English version, the cell links to the English basic page for this
					// Resid, and its edit panel is hidden.
					lbl_EnLanguage.Text="<a href=Res_Create_EnBasic.aspx?Resid=" + pub_resultid.ToString() + " class=uline>填写英文简历</a>";
					lbl_EnLevel.Text="&nbsp;";
					pan_EnOperate.Visible=false;	
				}

				//可见性
				if (bll_pub.IsNumeric(pub_VisitState)) 
					lbl_VisitState.Text = "<img src=../Images/Resume/Icon3_Lock" + pub_VisitState.ToString() + ".gif width=16 height=15 alt=" + bll_pub.Resume_VisitState (pub_VisitState) + ">";
			}		
		}
		#endregion

		#region 删除简历
		/// <summary>
		/// Command names are matched exactly and in lowercase, so the template's CommandName must
		/// be "delete" or "refresh".
		/// </summary>
		protected void lit_Resume_ItemCommand(object sender, DataListCommandEventArgs e)
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());

			//初始化数据
			String pub_Perid =Session["Perid"].ToString();
			// The cast unboxes the key, so it throws unless the stored DataKey is an Int32.
			int pub_resultid=(int)lit_Resume.DataKeys[e.Item.ItemIndex];
			String pub_Sql;

			//判断类型 删除，刷新
			switch (e.CommandName.ToString())
			{
				// Rows in the eight related tables are removed for this Perid and Resid before the
				// resume row itself. Each statement is its own UpdateData call, so a failure
				// partway leaves the earlier deletions in place.
				case "delete":
					//删除教育培训
					pub_Sql="Delete [bst_Person_Educate] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除培训经历
					pub_Sql="Delete [bst_Person_Train] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除工作经历
					pub_Sql="Delete [bst_Person_Work] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除语言能力
					pub_Sql="Delete [bst_Person_Language] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除IT技能
					pub_Sql="Delete [bst_Person_ItSkill] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除专业技能
					pub_Sql="Delete [bst_Person_Item] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除证书技能
					pub_Sql="Delete [bst_Person_Certificate] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);


					//删除补充信息
					pub_Sql="Delete [bst_Person_Addons] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//删除基本信息
					pub_Sql="Delete [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() +" And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					//系统记录写入
					pub_Sql="Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() +"),ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
					// ResumeNum is recounted from bst_Person_Resume by Perid alone, and the
					// account update time is set to the database server's current time.
					bll_db.UpdateData(pub_Sql);
					
					break;
				// A refresh stamps the resume's UpdateDate and the account's ResumeUpdateDate with
				// the server time and leaves the data unchanged.
				case "refresh":
					pub_Sql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_resultid.ToString(); 
					bll_db.UpdateData(pub_Sql);

					pub_Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
					bll_db.UpdateData(pub_Sql);

					break;
				// Any other command changes nothing but still falls through to the rebuild below.
				default:
					break;
			}
			// Rebuilding here re-reads the count and date and rebinds the list, so the change
			// shows without a redirect.
			mf_MyResume();
		}
		#endregion
	}
}
