/*
 * Lets a logged-in person view, set or remove the photo file name stored on their row in
 * bst_Person_Basic. On a first load the page checks the session, loads the site title and then
 * shows the photo only if the stored name resolves to an existing file inside the photo folder.
 * Submit checks the typed name, saves it with the keep flag and rebuilds every HTML resume of the
 * person. Delete removes the file, clears the name and rebuilds the resumes the same way.
 */
namespace DranoVio.c_Person
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
	using System.Web.Security;
    using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using System.Drawing.Imaging;


	public class Per_Account_Picture : System.Web.UI.Page
	{
		Components.Publics pf = new Components.Publics();
		Components.Database df = new Components.Database();
		Components.ResumeDB rdf = new Components.ResumeDB();
		public string pub_WebName;
		public string pub_Subid;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected TextBox txt_PhotoUrl;
		protected Button btn_Delete;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected CheckBox chk_PhotoKeep;
		protected HtmlImage img_Photo;
		protected HtmlInputButton btn_UpLoad;
		

		//<summary>
		//Page Load
		//</summary>
		private void Page_Load(object sender , System.EventArgs e)
		{
			// Subid is needed on every request, postbacks included, because pub_Subid feeds the
			// title lookup and the resume rebuild in both button handlers.
			if(Session["Subid"] == null){Response.Redirect("../Index.aspx");return;}
			pub_Subid = Session["Subid"].ToString();
			
			if(!Page.IsPostBack)
			{
				// This login check runs only on a first load. Each handler repeats its own check
				// before it reads the session values.
				if(Session["Perid"] == null || Session["perUsername"] == null){Response.Redirect("../c_Person/Login.aspx?Prevurl=UserCenter.aspx");return;}
                
				fun_Load_Title();
				fun_Load_Main();
			}//END 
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void fun_Load_Title()
		{
			Components.Systems main=new Components.Systems();
					
			SqlDataReader dr = main.System_Parameter_Title(pub_Subid) ;
			if(dr!=null)
			{
				// A site with WebState "False" gets only its close message. The reader is closed
				// before Response.End stops the rest of the page.
				if(dr["WebState"].ToString()=="False"){Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
        
		private void fun_Load_Main()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			
			//Show UpLoad
			btn_UpLoad.Visible = true;
			// By default the upload button shows and delete is hidden. These swap only when a
			// stored photo is found on disk.
			btn_Delete.Visible = false;
			
			//会员照片
			string sql = "Select PhotoUrl,PhotoKeep From [bst_Person_Basic] Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			SqlDataReader dr=df.ReaderRow(sql);
			if(dr!=null)
			{
				string vPhotoUrl = dr["PhotoUrl"].ToString();
				string vPhotoKeep = dr["PhotoKeep"].ToString();
				string vPhotoPath = null;
				if(vPhotoUrl!=System.DBNull.Value.ToString() && vPhotoUrl!="")
				{
					vPhotoPath = fun_PhotoPath(vPhotoUrl);
				}
				if(vPhotoPath!=null)
				{
					FileInfo f = new FileInfo(vPhotoPath);
					// If the record names a file that is missing from disk, the text box stays
					// empty, upload stays visible and delete stays hidden.
					if(f.Exists == true)
					{
						img_Photo.Src = "../UpLoadFiles/Person/PhotoFile/"+vPhotoUrl;
						txt_PhotoUrl.Text = vPhotoUrl;
						btn_UpLoad.Visible = false;
						btn_Delete.Visible = true;						
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除照片！');");
					}
				}
				
				chk_PhotoKeep.Checked = true;
				// Only an exact "0" unchecks the box, so a null or any other value reads as keep.
				if(vPhotoKeep=="0")chk_PhotoKeep.Checked=false;

				dr.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string sql,Static_HTML;
			string Subid = pub_Subid;
			
			//Is Login
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();

			//Accept Parameters
			string vPhotoUrl = pf.ReplaceString(txt_PhotoUrl.Text.ToString());
			if(vPhotoUrl!="")
			{
				// Names with directory parts or a trailing dot or space are rejected. For example,
				// "a/b.jpg" gives "b.jpg" from GetFileName, and "x.jpg." changes under TrimEnd.
				bool vInvalid = Path.GetFileName(vPhotoUrl)!=vPhotoUrl || vPhotoUrl.TrimEnd('.',' ')!=vPhotoUrl;
				if(!vInvalid)
				{
					// A true result from UpFileTaken for this name and Perid also counts as
					// invalid. An empty name skips both checks and clears the photo.
					vInvalid = pf.UpFileTaken("bst_Person_Basic","PhotoUrl","Perid",vPhotoUrl,Perid);
				}
				if(vInvalid){lbl_Error.Text = "照片文件名无效！"; return;}
			}
			string vPhotoKeep = "1";
			if(chk_PhotoKeep.Checked==false){vPhotoKeep = "0";}
			
			//Update Info
			sql = "Update [bst_Person_Basic] Set PhotoUrl='"+vPhotoUrl.ToString()+"',PhotoKeep="+vPhotoKeep.ToString()+" ";
			sql = sql + " Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			df.UpdateData(sql);

			#region Create Resume
			// Every resume of the person is rebuilt so that its static HTML picks up the change.
			// The returned HTML is not used here.
			SqlDataReader dr = df.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+Perid);
			while(dr.Read())
			{
				Static_HTML = rdf.Build_HtmlResume(Perid,dr["Resid"].ToString(),Subid);
			}
			dr.Close();
			#endregion

			// The script reloads the page, so Page_Load reads the saved values again.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"'</script>");

		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			
			string sql,Static_HTML;
			string Subid = pub_Subid;
			
			//Is Login
			if(Session["Perid"]==null || Session["perUsername"]==null){Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());return;} //验证cookie是否过期
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();

			//Delete Attachment
			sql = "Select PhotoUrl From [bst_Person_Basic] Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			SqlDataReader dr=df.ReaderRow(sql);
			if(dr!=null)
			{
				string vAttachmentUrl = dr["PhotoUrl"].ToString();
				if(vAttachmentUrl!=System.DBNull.Value.ToString() && vAttachmentUrl!="")
				{
					string vAttachmentPath = fun_PhotoPath(vAttachmentUrl);
					// The file is deleted only when fun_PhotoPath accepts the stored name.
					if(vAttachmentPath!=null)
					{
						FileInfo f = new FileInfo(vAttachmentPath);
						if(f.Exists){f.Delete();}
					}
				}
				dr.Close();
			}
			
			//Update Info
			sql = "Update [bst_Person_Basic] Set PhotoUrl='',PhotoKeep=1 Where Perid='"+Perid.ToString()+"' And Username='"+Username.ToString()+"'";
			df.UpdateData(sql);
			
			#region Create Resume
			dr = df.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid="+Perid);
			while(dr.Read())
			{
				Static_HTML = rdf.Build_HtmlResume(Perid,dr["Resid"].ToString(),Subid);
			}
			dr.Close();
			#endregion
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		private string fun_PhotoPath(string vPhotoUrl)
		{
			// The trailing separator stops a sibling such as "PhotoFile2" from passing the prefix
			// test.
			string basePath = Path.GetFullPath(Server.MapPath("../UpLoadFiles/Person/PhotoFile/"));
			if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())){basePath += Path.DirectorySeparatorChar;}
			string fullPath = Path.GetFullPath(Server.MapPath("../UpLoadFiles/Person/PhotoFile/"+vPhotoUrl));
			// GetFullPath folds away ".." segments, so "../x.jpg" resolves to the parent folder,
			// fails this test and yields null.
			if(!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)){return null;}
			return fullPath;
		}
	}
}
