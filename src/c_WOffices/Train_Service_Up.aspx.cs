/*
 * Handles approval of a training service-level application. On first load it fills the level
 * drop-down from bst_Train_Service, then prefills the form from the application joined to its
 * account and level. On submit it writes the chosen level, settings, start date, lesson count and
 * a computed end date to the training account and marks the application as handled. Load_Level
 * must run before Load_Info so that the stored level can be selected. Settings travel as a
 * comma-joined string of checkbox values.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	public class Train_Service_Up : Page
	{
		protected DropDownList ddl_UserLevel;
		protected RequiredFieldValidator rfv_LessonNum;
		protected RegularExpressionValidator rev_LessonNum;
		protected CheckBoxList chk_Setting;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected Label lbl_Username;
		protected TextBox txt_LessonNum;
		protected TextBox txt_BeginDate;
		protected RequiredFieldValidator rfv_UserLevel;
		protected RequiredFieldValidator rfv_BeginDate;
		protected Label lbl_TrainName;
		public String pub_Subid;
		private DranoVio.Components.Publics ObjPublic=new DranoVio.Components.Publics();
		private DranoVio.Components.Offices ObjOffice=new DranoVio.Components.Offices();
		private DranoVio.Components.Database ObjDB=new DranoVio.Components.Database();
		private DranoVio.Components.TrainDB ObjTrain=new DranoVio.Components.TrainDB();

		//类构造函数
		public  Train_Service_Up()//类构造函数
		{
		}
	/// <summary>
	/// Response.Redirect ends the request by default, so the Subid read below only runs when the
	/// session holds one.
	/// </summary>
	private void Page_Load(object sender, System.EventArgs e)
	{
		//检测登陆状态
		if(Session["Subid"]==null)
			Response.Redirect("Login.aspx");
		pub_Subid=Session["Subid"].ToString();
		Load_Valid();//检测权限
		// The lists are filled only on the first request; running Load_Level again on a postback
		// would append every level a second time to the items restored from view state.
		if(!Page.IsPostBack)
		{
			Load_Level();//读取列表
			Load_Info();
		}
	}




		/// <summary>
		/// Both SuperName and Subid must be in the session and pass System_Subweb_Valid; every
		/// other case sends the user to Login.aspx.
		/// </summary>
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
	/// Adds one item per service row in ascending Levelid order, with ServiceName as text and
	/// Levelid as value; Load_Info and the submit handler compare against and save that value.
	/// </summary>
	private void Load_Level()
	{
		string strSQL="Select Levelid,ServiceName From [bst_Train_Service] Order By Levelid Asc";
		SqlDataReader dr=ObjDB.ReaderRows(strSQL);
		//绑定列表
		while(dr.Read())
		{
			ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Levelid"].ToString()));
		}
		dr.Close();
	}


    /// <summary>
    /// Each checkbox is cleared, then rechecked if its value occurs in the level's Setting string,
    /// for example Setting "2,5" checks the items valued 2 and 5. The match is by substring, so a
    /// value also matches inside a longer one. If the level has no row, the form is left as it was.
    /// </summary>
    protected void UserLevel_Changed(Object sender,EventArgs e)
    {
      	String i_Levelid=ddl_UserLevel.SelectedValue.ToString();
		SqlDataReader dr=ObjTrain.Train_Service_Read(i_Levelid);
		if(dr.Read())
		{
			String i_Setting=dr["Setting"].ToString();
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				chk_Setting.Items[i].Selected=false;
				if(i_Setting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
					chk_Setting.Items[i].Selected=true;
			}
			txt_LessonNum.Text=dr["LessonNum"].ToString();
		}
		dr.Close();
    }

	/// <summary>
	/// Mid is used only when numeric, otherwise 0; ReaderRow returns a reader already on the row,
	/// as the fields are read without Read().
	/// </summary>
	private void Load_Info()
	{
		String s_id="0";
		if(Request.Params["Mid"]!=null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
			s_id=ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
		string strSQL="Select l.Mid,l.Traid,l.Username,l.Levelid,a.TrainName,s.Setting,s.LessonNum From [bst_Train_ServiceApply] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Inner Join [bst_Train_Service] As s On l.Levelid=s.Levelid Where Mid="+s_id;

		SqlDataReader dr=ObjDB.ReaderRow(strSQL);
		if(dr!=null) //检测指定记录是否存在
		{
			lbl_Username.Text=dr["Username"].ToString();
			lbl_TrainName.Text=dr["TrainName"].ToString();
			String sLevel=dr["Levelid"].ToString();
			// DBNull.Value.ToString() is the empty string, so a null Levelid leaves the drop-down
			// on its first item.
			if(sLevel!=System.DBNull.Value.ToString())
			{
				// Assigns SelectedValue only when a matching item exists, so a level missing from
				// the list is never assigned.
				for(int i=0;i<ddl_UserLevel.Items.Count;i++)
				{
					if(sLevel==ddl_UserLevel.Items[i].Value.ToString())
						ddl_UserLevel.SelectedValue=sLevel;
				}
			}
		
			string userSetting=dr["Setting"].ToString();
			// No clearing is needed here because this runs only on the first request, when no box
			// is checked yet.
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				if(userSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
					chk_Setting.Items[i].Selected=true;
			}
			// The start date defaults to today in the server's short date format; the submit
			// handler passes this text into the SQL date expression.
			txt_BeginDate.Text=DateTime.Now.ToShortDateString();
			txt_LessonNum.Text=dr["LessonNum"].ToString();
			dr.Close();
		}
	}

	protected void btn_Submit_Click(Object sender,EventArgs e)
	{
		String i_Traid="0";
		String i_Mid="0";
		String i_Levelid="";			//会员级别
		String i_UserSetting="";		//权限设置
		String i_BeginDate="";			//申请开始日期
		String i_LessonNum="";			//课时数
		String i_PrevUrl=Request.CurrentExecutionFilePath.ToString();
		if(Request.Params["Traid"]!=null && ObjPublic.IsNumeric(Request.Params["Traid"].ToString()))
			i_Traid=ObjPublic.ReplaceString(Request.Params["Traid"].ToString());
		if(Request.Params["Mid"]!=null && ObjPublic.IsNumeric(Request.Params["Mid"].ToString()))
			i_Mid=ObjPublic.ReplaceString(Request.Params["Mid"].ToString());
		if(Request.Params["PrevUrl"]!=null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
			i_PrevUrl=ObjPublic.ReplaceString(Request.Params["PrevUrl"].ToString());
		i_Levelid=ObjPublic.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
		i_BeginDate=ObjPublic.ReplaceString(txt_BeginDate.Text.ToString());
		i_LessonNum=ObjPublic.ReplaceString(txt_LessonNum.Text.ToString());
		// A non-numeric level or lesson count stops before any update and shows the error label.
		if(!ObjPublic.IsNumeric(i_Levelid) || !ObjPublic.IsNumeric(i_LessonNum))
		{
			lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
			return;
		}

		//取得选中的会员权限
		i_UserSetting="";
		int i=0;
		// Builds ",2,5" from checked items 2 and 5, then drops the leading comma to give "2,5";
		// with nothing checked the string stays empty.
		for(i=0;i<chk_Setting.Items.Count;i++)
		{
			if(chk_Setting.Items[i].Selected)
				i_UserSetting=i_UserSetting+","+chk_Setting.Items[i].Value.ToString();
		}
		if(i_UserSetting.Length>1)
			i_UserSetting=i_UserSetting.Substring(1);
			

		//取得最新服务级别设定的时间与时间格式
		String s_Terms="3";
		String s_TermUnit="month";
		SqlDataReader srd=ObjTrain.Train_Service_Read(i_Levelid);
		if(srd.Read())
		{
			s_Terms=srd["Terms"].ToString();
			s_TermUnit=srd["TermUnit"].ToString();
		}
		srd.Close();

		//更新培训帐户

		string sUpdate="Update [bst_Train_Account] Set UserLevel="+i_Levelid+",UserSetting='"+i_UserSetting+"',BeginDate='"+i_BeginDate+"',EndDate=DateAdd("+s_TermUnit+","+s_Terms.ToString()+",'"+i_BeginDate+"'),LessonNum="+i_LessonNum+" Where Traid="+i_Traid.ToString();
		ObjDB.UpdateData(sUpdate);
		//更新申请表
		sUpdate="Update [bst_Train_ServiceApply] Set UpFlag=1 Where Mid="+i_Mid.ToString(); ;
		ObjDB.UpdateData(sUpdate);
	    // Alerts success, then navigates to PrevUrl if it passed IsPlainLocalUrl, otherwise back
	    // to this page.
	    Response.Write("<script>alert('操作成功！');location.href='"+i_PrevUrl+"';</script>");

	}

	}
}
