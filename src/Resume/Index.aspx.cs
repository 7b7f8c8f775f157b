/*
 * Shows the signed-in person's resumes. On first load it sends visitors who lack either session
 * key to the person login page, and stops with the closing notice if the site is switched off. It
 * then writes a count and last-update summary and binds the resume list. lit_Resume_ItemDataBound
 * decorates each row from fixed column positions. A row command deletes or refreshes one resume,
 * then rebuilds the summary and list through Resume_Person_Show. Session "Perid" and "perUsername"
 * carry the identity used by every query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		Publics publics=new Publics();
		Database db=new Database();
		ResumeDB ResumeBasic=new ResumeDB();
		PersonDB perdb=new PersonDB();
	
		public string pub_WebName;

		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeUpdateDate;
		/// <summary>
		/// Resume list; its DataKeys must hold int resume ids because lit_Resume_ItemCommand casts
		/// them directly.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Resume;

	
		/// <summary>
		/// Only the first request runs these; row-command postbacks refresh the data themselves.
		/// The login check comes first because Response.Redirect ends the response, so nothing
		/// below runs for a visitor without a session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				IsLogin_Person();
				System_Parameter_Title();
				Resume_Person_Show();
			}
		}

		#region 登录验证
		private void IsLogin_Person()
		{
			// Missing either key sends the user to login with this page's path as Prevurl.
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 网站参数
		private void System_Parameter_Title()
		{
			int pub_Logtype=0;
			Systems sys_data=new Systems();
			SqlDataReader sr=sys_data.System_Parameter_Title(pub_Logtype.ToString());
			if(sr != null)
			{
				// A closed site shows the stored notice instead of the page. The reader is closed
				// before Response.End because End stops the request and the Close below would
				// never run.
				if(sr["WebState"].ToString()=="False")
				{
					Response.Write(sr["CloseInfo"].ToString());
					sr.Close();
					Response.End();
				}
				pub_WebName=sr["WebName"].ToString();
				sr.Close();
			}
		}
		#endregion

		#region web 窗体设计器生成的代码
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

		#region 简历查询
		private void Resume_Person_Show()
		{
			// Repeated because lit_Resume_ItemCommand calls this on postback, where Page_Load
			// skipped IsLogin_Person; without it the ToString calls below would fail on a null
			// session value.
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string pub_Perid=Session["Perid"].ToString();
			string pub_perUsername=Session["perUsername"].ToString();

			string SQL_Statement,pub_Datetime;
			string st_ResumeNum,st_ResumeUpdateDate;
			int pub_CanResumeNum;
			SqlDataReader sr;
		
			//简单查询简历数
			SQL_Statement="Select ResumeNum,ResumeUpdateDate From [bst_Person_Account] Where Perid='" + pub_Perid.ToString() + "' And Username='" + pub_perUsername.ToString() + "'";
			// A null reader skips the summary, but the list is still bound below.
			sr=db.ReaderRow(SQL_Statement);
			if(sr != null)
			{
				st_ResumeNum=sr["ResumeNum"].ToString();
				// Five is the cap quoted in the message text; ResumeNum "2" gives 3 remaining.
				// Convert.ToInt32 throws if the column is not numeric.
				pub_CanResumeNum=5 - Convert.ToInt32(st_ResumeNum);
				// Compared as text, so only exactly "0" counts as having no resumes.
				if(st_ResumeNum == "0")
				{
					lbl_ResumeNum.Text=pub_perUsername.ToString() + "：您好，您目前还没有简历，最多可保存5份";
					lbl_ResumeUpdateDate.Text="";
				}
				else
				{
					st_ResumeUpdateDate=sr["ResumeUpdateDate"].ToString();
					// Minutes are not padded, so 14:07 shows as 14：7. An empty or non-date value
					// makes Convert.ToDateTime throw.
					pub_Datetime=Convert.ToDateTime(st_ResumeUpdateDate).Year.ToString() + "年" + Convert.ToDateTime(st_ResumeUpdateDate).Month.ToString() + "月" + Convert.ToDateTime(st_ResumeUpdateDate).Day.ToString() + "日 " + Convert.ToDateTime(st_ResumeUpdateDate).Hour.ToString() + "：" + Convert.ToDateTime(st_ResumeUpdateDate).Minute.ToString();
					lbl_ResumeNum.Text=pub_perUsername.ToString() + "：您好，您目前共有 " + st_ResumeNum.ToString() + " 份简历，还可以保存 " + pub_CanResumeNum.ToString() + " 份；<br>";
					lbl_ResumeUpdateDate.Text="您最近一次更新简历的时间是 " + pub_Datetime.ToString();
				}
				sr.Close();
			}

			Resume_Person_List(pub_Perid,pub_perUsername);
		}
		private void Resume_Person_List(string pub_Perid,string pub_perUsername)
		{
			//读取简历内容
			DataView MyData=ResumeBasic.Person_Resume_MyList(pub_Perid,pub_perUsername);
			// Disposing the view right after DataBind is fine, because the items have already been
			// built from it.
			lit_Resume.DataSource=MyData;
			lit_Resume.DataBind();
			MyData.Dispose();
		}
		protected void lit_Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows carry the labels and panels looked up below; header, footer and
			// separator items are skipped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Default=(Label)e.Item.FindControl("lbl_Default");
                Label lbl_CnLanguage = (Label)e.Item.FindControl("lbl_CnLanguage");
                Label lbl_EnLanguage = (Label)e.Item.FindControl("lbl_EnLanguage");
                Label lbl_CnLevel = (Label)e.Item.FindControl("lbl_CnLevel");
                Label lbl_EnLevel = (Label)e.Item.FindControl("lbl_EnLevel");

				Label lbl_VisitState=(Label)e.Item.FindControl("lbl_VisitState");
				Panel pan_CnOperate=(Panel)e.Item.FindControl("pan_CnOperate");
				Panel pan_EnOperate=(Panel)e.Item.FindControl("pan_EnOperate");
				LinkButton lbn_Delete=(LinkButton)e.Item.FindControl("lbn_Delete");
				// Cancelling the confirm dialog returns false and stops the postback, so the
				// delete command only reaches lit_Resume_ItemCommand after the user agrees.
				lbn_Delete.Attributes.Add("onclick","return confirm ('简历删除后将不能恢复，确认是否删除？')");
				

				string pub_Resid,pub_LogoType,pub_VisitState;
				string pub_ResumeFlag,pub_Cnlog,pub_Enlog;
				string pub_EnResumeFlag;
				string pub_CnFlag1,pub_CnFlag2,pub_EnFlag1,pub_EnFlag2;

				// Values are read by position, so the column order from Person_Resume_MyList must
				// not change: 0 resume id, 6 visit state, 7 √ marker, 8 and 12 stored level, 10
				// and 11 whether each language version is filled, 13 to 16 two section flags per
				// language.
				DataRowView drv=(DataRowView)e.Item.DataItem;

				pub_Resid=drv.Row.ItemArray[0].ToString();
				pub_LogoType=drv.Row.ItemArray[7].ToString();
				pub_VisitState=drv.Row.ItemArray[6].ToString();

				pub_Cnlog=drv.Row.ItemArray[10].ToString();
				pub_ResumeFlag=drv.Row.ItemArray[8].ToString();

				pub_CnFlag1=drv.Row.ItemArray[13].ToString();
				pub_CnFlag2=drv.Row.ItemArray[14].ToString();

				pub_Enlog=drv.Row.ItemArray[11].ToString();
				pub_EnResumeFlag=drv.Row.ItemArray[12].ToString();

				pub_EnFlag1=drv.Row.ItemArray[15].ToString();
				pub_EnFlag2=drv.Row.ItemArray[16].ToString();

				if(pub_LogoType=="1")
					lbl_Default.Text="<font color=#ff6600><b>√</b></font> <a href=Res_Resume_Default.aspx?Resid=" + pub_Resid.ToString() + "&Prevurl=Index.aspx class=uline>设置</a>";

				if(pub_Cnlog=="1")
				{
                    lbl_CnLanguage.Text = "中文";
                    // Either flag not "1" marks the Chinese version 不完整.
                    if (pub_CnFlag1 != "1" || pub_CnFlag2 != "1")
					{
                        lbl_CnLanguage.Text += " <font color=#ff6600>不完整</font>";
					}

                    // The stored level is overridden: both flags unset gives "0", one unset gives
                    // "1", and both set keeps column 8. For example, flags "1" and "0" give level
                    // "1" and Star1_1.gif.
                    if (pub_CnFlag1 != "1" && pub_CnFlag2 != "1")
					{
                        pub_ResumeFlag = "0";
                    }
                    else if (pub_CnFlag1 != "1" || pub_CnFlag2 != "1")
					{
						pub_ResumeFlag="1";
					}
					
					lbl_CnLevel.Text = "<img src=../Images/Resume/Star1_" + pub_ResumeFlag + ".gif width=55 height=10 alt=简历完整度：" + publics.Resume_Level(pub_ResumeFlag) + ">";
					pan_CnOperate.Visible=true;
				}
				else
				{
                    // With no Chinese version, this shows a create link and hides the operation
                    // panel.
                    lbl_CnLanguage.Text = "<a href=Res_Create_Basic.aspx?Resid=" + pub_Resid.ToString() + " class=uline>填写中文简历</a>";
                    lbl_CnLevel.Text = "&nbsp;";
					pan_CnOperate.Visible=false;
				}

                // Same rules as Chinese, using columns 11, 12, 15 and 16.
                if (pub_Enlog == "1")
				{
					lbl_EnLanguage.Text="英文";
                    if (pub_EnFlag1 != "1" || pub_EnFlag2 != "1")
					{
                        lbl_EnLanguage.Text += " <font color=#ff6600>不完整</font>";
					}

                    if (pub_EnFlag1 != "1" && pub_EnFlag2 != "1")
					{
                        pub_EnResumeFlag = "0";
                    }
                    else if (pub_EnFlag1 != "1" || pub_EnFlag2 != "1")
					{
						pub_EnResumeFlag="1";
					}
					
					lbl_EnLevel.Text="<img src=../Images/Resume/Star1_" + pub_EnResumeFlag + ".gif width=55 height=10 alt=简历完整度：" + publics.Resume_Level(pub_EnResumeFlag) + ">";
					
					pan_EnOperate.Visible=true;
				}
                else
				{
                    lbl_EnLanguage.Text = "<a href=Res_Create_EnBasic.aspx?Resid=" + pub_Resid.ToString() + " class=uline>填写英文简历</a>";
                    lbl_EnLevel.Text = "&nbsp;";
					pan_EnOperate.Visible=false;
				}
				
				// Only a numeric visit state is put into the icon file name; otherwise the label
				// is left as it is.
				if(publics.IsNumeric(pub_VisitState))
				{
					lbl_VisitState.Text="<img src=../Images/Resume/Icon3_Lock" + pub_VisitState + ".gif width=16 height=15 alt=" + publics.Resume_VisitState(pub_VisitState) + ">";
				}
			}
		}
		protected void lit_Resume_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			int BasicID;
			
			string pub_Perid=Session["Perid"].ToString();
			string SQL_Statement;
			
			
			// Every statement below also filters by the session Perid, so resumes of other people
			// are not matched.
			BasicID=(int)lit_Resume.DataKeys[e.Item.ItemIndex];
			switch(e.CommandName.ToString())
			{
				// The switch compares case-sensitively; any other command name only rebinds.
				case "delete":
					// Detail tables are cleared first; the bst_Person_Resume row goes last.
					SQL_Statement="Delete [bst_Person_Educate] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Train] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Work] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Language] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_ItSkill] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Item] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Certificate] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Addons] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Delete [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					if(System.IO.File.Exists(Server.MapPath("../Html/Resume/" + BasicID + ".html")))
						System.IO.File.Delete(Server.MapPath("../Html/Resume/" + BasicID + ".html"));

					// Recounted from bst_Person_Resume rather than decremented, so ResumeNum
					// matches the rows actually left.
					SQL_Statement="Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + "),ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
					db.UpdateData(SQL_Statement);

					break;
				case "refresh":
					//更新简历更新时间
					SQL_Statement="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + pub_Perid.ToString() + " And Resid=" + BasicID.ToString();
					db.UpdateData(SQL_Statement);

					SQL_Statement="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + pub_Perid.ToString();
					db.UpdateData(SQL_Statement);

					break;
			}
			// Page_Load binds only on the first request, so the summary and list are rebuilt here
			// to show the command's result.
			Resume_Person_Show();
		}
		#endregion
	}
}
