/*
 * Shows the resumes a logged-in company user has downloaded, 20 per page, and runs actions on the
 * rows ticked on the current page. The first GET checks the session and site state, binds the page
 * chosen by PageNo and wires client script to the buttons. The browse, interview and talent-pool
 * buttons collect the Resid of each ticked row that still has a download record into a comma list,
 * then redirect with it to another page. Recycle copies each ticked record into the recycle bin
 * before removing it, and delete only removes it; both then redirect to the bare path, which
 * reloads page 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Resume_Download 的摘要说明。
	/// </summary>
	public class Com_Resume_Download : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Resume;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Download;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_ToPersonDB;
		protected System.Web.UI.WebControls.Button btn_Recycle;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		/// <summary>
		/// sysType turns the degree, job type and place codes of each row into display text in
		/// Resume_ItemDataBound.
		/// </summary>
		Publics dll=new Publics();
		Systems sysType=new Systems();
		CompanyDB mydb=new CompanyDB();

		//Web站点信息
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			//验证客户端地址
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}

			if (!Page.IsPostBack)
			{
			    // Privilege_Read here only checks that the company id and user name are in
			    // session; it does not look at any privilege setting.
			    Privilege_Read();
				Web_Info();
				Sys_ResumeDownload();

				// These three buttons set the form target to a new window on the client, so their
				// postback and its redirect open there while this list stays in place.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
				btn_ToPersonDB.Attributes.Add("onclick","this.form.target='_blank'");
				// Returning false from the confirm dialog cancels the postback, so
				// btn_Delete_Click runs only after the user agrees.
				btn_Delete.Attributes.Add("onclick","return confirm('永久删除后再浏览该简历时需再次下载，确认删除？');");
			}
		}

		//判断用户权限
		void Privilege_Read()
		{
			//论证该用户是否拥有当前操作的权限
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		//读取并显示站点信息
		void Web_Info()
		{
			Systems sys=new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}



		/*引入的代码*/
		#region"引入的代码"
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



		//读取已下载简历列表
		void Sys_ResumeDownload()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			// Download list for this company user, paged below by PagedDataSource at 20 rows per
			// page.
			DataView objDataView = mydb.Company_ResumeDownload_List(strComid,strUsername);

			//分页制作
			PagedDataSource objPage = new PagedDataSource();
			
			objPage.DataSource=objDataView;
			objPage.AllowPaging=true;
			objPage.PageSize=20;

			int intPage;
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && dll.IsNumeric(Request.Params["PageNo"].ToString()))
					intPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					intPage=1;
			else
				intPage=1;
			
			// PageNo defaults to 1 when it is absent, empty or not numeric. It is then clamped to
			// PageCount and afterwards raised to at least 1, so a PageCount of 0 still yields page
			// 1. With 45 rows PageCount is 3, so PageNo=9 becomes 3 and CurrentPageIndex is 2.
			if(intPage>objPage.PageCount)
				intPage=objPage.PageCount;
			if(intPage<1)
				intPage=1;
			objPage.CurrentPageIndex=intPage-1;

			lbl_Page.Text="简历： "+objDataView.Count.ToString()+" 份，共 "+objPage.PageCount.ToString()+" 页";
			// The current page number is shown in bold between literal angle brackets, for example
			// <2>.
			lbl_CutPage.Text="<<b>"+intPage.ToString() + "</b>>";


			// First and previous links are set only away from page 1, and next and last links only
			// before the last page; otherwise NavigateUrl stays unset. The links carry only
			// PageNo.
			if(!objPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPage-1);
			}
			
			if(!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPage.PageCount.ToString();
			}


			lit_Resume.DataSource=objPage;
			lit_Resume.DataBind();

			objDataView.Dispose();
		}

		//ItemDataBound、ItemCreated
		protected void Resume_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			DataListItem item = e.Item;
			
			if ((item.ItemType == ListItemType.Item) || (item.ItemType == ListItemType.AlternatingItem))
			{
				//定义控件
				Label lbl_Realname=(Label)item.FindControl("lbl_Realname");
				Label lbl_Sex=(Label)item.FindControl("lbl_Sex");
				Label lbl_Degree=(Label)item.FindControl("lbl_Degree");
				Label lbl_CurrentJob=(Label)item.FindControl("lbl_CurrentJob");
				Label lbl_WorkPlace=(Label)item.FindControl("lbl_WorkPlace");
				Label lbl_WorkYears=(Label)item.FindControl("lbl_WorkYears");

				//获得数据绑定的数据
				string strResid=((DataRowView)item.DataItem).Row.ItemArray[0].ToString();
				string strName=((DataRowView)item.DataItem).Row.ItemArray[3].ToString();
				string strStaticPath=((DataRowView)item.DataItem).Row.ItemArray[4].ToString();
				string strQuickName=((DataRowView)item.DataItem).Row.ItemArray[7].ToString();
				string strSex=((DataRowView)item.DataItem).Row.ItemArray[8].ToString();
				string strDegree=((DataRowView)item.DataItem).Row.ItemArray[9].ToString();
				string strPlaceFatherCid=((DataRowView)item.DataItem).Row.ItemArray[10].ToString();
				string strPlaceCid=((DataRowView)item.DataItem).Row.ItemArray[11].ToString();
				string strJobTypeFatherCid=((DataRowView)item.DataItem).Row.ItemArray[12].ToString();
				string strJobTypeCid=((DataRowView)item.DataItem).Row.ItemArray[13].ToString();
				string strStartYear=((DataRowView)item.DataItem).Row.ItemArray[14].ToString();
				string strPhoto=((DataRowView)item.DataItem).Row.ItemArray[15].ToString();
				string strClasspro=((DataRowView)item.DataItem).Row.ItemArray[16].ToString();
				string strVideo=((DataRowView)item.DataItem).Row.ItemArray[17].ToString();

				// The name links, in a new window, to ../Html/Resume/ plus the static path and
				// .html, and the name itself is HTML-encoded. The photo icon needs strClasspro "1"
				// and a non-empty photo value; the video icon needs any video value other than
				// "0".
				lbl_Realname.Text="<a href=../Html/Resume/"+strStaticPath+".html target=_blank>"+Server.HtmlEncode(strQuickName)+"</a>";
				if(strClasspro=="1" && strPhoto.Length>0)
					lbl_Realname.Text+="<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
				if(strVideo!="0")
					lbl_Realname.Text+="<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
				lbl_Sex.Text=dll.Person_Sex(strSex);
				//获得学历信息
				lbl_Degree.Text=sysType.System_Degree_Read(strDegree,"1");
				//获得工作职能中文名称
				lbl_CurrentJob.Text=sysType.System_JobType_Read(strJobTypeFatherCid,strJobTypeCid,"1");
				//获得意向地点中文名称
				lbl_WorkPlace.Text=sysType.System_Place_Read(strPlaceFatherCid,strPlaceCid,"1");
				lbl_WorkYears.Text=dll.Public_WorkYears(strStartYear);
			}		
		}

		//浏览简历
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string strId="";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			// Walks only the items of the current page, where DataKeys[i] is the key of item i.
			// Each ticked key is re-read with the session's company and user, so its Resid is
			// added only when that download record exists. Ticking keys 12 and 40 builds ",12,40",
			// and the leading comma is cut to give "12,40"; with nothing ticked the target page
			// gets an empty Param.
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int intResid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox objCheck = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				if(objCheck.Checked)
				{
					SqlDataReader objDR = mydb.Company_ResumeDownload_Read(intResid.ToString(),strComid,strUsername);
					if(objDR.Read())
						strId=strId + "," +  objDR["Resid"].ToString();
					objDR.Close();
				}
			}
			if(strId.Length>0)
				strId = strId.Substring(1);

			Response.Redirect("../c_Resume/Browse/ResumeMultiList.aspx?Param=" + strId);
		}

		//安排面试
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string strId="";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			// Same selection as btn_Browse_Click; the comma list goes to the interview page as
			// Resid.
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int intResid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox objCheck = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				if(objCheck.Checked)
				{
					SqlDataReader objDR = mydb.Company_ResumeDownload_Read(intResid.ToString(),strComid,strUsername);
					if(objDR.Read())
						strId=strId + "," +  objDR["Resid"].ToString();
					objDR.Close();
				}
			}
			if(strId.Length>0)
				strId = strId.Substring(1);

			Response.Redirect("../c_Company/Com_ToInterview.aspx?Resid="+strId);
		}

		//转入人才库
		protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
		{
			string strId="";

			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			// Same selection again, sent to the talent-pool page as Resid.
			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int intResid=Convert.ToInt32(lit_Resume.DataKeys[i]);
				CheckBox objCheck = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				if(objCheck.Checked)
				{
					SqlDataReader objDR = mydb.Company_ResumeDownload_Read(intResid.ToString(),strComid,strUsername);
					if(objDR.Read())
						strId=strId + "," +  objDR["Resid"].ToString();
					objDR.Close();
				}
			}
			if(strId.Length>0)
				strId = strId.Substring(1);

			Response.Redirect("../c_Company/Com_ToPersonDB.aspx?Resid="+strId);
		}

		//回收站
		protected void btn_Recycle_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int intResid=Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox objCheck=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				if(objCheck.Checked)
				{
					// The recycle entry takes Perid, Resid, Clicks and UpdateDate from the
					// download record and fixed values for the rest. The download record is then
					// deleted even when no row was read.
					SqlDataReader objDR = mydb.Company_ResumeDownload_Read(intResid.ToString(),strComid,strUsername);
					if(objDR.Read())
						mydb.Company_ResumeRecycle_Add(strComid,strUsername,"0",objDR["Perid"].ToString(),objDR["Resid"].ToString(),"","0",objDR["Clicks"].ToString(),"0","0","0","3",objDR["UpdateDate"].ToString());
					objDR.Close();
				
					//减少下载记录
					mydb.Company_ResumeDownload_Delete(strComid,strUsername,intResid);
				}
			}

			// Redirecting to the bare path drops PageNo, so the list reloads at page 1 without the
			// removed rows.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		//永久删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strComid=Session["Comid"].ToString();
			string strUsername=Session["comUsername"].ToString();

			for(int i=0;i<lit_Resume.Items.Count;i++)
			{
				int intResid=Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
				CheckBox objCheck=(CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

				// Only the download record is removed and no recycle entry is made, so browsing
				// the resume again needs a new download, as the confirm text warns.
				if(objCheck.Checked)
					mydb.Company_ResumeDownload_Delete(strComid,strUsername,intResid);
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
