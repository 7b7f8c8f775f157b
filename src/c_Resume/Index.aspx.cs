/*
 * Shows a signed-in person their saved resumes and handles deleting or refreshing one. Every
 * request first needs a Subid in session; on first load the page checks the member session (Perid
 * and perUsername) and reads the site's open state and name. It then fills the count and
 * last-update labels and binds the DataList, whose ItemDataBound handler turns each row's columns
 * into HTML. ItemCommand runs on a postback from a row button: it deletes or refreshes that resume
 * in the database and then rebuilds the labels and list.
 */
using System;
using System.IO;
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
	/// Create 把代码和HTML分离
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		//定义变量
		public string pub_WebName,pub_Subid;
		/// <summary>
		/// Controls declared in the page markup, bound to these fields by matching ID.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeUpdateDate;
		protected System.Web.UI.WebControls.DataList lit_Resume;

		//公共类
		private DranoVio.Components.Publics cls_Publics=new DranoVio.Components.Publics();
		//数据访问类
		private DranoVio.Components.Database		data_Provider=new DranoVio.Components.Database();			//数据提供者
		private DranoVio.Components.ResumeDB		data_Resume=new DranoVio.Components.ResumeDB();			//简历

		//人才类
		private DranoVio.Components.PersonDB		data_Person=new DranoVio.Components.PersonDB();			//人才

		/// <summary>
		/// Response.Redirect with only a URL ends the response, so pub_Subid is assigned only when
		/// the session holds a Subid.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//获得参数
			if (Session["Subid"]==null){Response.Redirect("../Index.aspx");}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}

			// 在此处放置用户代码以初始化页面
			if (Page.IsPostBack==false)
			{
				//检测会员身份
				CheckEmployer_Person();
				//初始化站点信息
				Sys_Parameter_Title();
				// The list is built only on the first GET. On postbacks the DataList is restored
				// from view state, and ItemCommand rebuilds it after changing data.
				Person_Resume_List();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event before the base Init logic
		/// runs, so Load later reaches Page_Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 站点参数
		//得到站点参数
		private void Sys_Parameter_Title()
		{
			DranoVio.Components.Systems cls_Systems=new DranoVio.Components.Systems();

			//定义变量
			System.Data.SqlClient.SqlDataReader		reader;

			//执行查询
			reader=cls_Systems.System_Parameter_Title(pub_Subid);
			//操作数据记录
			if (reader!=null)
			{
				//站点状态
				if (reader["WebState"].ToString()=="False")
				{
					// When the site is closed, CloseInfo is written and Response.End stops the
					// request, so WebName is never read. The reader is closed first because End
					// ends page execution.
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				//站点域名
				pub_WebName=reader["WebName"].ToString();

				reader.Close();
			}
		}
		#endregion

		#region 人才简历列表
		///检测会员身份
		private void CheckEmployer_Person()
		{
			//读取COOKIES值
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());}
		}
		//我的简历列表
		private void Person_Resume_List()
		{
			//检测会员身份
			CheckEmployer_Person();
			//读取用户SESSIONS
			string GetPerid		=Session["Perid"].ToString();
			string GetUsername	=Session["perUsername"].ToString();

			//定义变量
			string strSql;		//执行语句
			string str_ResumeNum;		//简历数量
			string GetResumeUpdateDate;	//更新时间
			string GetDateString;		//时间格式
			int IntLimited;				//限制总数
			System.Data.SqlClient.SqlDataReader reader;

			//简历总数
			strSql="Select ResumeNum,ResumeUpdateDate From [bst_Person_Account] Where Perid='"+GetPerid.ToString()+"' And Username='"+GetUsername.ToString()+"'";
			// If no reader comes back, both labels keep their markup text, but the list below is
			// still bound.
			reader=data_Provider.ReaderRow(strSql);
			if(reader!=null)
			{
				str_ResumeNum=reader["ResumeNum"].ToString();
				// The limit of five is fixed here. For example, a ResumeNum of 2 gives IntLimited
				// 3, which is shown as "还可以保存 3 份".
				IntLimited=5-Convert.ToInt32(str_ResumeNum);
				if (str_ResumeNum=="0")
				{
					lbl_ResumeNum.Text=GetUsername.ToString()+"：您好，您目前还没有简历，最多可保存5份";
					lbl_ResumeUpdateDate.Text="";
				}
				else
				{
					//最后及时间
					GetResumeUpdateDate=reader["ResumeUpdateDate"].ToString();
					// Month, day, hour and minute are not zero-padded, so a minute value of 7 is
					// shown as "7" after the full-width colon.
					GetDateString=Convert.ToDateTime(GetResumeUpdateDate).Year.ToString()+"年"+Convert.ToDateTime(GetResumeUpdateDate).Month.ToString()+"月"+Convert.ToDateTime(GetResumeUpdateDate).Day.ToString()+"日 "+Convert.ToDateTime(GetResumeUpdateDate).Hour.ToString()+"："+Convert.ToDateTime(GetResumeUpdateDate).Minute.ToString();

					lbl_ResumeNum.Text=GetUsername.ToString()+"：您好，您目前共有 "+str_ResumeNum.ToString()+" 份简历，还可以保存 "+IntLimited.ToString()+" 份；<br>";
					//更新时间
					lbl_ResumeUpdateDate.Text="您最近一次更新简历的时间是 "+GetDateString.ToString();
				}
				reader.Close();
			}
			
			//我的简历列表
			ShowDataLit(GetPerid,GetUsername);
		}
		///显示数据
		private void ShowDataLit(string MyPerid,string MyPerUsername)
		{
			//执行语句
			System.Data.DataView dataview=data_Resume.Person_Resume_MyList(MyPerid,MyPerUsername);

			//设置数据源
			lit_Resume.DataSource=dataview;
			//绑定数据
			lit_Resume.DataBind();

			// DataBind has already created the items from the view, so the view can be released
			// right after.
			dataview.Dispose();
		}
		#endregion

		//lit_Resume_ItemDataBound
		protected void lit_Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are handled. Header, footer and separator items carry no DataItem.
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item)
			{
				System.Web.UI.WebControls.Label Label_Default	=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Default");
				System.Web.UI.WebControls.Label Label_CnLanguage	=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CnLanguage");
				System.Web.UI.WebControls.Label Label_EnLanguage	=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnLanguage");
				System.Web.UI.WebControls.Label Label_CnLevel		=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CnLevel");
				System.Web.UI.WebControls.Label Label_EnLevel		=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnLevel");
				System.Web.UI.WebControls.Label Label_VisitState	=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_VisitState");
				System.Web.UI.WebControls.Panel Panel_CnOperate	=(System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_CnOperate");
				System.Web.UI.WebControls.Panel Panel_EnOperate	=(System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_EnOperate");
				System.Web.UI.WebControls.LinkButton LinkButton_Delete	=(System.Web.UI.WebControls.LinkButton)e.Item.FindControl("lbn_Delete");

				// The browser confirm returns false when cancelled, which stops the delete
				// postback.
				LinkButton_Delete.Attributes.Add("onclick","return confirm ('简历删除后将不能恢复，确认是否删除？')");

				// Columns are read by position, so the column order returned by
				// Person_Resume_MyList must stay as it is: 0 resume id, 6 visit state, 7 default
				// flag, 8 and 12 stored Chinese and English levels, 10 and 11 language flags, 13
				// to 16 the basic and education completion flags. The default label is set only
				// when column 7 is "1".
				string GetResid			=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();	//简历编号
				string GetDefault		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();	//默认简历
				string GetVisitState		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();	//VisitState
				string GetIsCn			=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();	//IsCn
				string GetCnLevel		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();	//中文简历完整度
				string GetIsEn;									//IsEn
				string GetEnLevel;	//英文简历完整度
				string GetUp_Basic		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string GetUp_Edu			=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

				GetIsEn		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				GetEnLevel	=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();

				string GetUp_En_Basic		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string GetUp_En_Edu		=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

				//是否为默认简历
				if (GetDefault=="1"){Label_Default.Text="<font color=#ff6600><b>√</b></font> <a href=Res_Resume_Default.aspx?Resid="+GetResid.ToString()+"&Prevurl=Index.aspx class=uline>设置</a>";}
				//中文简历
				if (GetIsCn=="1")
				{
					Label_CnLanguage.Text="中文";
					if (GetUp_Basic!="1" || GetUp_Edu!="1"){Label_CnLanguage.Text+=" <font color=#ff6600>不完整</font>";}
					// The level is derived from the two completion flags. If both flags are not
					// "1", the level becomes "0". If exactly one is missing, it becomes "1". If
					// both are "1", the stored level from column 8 is kept. For example, Up_Basic
					// "1" and Up_Edu "0" adds the 不完整 tag and shows Star1_1.gif.
					if (GetUp_Basic!="1" && GetUp_Edu!="1")
					{GetCnLevel="0";}
					else if (GetUp_Basic!="1" || GetUp_Edu!="1")
					{GetCnLevel="1";}

					// The image file name and its alt text both come from the level string, so
					// every possible level needs a matching Star1_n.gif.
					Label_CnLevel.Text="<img src=../Images/Resume/Star1_"+GetCnLevel.ToString()+".gif width=55 height=10 alt=简历完整度："+cls_Publics.Resume_Level(GetCnLevel)+">";
					Panel_CnOperate.Visible=true;
				}
				else
				{
					// A resume without a Chinese version gets a link to start one, and its
					// operation panel is hidden.
					Label_CnLanguage.Text="<a href=Res_Create_Basic.aspx?Resid="+GetResid.ToString()+" class=uline>填写中文简历</a>";
					Label_CnLevel.Text="&nbsp;";
					Panel_CnOperate.Visible=false;
				}
				//英文简历
				if (GetIsEn=="1")
				{
					Label_EnLanguage.Text="英文";
					if (GetUp_En_Basic!="1" || GetUp_En_Edu!="1"){Label_EnLanguage.Text+=" <font color=#ff6600>不完整</font>";}
					if (GetUp_En_Basic!="1" && GetUp_En_Edu!="1")
					{GetEnLevel="0";}
					else if (GetUp_En_Basic!="1" || GetUp_En_Edu!="1")
					{GetEnLevel="1";}

					Label_EnLevel.Text="<img src=../Images/Resume/Star1_"+GetEnLevel.ToString()+".gif width=55 height=10 alt=简历完整度："+cls_Publics.Resume_Level(GetEnLevel)+">";
					Panel_EnOperate.Visible=true;
				}
				else
				{
					Label_EnLanguage.Text="<a href=Res_Create_EnBasic.aspx?Resid="+GetResid.ToString()+" class=uline>填写英文简历</a>";
					Label_EnLevel.Text="&nbsp;";
					Panel_EnOperate.Visible=false;
				}

				//是否只有自己可见
				if (cls_Publics.IsNumeric(GetVisitState)==true)
				{
					// Only a numeric VisitState gets a lock icon named by that number. Any other
					// value leaves the label as it is in the markup.
					Label_VisitState.Text		="<img src=../Images/Resume/Icon3_Lock"+GetVisitState+".gif width=16 height=15 alt="+cls_Publics.Resume_VisitState(GetVisitState)+">";
				}
			}
		}

		/// <summary>
		/// The session is checked again because a postback can arrive after the member session has
		/// expired.
		/// </summary>
		protected void lit_Resume_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//检测会员身份
			CheckEmployer_Person();
			//读取用户SESSIONS
			string GetPerid		=Session["Perid"].ToString();
			int GetResid;

			//定义变量
			string strSql;	//执行语句

			// DataKeys is restored from view state on postback, so the item index maps to the key
			// of the clicked row. The key must be an int for this cast.
			GetResid=(int)lit_Resume.DataKeys[e.Item.ItemIndex];

			// Command names come from the item template. An unknown name skips both branches and
			// only rebuilds the list.
			switch (e.CommandName.ToString())
			{
				//删除简历
				case "delete":
					//教育培训
					strSql="Delete [bst_Person_Educate] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					// The rows in child tables are removed one table at a time before the resume
					// row itself. Every statement filters on both Perid and Resid, so only this
					// member's rows for that resume match.
					data_Provider.UpdateData(strSql);
					//培训经历
					strSql="Delete [bst_Person_Train] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//工作经历
					strSql="Delete [bst_Person_Work] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//语言能力
					strSql="Delete [bst_Person_Language] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//计算机能力
					strSql="Delete [bst_Person_ItSkill] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//电脑项目
					strSql="Delete [bst_Person_Item] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//资格证书
					strSql="Delete [bst_Person_Certificate] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//简历附加
					strSql="Delete [bst_Person_Addons] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//简历基本资料
					strSql="Delete [bst_Person_Resume] Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					data_Provider.UpdateData(strSql);
					//会员帐户
					strSql="Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid="+GetPerid.ToString()+"),ResumeUpdateDate=Getdate() Where Perid="+GetPerid.ToString();
					// ResumeNum is recounted from the rows that remain rather than decremented.
					// For example, with three resumes, deleting one makes the subquery return 2.
					// The update date is set to the database server time.
					data_Provider.UpdateData(strSql);
					//删除简历静态页
					if (System.IO.File.Exists(Server.MapPath("../Html/Resume/"+GetResid.ToString()+".html")))
					{
						// The static HTML copy is named by resume id and is deleted only if it
						// exists.
						System.IO.File.Delete(Server.MapPath("../Html/Resume/"+GetResid.ToString()+".html"));
					}
					break;
				//简历刷新 增加更新时间
				case "refresh":
					//更新简历
					strSql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+GetPerid.ToString()+" And Resid="+GetResid.ToString();
					// A refresh changes no content. It only moves the resume's UpdateDate and the
					// account's ResumeUpdateDate to the server time.
					data_Provider.UpdateData(strSql);
					//会员帐户
					strSql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+GetPerid.ToString();
					data_Provider.UpdateData(strSql);
					break;
			}
			//简历列表
			Person_Resume_List();
		}
	}
}
