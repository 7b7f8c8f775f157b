/*
 * Lets a visitor send a training request to one organisation, found by the Traid query value. A
 * Subid must be in the session, and on the first GET parameter_Par loads site settings and stops
 * the response if the site is closed. BuildContent checks that the organisation exists and fills
 * its name for the header. btn_Submit_Click runs on the postback: it reads Traid again, cleans
 * each form value and passes them to bjtra.Train_Apply_Add, then either alerts and goes back to
 * TrainDetail.aspx or shows an error label.
 */
namespace DranoVio.c_Train.Browse
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		LessonApply 的摘要说明。
	/// </summary>
	public class LessonApply : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_Traid;

		/// <summary>
		/// Form inputs read by btn_Submit_Click; the required and regular-expression validators are
		/// bound to them in the markup.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		protected System.Web.UI.WebControls.RadioButtonList rbn_UserType;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.DropDownList ddl_Type;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Type;
		protected System.Web.UI.WebControls.DropDownList ddl_Mans;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_EndDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EndDate;
		protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainDesc;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Mt;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		DranoVio.Components.Publics bjpub=new DranoVio.Components.Publics();
		DranoVio.Components.Database bjdata=new DranoVio.Components.Database();
		DranoVio.Components.Systems bjsys=new DranoVio.Components.Systems();
		DranoVio.Components.TrainDB bjtra=new DranoVio.Components.TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//参数检测
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else 
			{
				// This check runs on every request, postbacks included, so an expired session
				// cannot submit the form.
				pub_Subid=Session["Subid"].ToString();
				
				// 在此处放置用户代码以初始化页面
				if (! Page.IsPostBack)
				{
					// Skipped on postback, so pub_WebName, pub_TrainName and the other pub_ fields
					// are null while the submit handler runs.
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
					// the lines below are never reached.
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
		///培训机构参数验证
		///</summary>
		private void BuildContent()
		{
			// Stays "0" when Traid is missing or fails bjpub.IsNumeric.
			string traid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());

			string sqlTrain="Select Traid,Username,TrainName "
				+"From [bst_Train_Account] "
				+"Where Traid="+traid.ToString();
			// A null reader means no organisation has this Traid, and the else branch redirects to
			// the error page.
			SqlDataReader dr=bjdata.ReaderRow(sqlTrain);
			// 如果找到符合条件的记录
			if(dr!=null)
			{
				pub_Traid=dr["Traid"].ToString();
				pub_TrainName=dr["TrainName"].ToString();
				dr.Close();
			}

			// 如果未找到符合条件的记录，则提示参数无效页面
			else
			{
				// Response.Redirect with one argument ends the response, so the form is never
				// shown for an unknown organisation.
				Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../"); 
			}
		}	

		///<summary>
		///培训需求申请处理
		///</summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Parsed again from the query string because BuildContent does not run on the
			// postback.
			string traid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());

			string strReturn;
			// Text and list values go through bjpub.ReplaceString; only the free-text description
			// goes through ReplaceRichString.
			string title=bjpub.ReplaceString(txt_Title.Text.ToString());
			string property=bjpub.ReplaceString(ddl_Property.SelectedValue.ToString());
			string type=bjpub.ReplaceString(ddl_Type.SelectedValue.ToString()); 
			string userType=bjpub.ReplaceString(rbn_UserType.SelectedValue.ToString());
			string mans=bjpub.ReplaceString(ddl_Mans.SelectedValue.ToString());
			string beginDate=bjpub.ReplaceString(txt_BeginDate.Text.ToString());
			string endDate=bjpub.ReplaceString(txt_EndDate.Text.ToString());
			string trainDesc=bjpub.ReplaceRichString(txt_TrainDesc.Text.ToString());
			string linkMan=bjpub.ReplaceString(txt_Linkman.Text.ToString());
			string phone=bjpub.ReplaceString(txt_Phone.Text.ToString());
			string email=bjpub.ReplaceString(txt_Email.Text.ToString());
			string fax=bjpub.ReplaceString(txt_Fax.Text.ToString());
			string mt=bjpub.ReplaceString(txt_Mt.Text.ToString());
			string address=bjpub.ReplaceString(txt_Address.Text.ToString());
		
			// The arguments are positional: phone, fax, email here differs from the order of the
			// declarations above, and any change must match the order Train_Apply_Add expects.
			strReturn=bjtra.Train_Apply_Add(traid,title,property,type,userType,mans,beginDate,endDate,trainDesc,linkMan,phone,fax,email,mt,address);	
					
			// A return of "0" is read as failure; any other value alerts and sends the browser to
			// TrainDetail.aspx for the same Traid.
			if(strReturn!="0") 
				Response.Write("<script>alert('您的培训需求已成功提交到网站！');location.href='TrainDetail.aspx?Traid="+traid+"';</script>");
			else
				lbl_Error.Text="<br><br>提交失败！请检测您填写的数据是否符合标准";
		}

	}
}
