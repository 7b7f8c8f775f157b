/*
 * Shows the video-interview invitations a company has sent as a paged list and acts on the rows
 * the user ticks. Page_Load needs a Subid session value; on the first request it runs Page_Check
 * for the login and permission test, Site_Data for the site name or the closed-site message, and
 * Data_Bind for twenty rows per page chosen by PageNo. On postback the handlers read each ticked
 * item's DataKeys value. They either look up resume ids for the browse, interview or
 * candidate-pool pages, or delete the invitation records.
 */
namespace DranoVio.c_Company
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	
	public class Com_Video_Invite : System.Web.UI.Page
	{
		/// <summary>
		/// Helper instances are created for each request; db is the Database helper that the delete
		/// handler uses.
		/// </summary>
		Components.Publics ep = new Components.Publics();
		Components.Database db = new Components.Database();
		Components.CompanyDB ecom = new Components.CompanyDB();
		Components.Systems esys = new Components.Systems();

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_VideoUrl;
		public string pub_Subid;

		/// <summary>
		/// Every item in lit_Resume needs a chk_Mid checkbox, and its DataKeys value is the Mid
		/// that the handlers read.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Resume;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Download;
		protected System.Web.UI.WebControls.Button btn_Apply;

		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing Subid sends the visitor to the index; Response.Redirect ends the response
			// there.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Only the first request checks access and binds; postbacks rely on view state to
				// restore the list items the handlers inspect.
				if(!this.Page.IsPostBack)
				{
					Page_Check();
					Site_Data();
					Data_Bind();

					// The _blank target opens these buttons' postback, and the redirect that
					// follows, in a new window.
					btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
					btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
					
					btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
					// Cancelling the confirm returns false and blocks the delete postback.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				}
			}
		}
		
		/// <summary>
		/// 检测企业登录情况
		/// </summary>
		private void Page_Check()
		{
			// Any of the four company session values missing leads to the login page, which is
			// given the current path to return to.
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			
			// Access needs "19" somewhere in the setting string and a term other than "0",
			// otherwise the error page gets Param 2919.
			if (comSetting.IndexOf("19") < 0 || comTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=2919&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 企业库面信息传值
		/// </summary>
		private void Site_Data()
		{
			// Local Systems instance that hides the db field inside this method.
			Components.Systems db = new Components.Systems();
			SqlDataReader dr = db.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// A closed site writes its message and ends the response before the name and
				// domain are read.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}	
				this.pub_WebName = dr["WebName"].ToString();
				this.pub_WebDomain = dr["WebDomain"].ToString();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 绑定已发出的视频面试邀请
		/// </summary>
		private void Data_Bind()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			//绑定简历列表
			DataView myds = ecom.Company_VideoInterview_List(Comid, Username);

			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource= myds;
			objPds.AllowPaging=true;
			objPds.PageSize=20;
			int curpage;
			// No PageNo, an empty one or a non-numeric one means page 1.
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString() != "" && ep.IsNumeric(Request.Params["PageNo"].ToString()))
					curpage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					curpage=1;
			else
				curpage=1;
			// For 45 records PageCount is 3; PageNo=5 is lowered to 3 and CurrentPageIndex becomes
			// 2, while 0 or below is raised to 1.
			if (curpage>objPds.PageCount)
				curpage=objPds.PageCount;
			if (curpage<1)
				curpage=1;
			objPds.CurrentPageIndex=curpage-1;
			lbl_Page.Text = "记录： "+ myds.Count + " 条，共 "+ objPds.PageCount + " 页";
			// Shows the current page in bold inside angle brackets, such as <2>.
			lbl_CutPage.Text = "<<b>" + curpage +"</b>" +">";
			// The navigation links are given targets only when a previous or next page exists.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ Convert.ToString(1);
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ Convert.ToString(curpage-1);
			}
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ Convert.ToString(curpage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ objPds.PageCount;
			}
			lit_Resume.DataSource = objPds;
			lit_Resume.DataBind();

			myds.Dispose();
		}
		/// <summary>
		/// 当绑定项时，显示照片、视频图标及性别、学历
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Resume_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)   //样式
			{
				Label lbl_PhotoAndVideo = (Label)e.Item.FindControl("lbl_PhotoAndVideo");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				// Positions 9 to 13 must stay sex, degree, resume photo, photo state and video
				// state in the list query.
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Resphotostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Photostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string Videostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				lbl_PhotoAndVideo.Text="";
				// The photo icon shows for photo state "1" with a non-empty resume photo; the
				// video icon shows for any video state except "0".
				if(Photostate=="1" && Resphotostate.Length>0) lbl_PhotoAndVideo.Text +="<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(Videostate!="0") lbl_PhotoAndVideo.Text +="<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

				lbl_Sex.Text=ep.Person_Sex(Sex);
				lbl_Degree.Text=esys.System_Degree_Read(Degree,"1");
			}
		}


		/// <summary>
		/// 浏览已选简历
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			// Comma-joined resume ids of the ticked rows.
			string Resid="";

			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i=0;i<lit_Resume.Items.Count;i++)
			{
				int id = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked==true)
				{
					// The record is read again for this company and user, so a row that does not
					// match adds no id.
					SqlDataReader dr = ecom.Company_VideoInterview_Read(id.ToString(), Comid, Username);

					if (dr.Read())
						Resid = Resid + ","+ dr["Resid"].ToString();
					dr.Close();
				}
			}
			// Drops the leading comma, turning ",7,19" into "7,19"; no ticked rows leave an empty
			// value.
			if (Resid.Length>0)
				Resid = Resid.Substring(1);
			
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + Resid);
		}
		/// <summary>
		/// 约面所选面试人员
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			// Same collection as browsing; the ids go to the interview invitation page.
			string Resid="";

			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i=0;i<lit_Resume.Items.Count;i++)
			{
				int id = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked==true)
				{
					SqlDataReader dr = ecom.Company_VideoInterview_Read(id.ToString(), Comid, Username);

					if (dr.Read())
						Resid = Resid + ","+ dr["Resid"].ToString();
					dr.Close();
				}
			}
			if (Resid.Length>0)
				Resid = Resid.Substring(1);
			
			Response.Redirect("../c_Company/Com_ToInterview.aspx?Resid=" + Resid);
		}
		/// <summary>
		/// 将所选应聘简历移入企业备选人才库
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			// Same collection; the ids go to the candidate-pool page.
			string Resid="";

			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i=0;i<lit_Resume.Items.Count;i++)
			{
				int id = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked==true)
				{
					SqlDataReader dr = ecom.Company_VideoInterview_Read(id.ToString(), Comid, Username);

					if (dr.Read())
						Resid = Resid + ","+ dr["Resid"].ToString();
					dr.Close();
				}
			}
			if (Resid.Length>0)
				Resid = Resid.Substring(1);
			
			Response.Redirect("../c_Company/Com_ToPersonDB.aspx?Resid=" + Resid);
		}
		/// <summary>
		/// 删除所选视频面试邀请
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int id = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Del = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Del.Checked==true)
				{
					// Each ticked Mid is deleted only together with this company id and user name,
					// with quotes in the name doubled.
					db.UpdateData("Delete [bst_Company_VideoInterview] Where Comid=" + Comid + " And Username='" +  Username.Replace("'", "''") + "' And Mid=" + id);
				}
			}
			// Reloading the bare path shows page 1 again, because no PageNo is carried.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());		
		}
	}
}
