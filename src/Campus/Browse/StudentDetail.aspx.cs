/*
 * Shows one student's profile on the first request, picked by the Camid and Mid query values.
 * Read_Systems_Title fills the site name and domain or ends the response.
 * Campus_Browse_StudentDetail then reads the school name and real name from the matching row and
 * redirects to the error page when no reader comes back. Campus_Browse_StudentDetailInfo binds the
 * CampusDB view to the DataList. StudentDetail_ItemDataBound converts coded columns through the
 * Publics and Systems lookups and renders the free-text columns as line-broken HTML.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Campus.Browse
{
	public class StudentDetail : System.Web.UI.Page
	{
		public string pub_WebName;//网站名称
		public string pub_WebDomain;//网站域名
		public string pub_SchoolName;//学校名称
		public string pub_Realname;//学生姓名
		protected DataList lit_StudentDetail;
		Publics DranoVio_pub = new Publics();
		Database DranoVio_db = new Database();
		CampusDB DranoVio_cam = new CampusDB();
		Systems DranoVio_sys = new Systems();

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Page.IsPostBack == false)
			{
				Read_Systems_Title();//读取系统设置
				Campus_Browse_StudentDetail();//学生资料
			}
		}

	private void Read_Systems_Title() {
		int ParamId=0;
		Systems objSystems=new Systems();
		SqlDataReader objRead=objSystems.System_Parameter_Title(ParamId.ToString());
		if(objRead!=null) {
			// As on the other browse pages, a WebState of "False" writes CloseInfo and ends the
			// response before the names are read.
			if (objRead["WebState"].ToString()=="False")
			{ Response.Write(objRead["CloseInfo"].ToString()); objRead.Close(); Response.End();}
			pub_WebName=objRead["WebName"].ToString();
			pub_WebDomain=objRead["WebDomain"].ToString();
			objRead.Close();
		}
	}
	#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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

		private void Campus_Browse_StudentDetail() {
			string Camid="0";
			string Mid="0";
			if(Request.Params["Camid"]!=null && DranoVio_pub.IsNumeric(Request.Params["Camid"].ToString())){
				Camid=DranoVio_pub.ReplaceString(Request.Params["Camid"].ToString());
			}
			// Mid gets the same treatment as Camid: it stays "0" unless the value is present and
			// passes IsNumeric.
			if(Request.Params["Mid"]!=null && DranoVio_pub.IsNumeric(Request.Params["Mid"].ToString())){
				Mid=DranoVio_pub.ReplaceString(Request.Params["Mid"].ToString());
			}
			// The query filters on both values together, so a Mid paired with a different Camid
			// matches no row. That leads to the redirect below when ReaderRow returns null.
			string strSql="Select Camid,Username,SchoolName,Realname From [bsv_Campus_Browse_StudentDetail] Where Camid="+Camid.ToString()+"And Mid="+Mid.ToString()+"";
			SqlDataReader dr=DranoVio_db.ReaderRow(strSql);
			if(dr!=null) {
				pub_SchoolName=dr["SchoolName"].ToString();
				pub_Realname=dr["Realname"].ToString();
				dr.Close();
				//输出资料
				Campus_Browse_StudentDetailInfo(Camid,Mid);
			}else{Response.Redirect("../../Public/Error.aspx?Param=6002&Prevurl=../../");}
			
		}

	private void Campus_Browse_StudentDetailInfo(string Camid, string Mid) {
		// The detail view is loaded with the same Camid and Mid pair the lookup above accepted,
		// and it is disposed once DataBind has built the items.
		DataView dv=DranoVio_cam.Campus_Browse_StudentDetail(Camid,Mid);
		lit_StudentDetail.DataSource=dv;
		lit_StudentDetail.DataBind();
		dv.Dispose();
	}

	//DataList 绘制行时触发的事件
	protected void StudentDetail_ItemDataBound(object sender, DataListItemEventArgs e)
	{
		if( (e.Item.ItemType==ListItemType.Item)||(e.Item.ItemType==ListItemType.AlternatingItem) )
			{
				//性别
				Label lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				//婚姻
				Label lbl_Marriage=(Label)e.Item.FindControl("lbl_Marriage");
				//学历
				Label lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				//籍贯
				Label lbl_HomePlace=(Label)e.Item.FindControl("lbl_HomePlace");
				//头像
				Label lbl_Photo=(Label)e.Item.FindControl("lbl_Photo");
				//意向职业
				Label lbl_WishJob=(Label)e.Item.FindControl("lbl_WishJob");
				//意向地点
				Label lbl_WishWorkPlace=(Label)e.Item.FindControl("lbl_WishWorkPlace");
				//意向薪金
				Label lbl_WishPay=(Label)e.Item.FindControl("lbl_WishPay");
				//校园经历
				Label lbl_GradeDesc=(Label)e.Item.FindControl("lbl_GradeDesc");
				//社会经历
				Label lbl_WorkDesc=(Label)e.Item.FindControl("lbl_WorkDesc");
				//专长技能
				Label lbl_SkillDesc=(Label)e.Item.FindControl("lbl_SkillDesc");
				//获得证书
				Label lbl_CertDesc=(Label)e.Item.FindControl("lbl_CertDesc");
				//备注
				Label lbl_Memo=(Label)e.Item.FindControl("lbl_Memo");
				// Values are read by position in ItemArray, so these indexes are tied to the
				// column order of the Campus_Browse_StudentDetail view.
				string Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Marriage=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string HomeProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomeCity=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string Photo=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string WishJob=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string WishWorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string WishPay=((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string GradeDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string WorkDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string SkillDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string CertDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string Memo=((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				//变量赋值
				lbl_Sex.Text=DranoVio_pub.Person_Sex(Sex);
				// Degree and place codes go through Systems readers with the "1" argument used
				// throughout these pages, while Sex, Marriage and WishPay are mapped by Publics
				// helpers.
				lbl_Degree.Text=DranoVio_sys.System_Degree_Read(Degree,"1");
				lbl_Marriage.Text=DranoVio_pub.Person_Marriage(Marriage);
				// The native place is resolved only when both the HomeProvince and HomeCity
				// columns hold values; otherwise the label text is left untouched.
				if ((HomeProvince!=System.DBNull.Value.ToString())&(HomeCity!=System.DBNull.Value.ToString()))
					lbl_HomePlace.Text=DranoVio_sys.System_Place_Read(HomeProvince,HomeCity,"1");
				// An empty Photo column falls back to the default portrait, so either branch fills
				// the image slot at 100x120.
				if (Photo.Length>0) lbl_Photo.Text="<img src=../../UpLoadfiles/Campus/StudentFile/"+Photo.ToString()+" width=100 height=120>";
				else lbl_Photo.Text="<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				//意向职业
				if ((WishJob!=System.DBNull.Value.ToString())&(WishJob!=""))
				{
					// WishJob holds two codes joined by '-'. For example, "3-12" is passed as
					// System_JobType_Read("3", "12", "1"), and anything after a second dash is
					// ignored.
					string[]mStr=WishJob.Split('-');
					lbl_WishJob.Text=DranoVio_sys.System_JobType_Read(mStr[0],mStr[1],"1");
				}
				//意向地点
				if ((WishWorkPlace!=System.DBNull.Value.ToString())&(WishWorkPlace!=""))
				{
					// WishWorkPlace uses the same two-part form, and its parts are passed in the
					// same positions as HomeProvince and HomeCity above.
					string[]mStr=WishWorkPlace.Split('-');
					lbl_WishWorkPlace.Text=DranoVio_sys.System_Place_Read(mStr[0],mStr[1],"1");
				}
				lbl_WishPay.Text=DranoVio_pub.Campus_WishPay(WishPay);
				//校园经历
				if ((GradeDesc!=System.DBNull.Value.ToString())&(GradeDesc!=""))
				{
					// Each free-text block is HTML-encoded before newlines become <br> and spaces
					// become &nbsp;. Stored angle brackets therefore show as text while the
					// inserted breaks still render, and empty or DBNull values leave the label
					// untouched.
					GradeDesc=HttpUtility.HtmlEncode(GradeDesc);
					GradeDesc=GradeDesc.Replace("\n","<br>");
					GradeDesc=GradeDesc.Replace(" ","&nbsp;");
					lbl_GradeDesc.Text=GradeDesc;
				}
				//社会经历
				if ((WorkDesc!=System.DBNull.Value.ToString())&(WorkDesc!=""))
				{
					// Same encode-then-replace order as above; swapping the steps would print the
					// <br> tags literally.
					WorkDesc=HttpUtility.HtmlEncode(WorkDesc);
					WorkDesc=WorkDesc.Replace("\n","<br>");
					WorkDesc=WorkDesc.Replace(" ","&nbsp;");
					lbl_WorkDesc.Text=WorkDesc;
				}
				//专长技能
				if ((SkillDesc!=System.DBNull.Value.ToString())&(SkillDesc!=""))
				{
					SkillDesc=HttpUtility.HtmlEncode(SkillDesc);
					SkillDesc=SkillDesc.Replace("\n","<br>");
					SkillDesc=SkillDesc.Replace(" ","&nbsp;");
					lbl_SkillDesc.Text=SkillDesc;
				}
				//获得证书
				if ((CertDesc!=System.DBNull.Value.ToString())&(CertDesc!=""))
				{
					CertDesc=HttpUtility.HtmlEncode(CertDesc);
					CertDesc=CertDesc.Replace("\n","<br>");
					CertDesc=CertDesc.Replace(" ","&nbsp;");
					lbl_CertDesc.Text=CertDesc;
				}
				//备注
				if ((Memo!=System.DBNull.Value.ToString())&(Memo!=""))
				{
					// Memo follows the same pattern. A \r from Windows line ends stays in place
					// before each <br>, since only \n is replaced.
					Memo=HttpUtility.HtmlEncode(Memo);
					Memo=Memo.Replace("\n","<br>");
					Memo=Memo.Replace(" ","&nbsp;");
					lbl_Memo.Text=Memo;
				}
			}

	}

	}
}
