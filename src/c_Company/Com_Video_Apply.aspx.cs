/*
 * Shows a company's received video-interview applications as a paged list and turns the rows the
 * user ticks into actions. On the first request Page_Load requires a Subid session value, then
 * Page_Check verifies the company login and permission, Site_Data loads site details or stops the
 * response when the site is closed, and Data_Bind fills the DataList twenty rows at a time from
 * the PageNo query value. On postback the button handlers walk the list that was rebuilt from view
 * state and read each ticked row's key. They then either collect resume ids into a redirect query
 * or delete the matching records.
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
	
	public class Com_Video_Apply : System.Web.UI.Page
	{
		/// <summary>
		/// Helper instances are created for each page request; db is the Database helper used by
		/// the delete handler, while Site_Data declares its own local db of another type.
		/// </summary>
		Components.Publics ep = new Components.Publics();
		Components.Database db = new Components.Database();
		Components.CompanyDB ecom = new Components.CompanyDB();
		Components.Systems esys = new Components.Systems();
		/// <summary>
		/// Public fields that the page markup can read; Site_Data fills pub_WebName and
		/// pub_WebDomain, and Page_Load fills pub_Subid.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_VideoUrl;
		public string pub_Subid;

		/// <summary>
		/// lit_Resume holds one item per application; its DataKeys supply the Mid value that every
		/// button handler reads, and each item must contain a chk_Mid checkbox.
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

		protected System.Web.UI.WebControls.Button btn_VideoApply;

		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid session value the visitor is sent to the site index;
			// Response.Redirect ends the response, so nothing below runs.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Checks, site data and binding run only on the first request; on postback the
				// DataList is restored from view state so the click handlers can still read
				// checkbox states and DataKeys, and Page_Check is not repeated there.
				if(!this.Page.IsPostBack)
				{
					Page_Check();
					Site_Data();
					Data_Bind();

					// Setting the form target to _blank makes the postback from these buttons, and
					// the page they redirect to, open in a new window.
					btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
					btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
					btn_VideoApply.Attributes.Add("onclick","this.form.target='_blank'");
					btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
					// The confirm returns false when the user cancels, which stops the form from
					// submitting and the delete handler from running.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				}
			}
		}
		
		/// <summary>
		/// 检测企业登录情况
		/// </summary>
		private void Page_Check()
		{
			// If any of the four company session values is missing, the user goes to the login
			// page with the current path as the return address.
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			
			// The setting string must contain the substring "19" and the term must not be "0";
			// otherwise the user goes to the shared error page with Param 2919.
			if (comSetting.IndexOf("19") < 0 || comTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=2919&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// 企业库面信息传值
		/// </summary>
		private void Site_Data()
		{
			// This local Systems instance hides the Database field of the same name for the rest
			// of the method.
			Components.Systems db = new Components.Systems();
			SqlDataReader dr = db.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				// When WebState reads "False" the close message is written out and Response.End
				// stops the page, so the name and domain below are not read.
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
		/// 绑定收到的视频面试申请
		/// </summary>
		private void Data_Bind()
		{
			// Same session guard as the click handlers; the list is limited to this company id and
			// user name.
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			//绑定简历列表
			DataView myds = ecom.Company_VideoAccept_List(Comid, Username);

			// PagedDataSource slices the view into pages of 20 rows for the DataList.
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource= myds;
			objPds.AllowPaging=true;
			objPds.PageSize=20;
			int curpage;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString() != "" && ep.IsNumeric(Request.Params["PageNo"].ToString()))
					curpage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					curpage=1;
			else
				curpage=1;
			// Clamp into range: with 45 records PageCount is 3, so PageNo=7 becomes 3 and
			// CurrentPageIndex 2; PageNo=0 becomes 1, and a PageCount of 0 from an empty list is
			// raised back to 1 by the second test.
			if(curpage>objPds.PageCount)
				curpage=objPds.PageCount;
			if(curpage<1)
				curpage=1;
			objPds.CurrentPageIndex=curpage-1;
			lbl_Page.Text = "记录： "+ myds.Count + " 条，共 "+ objPds.PageCount + " 页";
			// Renders the page number in bold between angle brackets, for example <3>.
			lbl_CutPage.Text = "<<b>" + curpage +"</b>" +">";
			// First and Prev get a target only away from the first page, and Next and Last only
			// away from the last, so at either end those links keep whatever the markup gives
			// them.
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

			// Binding has already built the items, so the view is disposed once DataBind returns.
			myds.Dispose();
		}


		/// <summary>
		/// 当绑定项时，显示照片、视频图标及性别、学历
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Resume_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Only data rows are handled, because header, footer and separator items carry no
			// DataItem.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)   //样式
			{
				Label lbl_PhotoAndVideo = (Label)e.Item.FindControl("lbl_PhotoAndVideo");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				// Columns are read by position 9 to 13, so the list query must keep sex, degree,
				// resume photo, photo state and video state in that order.
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Resphotostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Photostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string Videostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				lbl_PhotoAndVideo.Text="";
				// The photo icon needs a photo state of "1" and a non-empty resume photo value;
				// the video icon appears for any video state other than "0", including an empty
				// one.
				if(Photostate=="1" && Resphotostate.Length>0) lbl_PhotoAndVideo.Text +="<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(Videostate!="0") lbl_PhotoAndVideo.Text +="<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

				// Sex and degree codes are turned into display text by the helper classes.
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
			// Resid collects comma-joined resume ids from the ticked rows.
			string Resid="";

			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for (int i=0;i<lit_Resume.Items.Count;i++)
			{
				// DataKeys[i] pairs with Items[i] because both follow the bound order of the
				// current page.
				int id = Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked==true)
				{
					// Each ticked id is read again together with the company id and user name, so
					// a key that matches no record of this company adds nothing.
					SqlDataReader dr = ecom.Company_VideoAccept_Read(id.ToString(), Comid, Username);

					if (dr.Read())
						Resid = Resid + ","+ dr["Resid"].ToString();
					dr.Close();
				}
			}
			// Strip the leading comma: ticked rows with resume ids 12 and 40 give ",12,40" and
			// then "12,40"; with nothing ticked the query value is empty.
			if (Resid.Length>0)
				Resid = Resid.Substring(1);
			
			// The redirect lands in the new window opened by the onclick target.
			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + Resid);
		}
		/// <summary>
		/// 约面所选面试人员
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			// Collects the same comma-joined resume ids as the browse handler; only the
			// destination differs.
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
					SqlDataReader dr = ecom.Company_VideoAccept_Read(id.ToString(), Comid, Username);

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
		/// 在线视频面试所选人员
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_VideoApply_Click(object sender, System.EventArgs e)
		{
			// Same id collection again; the result goes to the video interview page.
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
					SqlDataReader dr = ecom.Company_VideoAccept_Read(id.ToString(), Comid, Username);

					if (dr.Read())
						Resid = Resid + ","+ dr["Resid"].ToString();
					dr.Close();
				}
			}
			if (Resid.Length>0)
				Resid = Resid.Substring(1);
			
			Response.Redirect("../c_Company/Com_ToVideoInterview.aspx?Resid=" + Resid);
		}

		/// <summary>
		/// 将所选应聘简历移入企业备选人才库
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			// Same id collection again; the result goes to the page that adds resumes to the
			// company's candidate pool.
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
					SqlDataReader dr = ecom.Company_VideoAccept_Read(id.ToString(), Comid, Username);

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
		/// 删除所选视频面试申请
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();

			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				// One delete runs per ticked key, and its condition also matches the company id
				// and the user name with quotes doubled, so only rows of this company and user are
				// removed.
				int id = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox chk_Del = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
				if(chk_Del.Checked==true)
				{
					db.UpdateData("Delete [bst_Company_VideoAccept] Where Comid=" + Comid + " And Username='" +  Username.Replace("'", "''") + "' And Mid=" + id);
				}
			}
			// Redirecting to the bare path reloads the list on page 1, since the PageNo query
			// value is dropped.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());		
		}
	}
}
