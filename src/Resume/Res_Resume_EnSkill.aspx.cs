/*
 * Lets a signed-in person edit the skill description and keep flag of one resume, chosen by the
 * Resid query value. On the first GET, Page_Load checks the session, reads the site settings and
 * fills the form from the stored resume. The submit handler writes the form back, marks the
 * resume's skill section as filled, stamps the account's update time and rebuilds the HTML resume.
 * Each handler parses Resid and checks the session on its own, because no state is shared between
 * requests.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

	
namespace DranoVio.Resume
{
	public class Res_Resume_EnSkill : System.Web.UI.Page
	{

		#region Control.
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.CheckBox chk_SkillKeep;
		protected System.Web.UI.WebControls.TextBox txt_SkillDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SkillDesc;
		#endregion

		#region 变量定义及实例化.
		
		/// <summary>
		/// Set from the WebName column by Public_ReadSystem; it stays null when the settings reader
		/// is null.
		/// </summary>
		public string pub_WebName;                                                        //公共设置

        Publics dsmpub = new Publics();
        Database dsmdata = new Database();
        ResumeDB dsmres = new ResumeDB();
		#endregion
		
		#region Event.
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading runs only on the first request, so a postback keeps the text the user typed
			// for btn_Submit_Click to read.
			if(!Page.IsPostBack)
			{
				Res_Resume_EnSkill_Validate();     	//判断合法性
												
				Public_ReadSystem();              //读取参数表

				//初始化页面参数
				Res_Resume_EnSkill_Init();

			}
		}
		#endregion
		
		#region 判断合法性
		public void Res_Resume_EnSkill_Validate()
		{
			//定义变量
			string Resid="0";


			DranoVio.Components.Publics pub=new DranoVio.Components.Publics();
		
			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=pub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				// Response.Redirect with one argument ends the request, so nothing after it runs
				// for a visitor without Perid and perUsername; for Resid 12, Prevurl becomes this
				// page's path followed by ?Resid=12.
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}

		}
	
	
		#endregion

		#region 读取参数表
		public void Public_ReadSystem()
		{
			
			//定义变量
			int WebName_Id=0;


			//调用参数表信息函数
			DranoVio.Components.Systems system=new DranoVio.Components.Systems();
			SqlDataReader dr=system.System_Parameter_Title(WebName_Id.ToString());

			if(dr!=null)
			{
				//判断网站是否已经关闭
				if(dr["WebState"].ToString()=="False")
				{
					// A WebState of "False" writes the closing notice and ends the response; the
					// reader is closed first because Response.End stops the method here.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}


				pub_WebName=dr["WebName"].ToString();

				dr.Close();
			
			}

		}
		#endregion
	
		#region 初始化页面.
		public void Res_Resume_EnSkill_Init()	
		{

			//定义变量
			string Sql;
			string strPerid,strPerUsername;
			string Resid="0";

				DranoVio.Components.ResumeDB resume=new DranoVio.Components.ResumeDB();

			
			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//编号校验
			long ResidNum;
			// A Resid that does not parse as a long is replaced with "0", so only text that parses
			// as a number is placed into the SQL below.
			if(!long.TryParse(Resid,out ResidNum))
				Resid="0";

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


             strPerid=Session["Perid"].ToString();
             strPerUsername=Session["perUsername"].ToString(); 

			
			//判断该用户是否存在
			Sql="Select Resid From [bst_Person_Resume] Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
			// Confirms that the resume belongs to the session's Perid; when ReaderFlag returns
			// false, the user goes to the error page with Param=1001.
			if(!dsmdata.ReaderFlag(Sql))
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}

			//读取简历信息
			SqlDataReader dr=resume.Person_Resume_ReadSkill(strPerid,strPerUsername,Resid);    //调用函数

			if(dr.Read())
			{
				txt_SkillDesc.Text=dr["enSkillDesc"].ToString();
				// A NULL enSkillKeep equals DBNull's text form and leaves the checkbox as it is;
				// "0" unchecks it, and any other value checks it.
				if(dr["enSkillKeep"].ToString()!=System.DBNull.Value.ToString())
					if(dr["enSkillKeep"].ToString()=="0")
						chk_SkillKeep.Checked=false;
					else
						chk_SkillKeep.Checked=true;
				
			}
			dr.Close();
		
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 保存操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//定义变量
			string Action="0";
			string strMsg;
			string strPerid;
			string Resid="0";
			string Sql;
			string SkillDesc,SkillKeep;
		
			DranoVio.Components.ResumeDB resume=new DranoVio.Components.ResumeDB();

			//参数判断
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")
			{
				Resid=dsmpub.ReplaceString(Request.Params["Resid"].ToString());     
			}

			//编号校验
			long ResidNum;
			if(!long.TryParse(Resid,out ResidNum))
				Resid="0";

			//判断该用户是否存在
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}


            strPerid=Session["Perid"].ToString();

			//参数获取
			SkillDesc=dsmpub.ReplaceRichString(txt_SkillDesc.Text.ToString());
			SkillKeep="0";
			if(chk_SkillKeep.Checked)
			{
				SkillKeep="1";
			}
	
			//调用函数
			strMsg=resume.Person_Resume_UpdateEnSkill(strPerid,Resid,SkillDesc,SkillKeep);      
			// Only a result of "1" counts as saved; the resume then gets EnStateSkill=1 and the
			// account's ResumeUpdateDate is set to the database time before the HTML resume is
			// rebuilt.
			if(strMsg=="1")
			{
				//更新记录
				Sql="Update [bst_Person_Resume] Set EnStateSkill=1 Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString()+"";
				dsmdata.UpdateData(Sql);
				Sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString()+"";
				dsmdata.UpdateData(Sql);

				string backStr= resume.Build_HtmlResume(strPerid,Resid,Action);
				// A script reply, rather than Response.Redirect, lets the browser show the alert
				// before it reloads this page for the same Resid.
				Response.Write ("<script>alert('Save Succeed！');location.href='" + Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString() + "';</script>");
			}
			else 
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！"; 
		}	
		#endregion

	}
}
