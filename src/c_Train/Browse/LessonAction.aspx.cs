/*
 * Shows a lesson of a training organisation, found by the Traid and Mid query values, together
 * with a sign-up form for it. A Subid must be in the session, and on the first GET parameter_Par
 * loads site settings and stops the response if the site is closed. BuildContent then checks that
 * the lesson exists and fills the names for the header. btn_Submit_Click runs on the postback: it
 * reads the ids from the query string again and stores the form through bjtra.Train_Action_Add.
 */
namespace DranoVio.c_Train.Browse
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		Lesson_Action 的摘要说明。
	/// </summary>
	public class LessonAction : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_LessonName;
		public string pub_Traid;

		/// <summary>
		/// Form controls whose values btn_Submit_Click sends to Train_Action_Add; the validators
		/// are declared in the markup.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.TextBox txt_CompanyName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.DropDownList ddl_Mans;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.TextBox txt_Mt;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.DataList lit_LessonDetail;

		DranoVio.Components.Publics bjpub=new DranoVio.Components.Publics();
		DranoVio.Components.Database bjdata=new DranoVio.Components.Database();
		DranoVio.Components.TrainDB bjtra=new DranoVio.Components.TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//参数检测
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else 
			{
				// The Subid check also runs on the submit postback, so a session that has expired
				// sends the user to the site index instead of saving the form.
				pub_Subid=Session["Subid"].ToString();
				
				// 在此处放置用户代码以初始化页面
				if (! Page.IsPostBack)
				{
					// Skipped on postback, so during btn_Submit_Click the pub_ fields stay null.
					parameter_Par();
					BuildContent();
				}
			}
		}

		///<summary>
		///查看人才系统参数
		///</summary>
		private void parameter_Par()
		{
			DranoVio.Components.Systems bjsys=new DranoVio.Components.Systems();
			SqlDataReader dr=bjsys.System_Parameter_Title(pub_Subid);

			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, because End aborts the request and
					// the lines below never run.
					Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();		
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

		///<summary>
		///课程参数验证
		///</summary>
		private void BuildContent()
		{
			// Both ids stay "0" when the query value is missing or fails bjpub.IsNumeric.
			string traid="0";
			string mid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && bjpub.IsNumeric(Request.Params["Mid"].ToString()))
				mid=bjpub.ReplaceString(Request.Params["Mid"].ToString());

			string sqlTrain="Select Traid,Username,TrainName,LessonName "
				+"From [bsv_Train_Browse_LessonDetail] "
				+"Where Traid="+traid.ToString()
				+"And Mid="+mid.ToString();
			
			// A null reader means no lesson matched this Traid and Mid pair, and the else branch
			// redirects to the error page.
			SqlDataReader dr=bjdata.ReaderRow(sqlTrain);
			// 如果找到符合条件的记录
			if(dr!=null)
			{
				// The values are copied into public fields so that the markup can print the
				// organisation and lesson names.
				pub_Traid=dr["Traid"].ToString();
				pub_TrainName=dr["TrainName"].ToString();
				pub_LessonName=dr["LessonName"].ToString();
				dr.Close();
			}

			// 如果未找到符合条件的记录，则提示参数无效页面
			else
			{
				// Response.Redirect with one argument ends the response, so the form is not shown
				// for an unknown lesson.
				Response.Redirect("../../c_Public/Error.aspx?Param=6002&Prevurl=../../");
			}
		}
		
		///<summary>
		///简介课程预约报名处理
		///</summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strReturn;

			// The ids are parsed again because BuildContent does not run on a postback; the form
			// posts back to the same URL, so the query string is still there.
			string traid="0";
			string mid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && bjpub.IsNumeric(Request.Params["Mid"].ToString()))
				mid=bjpub.ReplaceString(Request.Params["Mid"].ToString());

			// Each single-line field goes through bjpub.ReplaceString before storage; memo uses
			// ReplaceRichString.
			string realName=bjpub.ReplaceString(txt_Realname.Text.ToString());
			string phone=bjpub.ReplaceString(txt_Phone.Text.ToString());
			string email=bjpub.ReplaceString(txt_Email.Text.ToString());
			string fax=bjpub.ReplaceString(txt_Fax.Text.ToString());
			string mt=bjpub.ReplaceString(txt_Mt.Text.ToString());
			string companyName=bjpub.ReplaceString(txt_CompanyName.Text.ToString());
			string jobName=bjpub.ReplaceString(txt_JobName.Text.ToString());
			string mans=bjpub.ReplaceString(ddl_Mans.SelectedValue.ToString());
			string address=bjpub.ReplaceString(txt_Address.Text.ToString());
			string memo=bjpub.ReplaceRichString(txt_Memo.Text.ToString());

			// The arguments are positional and must keep this order to match Train_Action_Add.
			strReturn=bjtra.Train_Action_Add(traid,mid,realName,phone,email,fax,mt,companyName,jobName,mans,address,memo);	
				
			// A return of "0" is read as failure; any other value shows an alert and sends the
			// browser back to LessonDetail.aspx for the same Traid and Mid.
			if(strReturn!="0")
				Response.Write("<script>alert('您的报名信息已成功提交到网站！');location.href='LessonDetail.aspx?Traid="+traid+"&Mid="+mid+"';</script>");
			else
				lbl_Error.Text="<br><br>提交失败！请检测您填写的数据是否符合标准";
		}

	}
}
