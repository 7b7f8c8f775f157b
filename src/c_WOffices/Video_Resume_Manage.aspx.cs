/*
 * Edits one person's video resume row in bst_Person_Basic, which is found by the Perid and
 * Username values in the request. On first load DataBind_Company shows one of two panels: the
 * video panel, filled from the stored flag, state, start date and day count, or the no-video
 * panel. Submit saves the flag, state, start date and a day span. Load stores typed file names as
 * a new 365-day video, and Delete removes the files and resets the columns. Each handler reads
 * Perid, Username and PrevUrl again, and on success writes a script that alerts and moves the
 * browser to PrevUrl or to this page.
 */
using System;
using System.Data.SqlClient ;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DranoVio.c_WOffices
{
	public class Video_Resume_Manage : System.Web.UI.Page
	{
		protected TextBox txt_PhotoUrl;
		protected Button btn_DelPhoto;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected RadioButtonList rbl_VideoState;
		protected Panel pan_Video;
		protected Panel pan_UnVideo;
		protected HtmlImage img_Photo;
		protected HtmlInputButton btn_UpLoad;
		protected DropDownList ddl_VideoFlag;
		protected TextBox txt_VideoDate;
		protected TextBox txt_VideoEndDate;
		protected Button btn_Submit;
		protected RequiredFieldValidator rfv_VideoDate;
		protected RequiredFieldValidator rfv_VideoEndDate;
		protected TextBox txt_VideoUrl;
		protected RequiredFieldValidator rfv_VideoUrl;
		protected Button btn_Load;
		protected HtmlInputButton btn_UpPhoto;
		protected Button btn_Delete;

		private Components.Publics publics = new Components.Publics() ;
		private Components.Offices offices = new Components.Offices() ;
		private Components.Database database = new Components.Database() ;

		public string pub_VideoUrl = "" ;
		public string pub_Subid = "" ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so the Subid read below runs
			// only when the session holds it.
			if( Session["Subid"] == null )
				Response.Redirect ( "Login.aspx" ) ;

			pub_Subid = Session["Subid"].ToString() ;

			Valid_Subweb() ;

			// Only the first load fills the controls from the database; on a postback the controls
			// keep the operator's edits.
			if( !Page.IsPostBack )
			{
				DataBind_Company();

				//防止误操作
				btn_Delete.Attributes.Add ( "onclick", "return confirm('确认删除该企业视频？');" ) ;
			}
		}		
		
		#region 验证二级站点的有效性
		private void Valid_Subweb()
		{
			// Both session values must be present and accepted by System_Subweb_Valid; anything
			// else goes to Login.aspx.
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
		
		#region 绑定公司视频简历
		// 绑定公司视频简历
		private void DataBind_Company()
		{	
			// Perid defaults to "0" when it is missing or not numeric, and Username defaults to an
			// empty string. Both values feed the WHERE clause that picks the row.
			string	strSQL, perid, username ;

			perid = "0" ;
			username = "" ;

			if ( Request.Params["Perid"] != null && publics.IsNumeric ( Request.Params["Perid"].ToString () ) )
				perid = publics.ReplaceString ( Request.Params["Perid"].ToString() ) ;

			if ( Request.Params["Username"] != null )
				username = publics.ReplaceString ( Request.Params["Username"].ToString() ) ;

			strSQL = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Person_Basic] Where Perid='" + perid.ToString() + "' And Username='" + username.ToString() + "'" ;

			SqlDataReader dr = database.ReaderRow ( strSQL ) ;

			if ( dr != null )
			{
				string videoFlag = dr["VideoFlag"].ToString () ;
				string videoUrl = dr["VideoUrl"].ToString () ;
				string vidoePhotoUrl = dr["VideoPhotoUrl"].ToString () ;
				string videoDate = dr["VideoDate"].ToString () ;
				string videoDays = dr["VideoDays"].ToString () ;
				string videoState = dr["VideoState"].ToString () ; 

				// A non-empty VideoUrl decides which panel shows; the photo is set only when its
				// file exists on disk.
				if ( videoUrl.Length > 0 )
				{
					pan_Video.Visible = true ;
					pan_UnVideo.Visible = false ;

					if ( vidoePhotoUrl.Length > 0 && File.Exists ( MapPath( "../UploadFiles/Person/VideoPhotoFile/" + vidoePhotoUrl ) ) )
						img_Photo.Src = "../UploadFiles/Person/VideoPhotoFile/" + vidoePhotoUrl ;
		
					pub_VideoUrl = videoUrl ;
					rbl_VideoState.SelectedValue = videoState ;
					ddl_VideoFlag.SelectedValue = videoFlag ;
					// The end date shown is the start date plus VideoDays, so 30 stored days show
					// a date 30 days after the start; a non-numeric VideoDays falls back to 365.
					txt_VideoDate.Text = Convert.ToDateTime ( videoDate ).ToShortDateString () ;
					if ( publics.IsNumeric ( videoDays ) )
						txt_VideoEndDate.Text = Convert.ToDateTime ( videoDate ).AddDays ( Convert.ToInt32 ( videoDays ) ).ToShortDateString () ;	
				    else
						txt_VideoEndDate.Text = Convert.ToDateTime ( videoDate ).AddDays ( 365 ).ToShortDateString () ;	
				}
				else
				{
					pan_Video.Visible = false ;
					pan_UnVideo.Visible = true ;
				}

				dr.Close () ;
			}
		}
		#endregion


		#region 审核或更新视频设置
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSQL, perid, username, prevPage ;

			perid = "0" ;
			username = "" ;
			prevPage = Request.CurrentExecutionFilePath.ToString () ;
		
			if ( Request.Params["Perid"] != null && publics.IsNumeric ( Request.Params["Perid"].ToString () ) )
				perid = publics.ReplaceString ( Request.Params["Perid"].ToString() ) ;

			if ( Request.Params["Username"] != null )
				username = publics.ReplaceString ( Request.Params["Username"].ToString() ) ;

			// PrevUrl replaces the default return target only when IsPlainLocalUrl accepts it.
			if ( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl ( Request.Params["PrevUrl"].ToString() ) )
				prevPage = publics.ReplaceString ( Request.Params["PrevUrl"].ToString() ) ;

			// Passing the value through Convert.ToInt32 lets only whole numbers reach the update;
			// any other text throws.
			string videoState = Convert.ToInt32 ( rbl_VideoState.SelectedValue.ToString () ).ToString () ;
			string videoFlag = Convert.ToInt32 ( ddl_VideoFlag.SelectedValue.ToString () ).ToString () ;
			string videoDate = publics.ReplaceString ( txt_VideoDate.Text.ToString () ) ;
			string videoEndDate =  publics.ReplaceString ( txt_VideoEndDate.Text.ToString () ) ;

			// Text that does not parse as a date makes Convert.ToDateTime throw. Equal dates are
			// rejected too, because the end must be strictly later than the start.
			if ( Convert.ToDateTime ( videoDate ) >= Convert.ToDateTime ( videoEndDate )  )
			{
				Response.Write ( "<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>" ) ;
				return ;
			}
			else
			{
				// Stores the whole days between the two dates: a start and end 30 days apart give
				// VideoDays 30, and DataBind_Company adds that back to show the same end date.
				string videoDays = ( Convert.ToDateTime ( videoEndDate ) - Convert.ToDateTime ( videoDate ) ).Days.ToString () ;
				strSQL = "Update [bst_Person_Basic] Set VideoFlag=" + videoFlag + ",VideoDate = '" + videoDate + "',VideoDays=" + videoDays + ",VideoState=" + videoState + " Where Perid='" + perid.ToString() + "' And Username='" + username.ToString() + "'" ;
				database.UpdateData ( strSQL ) ;

				// prevPage is placed inside a quoted script string that sets location.href.
				Response.Write ( "<script>alert('操作成功！');location.href='" + prevPage + "';</script>" ) ;
			}
		}
		#endregion

		#region 删除视频
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL, perid, username, prevPage ;
			perid = "0" ;
			username = "" ;
			prevPage = Request.CurrentExecutionFilePath.ToString () ;
			
			if ( Request.Params["Perid"] != null && publics.IsNumeric ( Request.Params["Perid"].ToString () ) )
				perid = publics.ReplaceString ( Request.Params["Perid"].ToString() ) ;

			if ( Request.Params["Username"] != null )
				username = publics.ReplaceString ( Request.Params["Username"].ToString() ) ;

			if ( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl ( Request.Params["PrevUrl"].ToString() ) )
				prevPage = publics.ReplaceString ( Request.Params["PrevUrl"].ToString() ) ;

			//删除视频
			strSQL = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid=" + perid.ToString() + " And Username='" + username.ToString() + "'" ;				
			// The file names are read before the row is reset, because the update below sets both
			// columns to Null.
			SqlDataReader dr = database.ReaderRow ( strSQL ) ;

			if ( dr != null )
			{
				string vedioUrl = dr["VideoUrl"].ToString () ;
				string photoUrl = dr["VideoPhotoUrl"].ToString () ;

				// A name that contains a slash or backslash is skipped, so only plain file names
				// inside the upload folder are deleted, and only when present on disk.
				if ( vedioUrl.Length > 0 && vedioUrl.IndexOfAny ( new char[] { '/', '\\' } ) < 0 && File.Exists ( MapPath( "../UpLoadFiles/Person/VideoFile/" + vedioUrl ) ) )
					File.Delete ( MapPath( "../UpLoadFiles/Person/VideoFile/" + vedioUrl  ) ) ;

				if ( photoUrl.Length > 0 && photoUrl.IndexOfAny ( new char[] { '/', '\\' } ) < 0 && File.Exists ( MapPath( "../UpLoadFiles/Person/VideoPhotoFile/" + photoUrl ) ) )
					File.Delete ( MapPath( "../UpLoadFiles/Person/VideoPhotoFile/" + photoUrl  ) ) ;

				dr.Close () ;
			}

			// This reset runs whether or not the row was read above.
			strSQL = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid=" + perid.ToString() + " And Username='" + username.ToString() + "'" ;
			database.UpdateData ( strSQL ) ;	

			Response.Write ( "<script>alert('视频简历删除成功！');location.href='" + prevPage + "';</script>" ) ;
		}
		#endregion	
	
		#region 上传视频
		protected void btn_Load_Click(object sender, System.EventArgs e)
		{
			string strSQL, perid, username, prevPage ;

			perid = "0" ;
			username = "" ;
			prevPage = Request.CurrentExecutionFilePath.ToString () ;

			if ( Request.Params["Perid"] != null && publics.IsNumeric ( Request.Params["Perid"].ToString () ) )
				perid = publics.ReplaceString ( Request.Params["Perid"].ToString() ) ;

			if ( Request.Params["Username"] != null )
				username = publics.ReplaceString ( Request.Params["Username"].ToString() ) ;

			if ( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl ( Request.Params["PrevUrl"].ToString() ) )
				prevPage = publics.ReplaceString ( Request.Params["PrevUrl"].ToString() ) ;

			// Both boxes hold file names that are stored as typed, after ReplaceString.
			string videoUrl = publics.ReplaceString ( txt_VideoUrl.Text.ToString () ) ;
			string vidoeph01Url = publics.ReplaceString ( txt_PhotoUrl.Text.ToString () ) ;
	
			// Marks the video active with VideoFlag 1, takes the start date from the database
			// server's clock through Getdate() and sets a 365-day span. VideoState is left as it
			// was.
			strSQL = "Update [bst_Person_Basic] Set VideoFlag=1,VideoUrl='" + videoUrl + "',VideoPhotoUrl='" + vidoeph01Url + "',VideoDate=Getdate(),VideoDays=365 Where Perid='" + perid.ToString() + "' And Username='" + username.ToString()+ "'" ;

			database.UpdateData ( strSQL ) ;

			Response.Write ( "<script>alert('视频简历上传成功！');location.href='" + prevPage + "';</script>" ) ;
		}				
		#endregion
	}	
}
