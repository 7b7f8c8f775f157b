/*
 * Shows one student's profile under a school. On a first load with a Subid in session,
 * Sub_InitPage may end the response when the site is closed. Auth_StudentDetail then reads Camid
 * and Mid from the query and fetches a header row for the title fields, either redirecting to
 * error 6002 or binding the full record. StudentDetail_ItemDataBound maps coded columns to text
 * through Publics and Systems helpers and picks a photo. It also splits each wish field into two
 * codes and encodes the free-text sections for display.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Campus.Browse
{
	/// <summary>
	///	   学生详细资料
	/// </summary>
	public class StudentDetail : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_SchoolName;
		public string pub_Realname;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_StudentDetail;
		protected Components.Publics BLL = new DranoVio.Components.Publics();
		protected Components.Database DBO = new DranoVio.Components.Database();
		protected Components.CampusDB DAL = new DranoVio.Components.CampusDB();
        protected Components.Systems BLL_Sys = new DranoVio.Components.Systems();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					Sub_InitPage();
					Auth_StudentDetail();
				}
			}
		}
		private void Sub_InitPage()
		{
			// This local BLL is a Systems instance and hides the Publics field of the same name
			// inside this method.
			Components.Systems BLL=new Components.Systems();
			SqlDataReader Reader=BLL.System_Parameter_Title(pub_Subid);
			if(Reader!=null)
			{
				//判断系统参数-前台访问开关
				if(Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					// Response.End stops the request, so a closed site shows only CloseInfo.
					Response.End();
				}
				pub_WebName=Reader["WebName"].ToString();
				pub_WebDomain=Reader["WebDomain"].ToString();
				Reader.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Auth_StudentDetail()
		{
			//取得学校Id
			string Camid="0";
            // Mid defaults to "0" like Camid, and each is replaced only when its own query value
            // passes IsNumeric. The lookup needs a row matching both values.
            string Mid = "0";
			if(Request.Params["Camid"]!=null && BLL.IsNumeric(Request.Params["Camid"].ToString()))
				Camid = BLL.ReplaceString(Request.Params["Camid"].ToString());
            if (Request.Params["Mid"] != null && BLL.IsNumeric(Request.Params["Mid"].ToString()))
                Mid = BLL.ReplaceString(Request.Params["Mid"].ToString());
            string Sqlchar = "Select Camid,Username,SchoolName,Realname From [bsv_Campus_Browse_StudentDetail] Where Camid=" + Camid.ToString() + "And Mid=" + Mid.ToString();
			SqlDataReader Reader=DBO.ReaderRow(Sqlchar);
			// pub_SchoolName and pub_Realname are set only when a row comes back; otherwise the
			// redirect to error 6002 ends the request.
			if(Reader!=null)
			{
				pub_SchoolName=Reader["SchoolName"].ToString();
                pub_Realname = Reader["Realname"].ToString();
				Reader.Close();
				//载入学生资料
                Bind_StudentDetail(Camid, Mid);
			}
			else
				Response.Redirect("../../c_Public/Error.aspx?Param=6002&Prevurl=../../");
		}
        private void Bind_StudentDetail(string Camid, string Mid)
		{
			//取得数据源
            DataView DV = DAL.Campus_Browse_StudentDetail(Camid, Mid);
			//绑定控件
			lit_StudentDetail.DataSource=DV;
			lit_StudentDetail.DataBind();
			// The view is disposed only after DataBind has run the item handler over its rows.
			DV.Dispose();
		}

		protected void StudentDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label Lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				Label Lbl_Marriage=(Label)e.Item.FindControl("lbl_Marriage");
				Label Lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				Label Lbl_HomePlace=(Label)e.Item.FindControl("lbl_HomePlace");
				Label Lbl_Photo=(Label)e.Item.FindControl("lbl_Photo");
				Label Lbl_WishJob=(Label)e.Item.FindControl("lbl_WishJob");
				Label Lbl_WishWorkPlace=(Label)e.Item.FindControl("lbl_WishWorkPlace");
				Label Lbl_WishPay=(Label)e.Item.FindControl("lbl_WishPay");
				Label Lbl_GradeDesc=(Label)e.Item.FindControl("lbl_GradeDesc");
				Label Lbl_WorkDesc=(Label)e.Item.FindControl("lbl_WorkDesc");
				Label Lbl_SkillDesc=(Label)e.Item.FindControl("lbl_SkillDesc");
				Label Lbl_CertDesc=(Label)e.Item.FindControl("lbl_CertDesc");
				Label Lbl_Memo=(Label)e.Item.FindControl("lbl_Memo");

				// Columns are read by position, so the view from Campus_Browse_StudentDetail must
				// keep this order. Index 5 is Sex, 8 Degree, 10 Marriage, 11 and 12 the home place
				// codes, 13 the photo, 14 to 16 the wishes, and 18 to 22 the text sections.
				string Sex=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Degree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Marriage=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string HomePlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomeProv=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string PhotoFile=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string WishJob=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string WishWorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string WishPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string GradeDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string WorkDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string SkillDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string CertDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string Memo=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();


				Lbl_Sex.Text=BLL.Person_Sex(Sex);
				Lbl_Degree.Text=BLL_Sys.System_Degree_Read(Degree,"1");
				Lbl_Marriage.Text=BLL.Person_Marriage(Marriage);
				// DBNull.Value.ToString() is the empty string, so both place codes must be
				// non-empty before the lookup; otherwise the label keeps its markup value.
				if(HomePlace!=DBNull.Value.ToString() && HomeProv!=DBNull.Value.ToString())
					Lbl_HomePlace.Text=BLL_Sys.System_Place_Read(HomePlace,HomeProv,"1");
                // An empty PhotoFile shows the default picture. Otherwise the attribute-encoded
                // file name is placed under the StudentFile folder.
                if (PhotoFile.Length > 0)
                    Lbl_Photo.Text = "<img src=\"../../UpLoadfiles/Campus/StudentFile/" + HttpUtility.HtmlAttributeEncode(PhotoFile.ToString()) + "\" width=100 height=120>";
                else
                    Lbl_Photo.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				string[]Datestr;
				string[]Placestr;
				if(WishJob!=DBNull.Value.ToString() && WishJob!="")
				{
					// WishJob holds two codes joined by '-', for example "3-12" gives "3" and "12"
					// as the first two arguments to System_JobType_Read.
					Datestr = WishJob.Split('-');
					Lbl_WishJob.Text= BLL_Sys.System_JobType_Read(Datestr[0],Datestr[1],"1");
				}
				if(WishWorkPlace!=DBNull.Value.ToString() && WishWorkPlace!="")
				{
					// WishWorkPlace splits the same way into a pair of codes for
					// System_Place_Read, matching the HomePlace and HomeProv pair used above.
					Placestr = WishWorkPlace.Split('-');
					Lbl_WishWorkPlace.Text= BLL_Sys.System_Place_Read(Placestr[0],Placestr[1],"1");
				}
				// WishPay is passed to Campus_WishPay even when empty, unlike the guarded fields
				// around it.
				Lbl_WishPay.Text=BLL.Campus_WishPay(WishPay);
				if(GradeDesc!=DBNull.Value.ToString() && GradeDesc!="")
				{
					// Each free-text section is encoded first, then newlines and spaces become
					// <br> and &nbsp;, so layout survives and text from the record is not read as
					// markup; an empty or null section leaves its label unchanged.
					GradeDesc = HttpUtility.HtmlEncode(GradeDesc).Replace("\n","<br>");
					GradeDesc = GradeDesc.Replace(" ","&nbsp;");
					Lbl_GradeDesc.Text=GradeDesc;
				}
				if(WorkDesc!=DBNull.Value.ToString() && WorkDesc!="")
				{
					WorkDesc = HttpUtility.HtmlEncode(WorkDesc).Replace("\n","<br>");
					WorkDesc = WorkDesc.Replace(" ","&nbsp;");
					Lbl_WorkDesc.Text=WorkDesc;
				}
				if(SkillDesc!=DBNull.Value.ToString() && SkillDesc!="")
				{
					SkillDesc = HttpUtility.HtmlEncode(SkillDesc).Replace("\n","<br>");
					SkillDesc = SkillDesc.Replace(" ","&nbsp;");
					Lbl_SkillDesc.Text=SkillDesc;
				}
				if(CertDesc!=DBNull.Value.ToString() && CertDesc!="")
				{
					CertDesc = HttpUtility.HtmlEncode(CertDesc).Replace("\n","<br>");
					CertDesc = CertDesc.Replace(" ","&nbsp;");
					Lbl_CertDesc.Text=CertDesc;
				}
				if(Memo!=DBNull.Value.ToString() && Memo!="")
				{
					Memo = HttpUtility.HtmlEncode(Memo).Replace("\n","<br>");
					Memo = Memo.Replace(" ","&nbsp;");
					Lbl_Memo.Text=Memo;
				}
			}
		}
    }
}
