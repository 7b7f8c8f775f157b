/*
 * Lets a logged-in member view, rename, hide or delete the photo on their profile, and regenerates
 * the HTML of each of their resumes after a save or delete. On the first request, Page_Load checks
 * the session, loads the site name and shows the stored photo. The submit and delete handlers
 * repeat the session check before they touch the bst_Person_Basic row for the session's Perid and
 * Username. In_PhotoFolder keeps every file check and file deletion inside the photo upload
 * folder.
 */
using System;
using System.Web.Security;
using System.Data.SqlClient;
using System.IO;

namespace DranoVio.Person
{
	public class Per_Account_Picture : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Set_Page_Title from the WebName column of the system parameter row.
		/// </summary>
		public string pub_WebName;

		Components.Publics cmsPublic = new Components.Publics();
		Components.Database cmsPublicDB = new Components.Database();
		Components.ResumeDB cmsResumeDB = new Components.ResumeDB();

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
		protected System.Web.UI.WebControls.CheckBox chk_PhotoKeep;
		protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip these steps, so the photo controls keep the state that was set when
			// the page first loaded.
			if(!this.Page.IsPostBack)
			{
				Verify_Login();			//验证会员登录

				Set_Page_Title();		//设置网站名称

				Set_Perinfo();			//设置会员照片信息
			}
		}

		//验证会员登录
		private void Verify_Login()
		{
			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("../Person/Login.aspx?Prevurl=UserCenter.aspx");
		}

		//设置网站名称
		private void Set_Page_Title()
		{
			int i=0;
			Components.Systems cmsSys=new Components.Systems();
			// The parameter is always "0", because i never changes.
			SqlDataReader dr=cmsSys.System_Parameter_Title(i.ToString());
			if(dr!=null)
			{
				// When the site is switched off, the closing message replaces the page and
				// Response.End stops the request before the site name is read.
				if(dr["WebState"].ToString()=="False")
				{
                    Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//设置会员照片信息
		private void Set_Perinfo()
		{
			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);			
			string strPerid=Session["Perid"].ToString();
			string strUsername=Session["perUsername"].ToString();
			
			// Upload is the default; the buttons only swap when a stored file really exists inside
			// the photo folder.
			btn_UpLoad.Visible=true;btn_Delete.Visible=false;

			//建立连接字符串
			string strSql="Select PhotoUrl,PhotoKeep From [bst_Person_Basic] Where Perid='"+strPerid.ToString()+"' And Username='"+strUsername.ToString()+"'";

			//执行SQL语句
			SqlDataReader dr=cmsPublicDB.ReaderRow(strSql);
			if(dr!=null)
			{
				string strPhotpUrl=dr["PhotoUrl"].ToString();
				string strPhotoKeep=dr["PhotoKeep"].ToString();

				if(strPhotpUrl!=System.DBNull.Value.ToString()&&strPhotpUrl!="")
				{
					FileInfo thisFile=new FileInfo(Server.MapPath("../UpLoadFiles/Person/PhotoFile/"+strPhotpUrl));
					// A stored name that resolves outside the folder, such as "../x.jpg", is
					// treated as if there were no photo.
					if(thisFile.Exists&&In_PhotoFolder(thisFile.FullName))
					{
						img_Photo.Src="../UpLoadFiles/Person/PhotoFile/"+strPhotpUrl;
						txt_PhotoUrl.Text=strPhotpUrl;
						btn_UpLoad.Visible=false;btn_Delete.Visible=true;

						btn_Delete.Attributes.Add("onclick","return confirm('确认删除照片！');");
					}
				}

				// Any PhotoKeep value except "0", including a null one, leaves the box checked.
				chk_PhotoKeep.Checked=true;
				if(strPhotoKeep=="0") chk_PhotoKeep.Checked=false;

				dr.Close();
			}
		}

		//判断文件是否位于照片目录中
		private bool In_PhotoFolder(string strPath)
		{
			string strBase=Path.GetFullPath(Server.MapPath("../UpLoadFiles/Person/PhotoFile"));
			// The trailing separator stops a sibling folder such as "PhotoFileX" from passing the
			// prefix test against "PhotoFile".
			if(!strBase.EndsWith(Path.DirectorySeparatorChar.ToString())) strBase+=Path.DirectorySeparatorChar;
			// GetFullPath resolves ".." segments before the comparison, and the comparison ignores
			// case.
			return Path.GetFullPath(strPath).StartsWith(strBase,StringComparison.OrdinalIgnoreCase);
		}

		//修改会员照片信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strPhotoFlag=System.Convert.ToString(0);

			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);

			string strPerid=Session["Perid"].ToString();
			string strUsername=Session["perUsername"].ToString();

			//取得会员输入的数据
			string strPhotoUrl=cmsPublic.ReplaceString(txt_PhotoUrl.Text.ToString());
			// An empty name skips validation, so saving clears PhotoUrl.
			if(strPhotoUrl!="")
			{
				// The name must be a bare file name without trailing dots or spaces. For example,
				// "a/b.jpg" gives GetFileName "b.jpg", which differs from the input, and
				// "pic.jpg." changes when trimmed, so both are rejected.
				bool blnInvalid=Path.GetFileName(strPhotoUrl)!=strPhotoUrl||strPhotoUrl.TrimEnd('.',' ')!=strPhotoUrl;
				if(!blnInvalid)
				{
					// Only runs when the name is well formed; a true result from UpFileTaken also
					// rejects the name.
					blnInvalid=cmsPublic.UpFileTaken("bst_Person_Basic","PhotoUrl","Perid",strPhotoUrl,strPerid);
				}
				if(blnInvalid)
				{
					lbl_Error.Text="照片文件名无效！";
					return;
				}
			}
			string strChkPhoto="1";			//1:隐藏照片 0:显示照片
			if(chk_PhotoKeep.Checked==false) strChkPhoto="0";

			//修改会员照片信息
			string strSql="Update [bst_Person_Basic] Set PhotoUrl='"+strPhotoUrl.ToString()+"',PhotoKeep="+strChkPhoto.ToString()+" Where Perid='"+strPerid.ToString()+"' And Username='"+strUsername.ToString()+"'";
			// The update runs before the resumes are rebuilt so that each rebuilt resume reads the
			// new photo settings.
			cmsPublicDB.UpdateData(strSql);

			//读取会员简历
			SqlDataReader dr=cmsPublicDB.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+strPerid);
			// Each resume of this member is rebuilt, with the flag "0".
			while(dr.Read())
			{
				//生成HTML简历
				string strResname=cmsResumeDB.Build_HtmlResume(strPerid,dr["Resid"].ToString(),strPhotoFlag);
			}
			dr.Close();

			// The script shows an alert and then reloads this page, so Page_Load shows the saved
			// state.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath+"'</script>");
		}

		//删除会员照片
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strResume=System.Convert.ToString(0);

			if(Session["Perid"]==null||Session["perUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);

			string strPerid=Session["Perid"].ToString();
			string strUsername=Session["perUsername"].ToString();

			//建立连接字符串
			string strSql="Select PhotoUrl From [bst_Person_Basic] Where Perid='"+strPerid.ToString()+"' And Username='"+strUsername.ToString()+"'";

			//执行SQL语句
			SqlDataReader dr=cmsPublicDB.ReaderRow(strSql);
			if(dr!=null)
			{
				string strPhotpUrl=dr["PhotoUrl"].ToString();

				//删除上传的照片
				if(strPhotpUrl!=System.DBNull.Value.ToString()&&strPhotpUrl!="")
				{
					FileInfo thisFile=new FileInfo(Server.MapPath("../UpLoadFiles/Person/PhotoFile/"+strPhotpUrl));
					// The file is deleted only when it exists inside the photo folder. The
					// database row is cleared below in every case.
					if(thisFile.Exists&&In_PhotoFolder(thisFile.FullName))thisFile.Delete();
				}

				dr.Close();
			}

			//删除数据库中照片信息
			strSql="Update [bst_Person_Basic] Set PhotoUrl='',PhotoKeep=1 Where Perid='"+strPerid.ToString()+"' And Username='"+strUsername.ToString()+"'";
			cmsPublicDB.UpdateData(strSql);

			//读取会员简历
			dr=cmsPublicDB.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+strPerid);
			while(dr.Read())
			{
				//生成HTML简历
				string strResname=cmsResumeDB.Build_HtmlResume(strPerid,dr["Resid"].ToString(),strResume);
			}
			dr.Close();

			// The redirect reloads the page as a new request, so Set_Perinfo shows the upload
			// button again.
			Response.Redirect(Request.CurrentExecutionFilePath);
		}
	}
}
