/*
 * Lists the current sub-site's people whose video resume has a file name but VideoFlag is still 0,
 * fifteen per page with the newest registration first, and lets an operator mail or clear the
 * checked ones. Page_Load checks the session before DataBind_Audit binds the grid. DataBind_Audit
 * also writes the chosen page into txt_PageNo, and Video_ItemDataBound reads that box to number
 * the rows. Page links, the go-to-page button and delete all return here with PageNo in the query
 * string, so each view is rebuilt from a fresh query.
 */
using System;
using System.Data ;
using System.Data.SqlClient ;
using System.IO;
using System.Web.UI.WebControls;

namespace DranoVio.c_WOffices
{
	public class Video_Resume_Auditing : System.Web.UI.Page
	{
		protected DataGrid grd_Video;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_SendMail;
		protected Button btn_Delete;

		private Components.Publics publics = new Components.Publics() ;
		private Components.Offices offices = new Components.Offices() ;
		private Components.Database database = new Components.Database() ;
		private Components.Systems systems = new Components.Systems() ;
		public string pub_Subid = "" ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with only a URL ends the request, so the Subid read below runs
			// only when the session holds one.
			if( Session["Subid"] == null )
				Response.Redirect ( "Login.aspx" ) ;
			
			pub_Subid = Session["Subid"].ToString() ;

