/*
 * Shows a signed-in member's résumés, with a count and the last update time, and handles delete
 * and refresh commands from the list. Page_Load needs a Subid in session and stores it on every
 * request. On the first request it then checks login, applies the sub-site settings, which can end
 * the response, and calls ShowResume. ShowResume reads ResumeNum and ResumeUpdateDate from
 * bst_Person_Account and then binds the list. lit_Resume_ItemDataBound turns each row into
 * language links, completeness stars and a visit-state icon, reading columns by position.
 * lit_Resume_ItemCommand changes the database and rebinds through ShowResume.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using DranoVio.Components;
using Discuz.Config;
using Discuz.Common;
using Discuz.Entity;

namespace DranoVio.c_Resume 
{
	public class Res_MyResume : Page 
	{
		/// <summary>
		/// Filled by LoadSubSystem from the WebName column; stays null when no parameter reader is
		/// returned.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] on every request, postbacks included, before any other step
		/// uses it.
		/// </summary>
		public string pub_Subid;

		#region 代码

		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeUpdateDate;
		protected System.Web.UI.WebControls.DataList lit_Resume;
		Publics dsql = new Publics();
		Database dbc = new Database();
		ResumeDB RD = new ResumeDB();
		PersonDB PD = new PersonDB();
      
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the request goes to the site index, and return keeps the
			// rest of Page_Load from running.
			if(Session["Subid"]==null){ Response.Redirect("../Index.aspx"); return; }
			pub_Subid = Session["Subid"].ToString();
			// Login check, site settings and binding run only on the first request; after a
			// postback the list is rebuilt by lit_Resume_ItemCommand calling ShowResume.
			if (!Page.IsPostBack)
			{
				LoginState();
				LoadSubSystem();
				ShowResume();
			} 
		}

		/// <summary>
		/// Sends the visitor to the login page with the current path as Prevurl when either Perid
		/// or perUsername is missing from session.
		/// </summary>
		private void LoginState()
		{
			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString());
		}
      
		private void LoadSubSystem()
		{
			//子系统设置
			Systems SD = new Systems();
			// Columns are read without calling Read, so the returned reader must already sit on a
			// row; a null reader skips the closed-site check entirely.
			SqlDataReader dr = SD.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// The WebState value is compared as the text "False"; a closed sub-site gets its
				// CloseInfo text written and Response.End stops the request before WebName is
				// read.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
      
		#endregion

		#region 简历管理
		private void ShowResume()
		{
			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString());
			string strPerid = Session["Perid"].ToString();
			string strUsername = Session["perUsername"].ToString();
			// Only the user name has its single quotes doubled before being placed inside the SQL
			// literal.
			string strSQL ="Select ResumeNum,ResumeUpdateDate From [bst_Person_Account] Where Perid='" + strPerid.ToString() + "' And Username='" + strUsername.ToString().Replace("'", "''") + "'";

			string resumenum,resumeupdatedate;
			int resumecount;
			// As with the settings reader, fields are read straight away, so ReaderRow must return
			// a reader already on the account row.
			SqlDataReader dr = dbc.ReaderRow(strSQL);
			if (dr!=null)
			{
				resumenum = dr["ResumeNum"].ToString();
				// Remaining slots are 5 minus the stored count, for example ResumeNum "3" gives 2;
				// the total of 5 is fixed here and in the message text.
				resumecount = 5-Convert.ToInt32(resumenum);
				// The zero case is matched on the text "0"; any other count shows the update date,
				// which then must parse as a DateTime.
				if (resumenum == "0")
				{
					lbl_ResumeNum.Text = strUsername.ToString() + "：您好，您目前还没有简历，最多可保存5份";
					lbl_ResumeUpdateDate.Text = "";
				}
				else
				{
					resumeupdatedate = dr["ResumeUpdateDate"].ToString();
					DateTime td = Convert.ToDateTime(resumeupdatedate);
					// Month, day, hour and minute are not zero-padded, so a time of 9:05 is shown
					// as 9：5.
					string tdt = td.Year.ToString() + "年" + td.Month.ToString() + "月" + td.Day.ToString() + "日 " + td.Hour.ToString() + "：" + td.Minute.ToString();

					lbl_ResumeNum.Text = strUsername.ToString() + "：您好，您目前共有 "+resumenum.ToString()+" 份简历，还可以保存 "+resumecount.ToString()+" 份；<br>";
					lbl_ResumeUpdateDate.Text = "您最近一次更新简历的时间是 " + tdt.ToString();
				}
				dr.Close();
			} 

			//取得设置项目,显示简历清单
			LoadMyResumeList(strPerid,strUsername);
		}

		private void LoadMyResumeList(string perid,string username)
		{
			DataView dv = RD.Person_Resume_MyList(perid,username);
			lit_Resume.DataSource =dv;
			lit_Resume.DataBind();
			// The view is disposed right after DataBind, once the items have been created from it.
			dv.Dispose();
		}

		protected void lit_Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items are skipped; only data rows carry a DataRowView.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//附加信息是否完整
				Label lbl_Default = (Label)e.Item.FindControl("lbl_Default");
				Label lbl_CnLanguage = (Label)e.Item.FindControl("lbl_CnLanguage");
				Label lbl_EnLanguage = (Label)e.Item.FindControl("lbl_EnLanguage");
				//当前简历完整度
				Label lbl_CnLevel = (Label)e.Item.FindControl("lbl_CnLevel");
				Label lbl_EnLevel = (Label)e.Item.FindControl("lbl_EnLevel");
				//访问状态
				Label lbl_VisitState = (Label)e.Item.FindControl("lbl_VisitState");
				//中英文面板
				Panel pan_CnOperate = (Panel)e.Item.FindControl("pan_CnOperate");
				Panel pan_EnOperate = (Panel)e.Item.FindControl("pan_EnOperate");

				//删除操作
				LinkButton lbn_Delete = (LinkButton)e.Item.FindControl("lbn_Delete");
				// The browser confirm runs before the postback, and answering Cancel returns false
				// so the delete command is never sent.
				lbn_Delete.Attributes.Add("onclick", "return confirm ('简历删除后将不能恢复，确认是否删除？')");

				// Columns are taken by position: 0 résumé id, 6 visit state, 7 default flag, 8 and
				// 12 stored Chinese and English levels, 10 and 11 Chinese and English presence
				// flags, 13 to 16 the two completion flags for each language.
				string resid = ((DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString();
				string defaultstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string visitstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();

				string cnstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();
				string cnlevel = ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
				string enstate;
				string enlevel;
				enstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString();
				enlevel = ((DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString();

				string bc_istate = ((DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString();
				string bc_wstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString();

				string en_bistate = ((DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString();
				string en_bwstate = ((DataRowView) e.Item.DataItem).Row.ItemArray[16].ToString();
				
				//设为默认
				if (defaultstate =="1")
				{
					// Only a default résumé gets the check mark and link; other rows keep the
					// label text from the template.
					lbl_Default.Text = "<font color=#ff6600><b>√</b></font> <a href=Res_Resume_Default.aspx?Resid="+resid.ToString()+"&Prevurl=Index.aspx class=uline>设置</a>";
				}

				//中文简历
				if (cnstate =="1")
				{
					lbl_CnLanguage.Text = "中文";
					//基本信息填写完整，但简历未完整
					if (bc_istate !="1" || bc_wstate !="1")
					{
						lbl_CnLanguage.Text += " <font color=#ff6600>不完整</font>";
					}
					// The stored level is overridden by the two completion flags: both not "1"
					// gives "0", exactly one not "1" gives "1", both "1" keeps column 8. For
					// example bc_istate "1" and bc_wstate "0" give Star1_1.gif.
					if ( bc_istate !="1" && bc_wstate !="1")
					{
						cnlevel = "0";
					}
					else if( bc_istate !="1" || bc_wstate !="1")
					{
						cnlevel = "1";
					}
					
					lbl_CnLevel.Text = "<img src=../Images/Resume/Star1_"+cnlevel+".gif width=55 height=10 alt=简历完整度："+dsql.Resume_Level(cnlevel)+">";
					pan_CnOperate.Visible =true;
				}
				else
				{
					// Without a Chinese version the row offers a link to start one for this Resid
					// and hides the Chinese operation panel.
					lbl_CnLanguage.Text = "<a href=Res_Create_Basic.aspx?Resid="+resid.ToString()+" class=uline>填写中文简历</a>";
					lbl_CnLevel.Text = "&nbsp;";
					pan_CnOperate.Visible =false;
				}

				//英文简历
				if (enstate =="1")
				{
					lbl_EnLanguage.Text = "英文";
					//基本信息填写完整，但简历未完整
					if (en_bistate !="1" || en_bwstate !="1")
					{
						lbl_EnLanguage.Text += " <font color=#ff6600>不完整</font>";
					}
					// The same override applies to the English level, using columns 15 and 16.
					if ( en_bistate !="1" && en_bwstate !="1")
					{
						enlevel = "0";
					}
					else if( en_bistate !="1" || en_bwstate !="1")
					{
						enlevel = "1";
					}

					lbl_EnLevel.Text = "<img src=../Images/Resume/Star1_"+enlevel+".gif width=55 height=10 alt=简历完整度："+dsql.Resume_Level(enlevel)+">";
					pan_EnOperate.Visible =true;
				}
				else
				{
					lbl_EnLanguage.Text = "<a href=Res_Create_EnBasic.aspx?Resid="+resid.ToString()+" class=uline>填写英文简历</a>";
									
					lbl_EnLevel.Text = "&nbsp;";
					pan_EnOperate.Visible =false;
				}
																     
				//访问状态
				if (dsql.IsNumeric(visitstate))
				{
					// Only a numeric visit state selects an icon, named Icon3_Lock followed by
					// that number; otherwise the label keeps its template text.
					lbl_VisitState.Text = "<img src=../Images/Resume/Icon3_Lock"+visitstate+".gif width=16 height=15 alt="+dsql.Resume_VisitState(visitstate)+">";
				}
			}
		}

		protected void lit_Resume_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//登录验证
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + (Request.CurrentExecutionFilePath).ToString());
			int resid;
			//获得会员信息
			string perid = Session["Perid"].ToString();
			// The key is unboxed straight to int, so the list's key field must be an int column.
			resid = (int)lit_Resume.DataKeys[e.Item.ItemIndex];

			string strSQL;
			switch(e.CommandName.ToString())
			{
				// Rows in the eight detail tables go first and the résumé row last; all use both
				// Perid and Resid, so only the member's own rows match.
				case "delete":
					strSQL = "Delete [bst_Person_Educate] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Train] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Work] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Language] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_ItSkill] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Item] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Certificate] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Addons] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Delete [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					//更新简历总份数
					strSQL = "Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + perid.ToString() + "),ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
					dbc.UpdateData(strSQL);

					break;
				case "refresh":
					//刷新简历更新时间
					strSQL = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
					dbc.UpdateData(strSQL);

					strSQL = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
					dbc.UpdateData(strSQL);
					break;
			}
			// Rebinding runs for every command name, including unknown ones, so the count, date
			// and list show the state after the change.
			ShowResume();
		}
		#endregion
	}
}
