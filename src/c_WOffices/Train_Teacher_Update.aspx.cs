/*
 * Edits one teacher record. On the first request Load_Info reads it through Train_Teacher_Read
 * using Mid, Traid and Username from the query string and fills the text boxes. On submit the same
 * keys and the cleaned field values go to Train_Teacher_Update, whose result "0" means failure.
 * Both methods parse the keys the same way: Traid and Mid only when numeric, otherwise "0", and
 * Username through ReplaceString.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	public class Train_Teacher_Update : Page
	{
		protected TextBox txt_Realname;
		protected RequiredFieldValidator rfv_Realname;
		protected TextBox txt_Lessons;
		protected RequiredFieldValidator rfv_Lessons;
		protected TextBox txt_ResumeDesc;
		protected RequiredFieldValidator rfv_ResumeDesc;
		protected TextBox txt_PhotoUrl;
		protected TextBox txt_Phone;
		protected RegularExpressionValidator rev_Phone;
		protected TextBox txt_Email;
		protected RegularExpressionValidator rev_Email;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		public String pub_Subid;
		private DranoVio.Components.Publics ObjPublic=new DranoVio.Components.Publics();
		private DranoVio.Components.Offices ObjOffice=new DranoVio.Components.Offices();
		private DranoVio.Components.Database ObjDB=new DranoVio.Components.Database();
		private DranoVio.Components.Systems ObjSys=new DranoVio.Components.Systems();
		private DranoVio.Components.TrainDB ObjTrain = new DranoVio.Components.TrainDB();

		//类构造函数
		public  Train_Teacher_Update()//类构造函数
		{
		}
	private void Page_Load(object sender, System.EventArgs e)
	{
		//检测登陆状态
		if(Session["Subid"]==null)
			Response.Redirect("Login.aspx");
		pub_Subid=Session["Subid"].ToString();
		Load_Valid();//检测权限
		// The boxes are filled only on the first request, so a postback keeps the user's edits
		// instead of reloading the stored values.
		if(!Page.IsPostBack)
		{
			Load_Info();
		}
	}




		private void Load_Valid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				String super_Name=Session["SuperName"].ToString();
				String sub_Id=Session["Subid"].ToString();	
				if(!ObjOffice.System_Subweb_Valid(super_Name,sub_Id))//检测用户ID与密码是否有效
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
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
			this.Load+=new System.EventHandler(this.Page_Load);
		}
	#endregion
	
	/// <summary>
	/// When no record matches, it writes a message to the response and leaves the boxes empty; the
	/// reader is closed on both paths.
	/// </summary>
	private void Load_Info()
	{
		String s_id="0";//记录ID
		String t_id="0";//机构ID
		String u_name="";//用户名
		if(Request.Params["Traid"]!=null && ObjPublic.IsNumeric(Request.Params["Traid"].ToString()))
			t_id=ObjPublic.ReplaceString(Request.Params["Traid"].ToString());
		if(Request.Params["Mid"]!=null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
			s_id=ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
		if(Request.Params["Username"]!=null)
			u_name=ObjPublic.ReplaceString(Request.Params["Username"].ToString());
		SqlDataReader dr=ObjTrain.Train_Teacher_Read(s_id,t_id,u_name);
		if(dr.Read())
		{
			txt_Realname.Text=dr["Realname"].ToString();
			txt_Lessons.Text=dr["Lessons"].ToString();
			txt_ResumeDesc.Text=dr["ResumeDesc"].ToString();
			txt_PhotoUrl.Text=dr["PhotoUrl"].ToString();
			txt_Phone.Text=dr["Phone"].ToString();
			txt_Email.Text=dr["Email"].ToString();
		}
		else
		{
			dr.Close();
			Response.Write("没有找到您指定的信息！");
			return;
		}
		dr.Close();
	}

	protected void btn_Submit_Click(Object sender,EventArgs e)
	{
		String s_id="0";//记录ID
		String t_id="0";//机构ID
		String u_name="";//用户名
		String f_back="";
		String i_Realname="";
		String i_Lessons="";
		String i_ResumeDesc="";
		String i_PhotoUrl="";
		String i_Phone="";
		String i_Email="";
		String i_PrevUrl=Request.CurrentExecutionFilePath.ToString();
		if(Request.Params["Traid"]!=null && ObjPublic.IsNumeric(Request.Params["Traid"].ToString()))
			t_id=ObjPublic.ReplaceString(Request.Params["Traid"].ToString());
		if(Request.Params["Mid"]!=null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
			s_id=ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
		if(Request.Params["Username"]!=null)
			u_name=ObjPublic.ReplaceString(Request.Params["Username"].ToString());
		
		// PrevUrl is used only when IsPlainLocalUrl approves it; otherwise the user returns to
		// this page.
		if(Request.Params["PrevUrl"]!=null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
			i_PrevUrl=ObjPublic.ReplaceString(Request.Params["PrevUrl"].ToString());
		i_Realname=ObjPublic.ReplaceString(txt_Realname.Text.ToString());
		i_Lessons=ObjPublic.ReplaceString(txt_Lessons.Text.ToString());
		// Only the resume text goes through ReplaceRichString; every other field goes through
		// ReplaceString.
		i_ResumeDesc=ObjPublic.ReplaceRichString(txt_ResumeDesc.Text.ToString());
		i_PhotoUrl=ObjPublic.ReplaceString(txt_PhotoUrl.Text.ToString());
		i_Phone=ObjPublic.ReplaceString(txt_Phone.Text.ToString());
		i_Email=ObjPublic.ReplaceString(txt_Email.Text.ToString());

		f_back=ObjTrain.Train_Teacher_Update(s_id,t_id,u_name,i_Realname,i_Lessons,i_ResumeDesc,i_PhotoUrl,i_Phone,i_Email);
		// Any result other than "0" counts as success and navigates to PrevUrl; "0" leaves the
		// page open with the error label set.
		if(f_back!="0")
			Response.Write("<script>alert('操作成功！');location.href='"+i_PrevUrl+"';</script>");
		else
			lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
	}
	}
}