			Valid_Subweb() ;
			// Binding happens only on the first request; on a button postback the grid keeps its
			// items from view state, and the mail and delete handlers walk those items.
			if( !Page.IsPostBack )
			{
				DataBind_Audit() ;

				//防止误操作
				btn_Delete.Attributes.Add ( "onclick", "return confirm('确认删除选中的记录？');" ) ;
			}
		}
		#region 验证二级站点的有效性
		private void Valid_Subweb()
		{
			// Both session values must exist and System_Subweb_Valid must accept the pair; any
			// other case goes to Login.aspx.
			if ( Session["SuperName"] != null && Session["Subid"] != null)
			{
				string superName = Session["SuperName"].ToString () ;
				string subid = Session["Subid"].ToString () ;
				if ( !offices.System_Subweb_Valid (superName, subid ))
					Response.Redirect ( "Login.aspx" ) ;
			}
			else
				Response.Redirect ( "Login.aspx" );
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	
		#region 绑定查询
		private void DataBind_Audit()
		{
			string strSubid = pub_Subid ;
			// The column order here fixes the ItemArray positions that Video_ItemDataBound reads.
			string	strSQL = "Select a.Perid,a.Username,a.RegDate,b.RealName,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,b.ContactWay1,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Subid="+ strSubid +" And b.VideoFlag=0 And b.VideoUrl<>'' Order By a.RegDate Desc" ;

			DataView dvPerson = database.ReaderDataView ( strSQL ) ;	

			PagedDataSource objPage = new PagedDataSource () ;    
			objPage.DataSource = dvPerson ; 
			objPage.AllowPaging = true ;
			objPage.PageSize = 15 ;

			int currentPage = 1 ; 
			if( Request.Params["PageNo"] != null )
			{
				string pageNoStr = publics.ReplaceString ( Request.Params["PageNo"].ToString() ) ;
				// A PageNo that is not numeric or lies outside 1..PageCount falls back to page 1;
				// with 40 rows PageCount is 3, so PageNo=5 shows page 1.
				if( publics.IsNumeric ( pageNoStr ) && Convert.ToInt32 ( pageNoStr ) >= 1 && Convert.ToInt32 ( pageNoStr ) <= objPage.PageCount )
					currentPage = Convert.ToInt32 ( pageNoStr ) ;
			}
			objPage.CurrentPageIndex = currentPage - 1 ;

			lbl_Page.Text = "共<font color=#ff0000>" +  dvPerson.Count.ToString()  + "</font>条 分<font color=#ff0000>" + objPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + currentPage.ToString() + "</font>页" ;
			// This must run before grd_Video.DataBind, because Video_ItemDataBound reads this box
			// to number the rows.
			txt_PageNo.Text = currentPage.ToString() ;
							
			// On the first page, First and Prev get no URL and are greyed out; Next and Last are
			// treated the same way on the last page.
			if( !objPage.IsFirstPage ) 
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1" ;
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString ( currentPage - 1 ) ;
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			if ( !objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" +  Convert.ToString ( currentPage + 1 ) ;
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPage.PageCount.ToString() ;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

            grd_Video.DataSource= objPage ;
            grd_Video.DataBind ();

			dvPerson.Dispose () ;
		}
		#endregion
		
		#region 格式化查询数据列表
		protected void Video_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{		
			// ItemIndex is -1 for header and footer rows, so only data rows are formatted.
			if ( e.Item.ItemIndex >= 0 )
			{
				// Positions 6 and 7 are WorkPlaceArea and WorkPlaceCity, by their place in the
				// SELECT in DataBind_Audit.
				string province = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString() ;	//工作地区
				string city = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString() ;		//工作城市

				int pageNo = 1 ;
				if ( publics.IsNumeric ( txt_PageNo.Text.ToString () ) )
					pageNo = Convert.ToInt32 ( txt_PageNo.Text.ToString () );

				// Gives a running number across pages, with 15 matching PageSize: on page 3,
				// ItemIndex 3 gives (3-1)*15+3+1 = 34.
				e.Item.Cells[0].Text = Convert.ToString ( ( ( pageNo - 1 )  * 15 + e.Item.ItemIndex + 1 ) ) ;	//序号
				// Cells 3 to 5 hold raw codes and are replaced with display text; cell 5 is built
				// from the province and city read above instead of from its own text.
				e.Item.Cells[3].Text = publics.Person_Sex ( e.Item.Cells[3].Text ) ;								//性别
				e.Item.Cells[4].Text = systems.System_Degree_Read ( e.Item.Cells[4].Text, "1" ) ;					//学历
				e.Item.Cells[5].Text = systems.System_Place_Read ( province, city, "1" ) ;							//地区
			}
		}
		#endregion


		#region 跳页事件
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{			
			string pageNoStr = publics.ReplaceString ( txt_PageNo.Text.ToString () ) ;
			Response.Redirect ( Request.CurrentExecutionFilePath.ToString() + "?PageNo=" +  pageNoStr.ToString () ) ;
		}
		#endregion	


		#region 发送邮件
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string idStr = "" ;
			// DataKeys[i] is used as row i's person id. Each checked row adds a leading comma, so
			// ids 7 and 12 build ",7,12", and Substring(1) leaves "7,12".
			for ( int i = 0 ; i < grd_Video.Items.Count ; i ++ )
			{
				int id = Convert.ToInt32 ( grd_Video.DataKeys[i].ToString () ) ;
				CheckBox chk_Perid = ( CheckBox ) grd_Video.Items[i].FindControl ( "chk_Perid" ) ;
				if ( chk_Perid.Checked )
					idStr = idStr + "," + id.ToString() ;
			}

			if ( idStr.Length > 0 )
				idStr = idStr.Substring (1) ;
			else
			{
				// With nothing checked, the page writes an alert and sends the browser back, with
				// no redirect.
				Response.Write ( "<script>alert('请选择会员！');history.back(-1);</script>" ) ;
				return ;
			}

			// PrevUrl carries this page and its PageNo, and Param carries the comma-separated ids.
			Response.Redirect ( "Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param="+ idStr ) ;
		}
		#endregion


		#region 删除视频
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL, vedioUrl, photoUrl ;

			for ( int i = 0 ; i < grd_Video.Items.Count ; i ++ )
			{
				int intPerid = Convert.ToInt32 ( grd_Video.DataKeys[i].ToString () ) ;
				CheckBox chk_Perid = ( CheckBox ) grd_Video.Items[i].FindControl ( "chk_Perid" ) ;
				if ( chk_Perid.Checked )
				{
					strSQL = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid=" + intPerid.ToString () ;			
					SqlDataReader dr = database.ReaderRow ( strSQL ) ;

					// If the reader is null no file is touched, but the reset update below still
					// runs for the checked person.
					if ( dr != null )
					{
						vedioUrl = dr["VideoUrl"].ToString () ;
						photoUrl = dr["VideoPhotoUrl"].ToString () ;

						if ( vedioUrl.Length > 0 && File.Exists ( MapPath( "../UpLoadFiles/Person/VideoFile/" + vedioUrl ) ) )
							File.Delete ( MapPath( "../UpLoadFiles/Person/VideoFile/" + vedioUrl  ) ) ;

						if ( photoUrl.Length > 0 && File.Exists ( MapPath( "../UpLoadFiles/Person/VideoPhotoFile/" + photoUrl ) ) )
							File.Delete ( MapPath( "../UpLoadFiles/Person/VideoPhotoFile/" + photoUrl  ) ) ;

						dr.Close () ;
					}

					// Setting VideoUrl to Null drops the person from this list, since NULL does
					// not satisfy VideoUrl<>''.
					strSQL = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid=" + intPerid.ToString () ;
					database.UpdateData ( strSQL ) ;	
				}
			}
			// Returns to the same page number; if the deletes emptied that page, the range check
			// in DataBind_Audit falls back to page 1.
			Response.Redirect ( Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() ) ;
		}
		#endregion
	}	
}
