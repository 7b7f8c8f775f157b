/*
 * Shows a single school's profile for the Camid query value on the first request.
 * Read_Systems_Title fills the site name and domain or ends the response.
 * Campus_Browse_SchoolDetail then checks for the account row and redirects to the error page when
 * no reader comes back, and Campus_Browse_SchoolDetailInfo binds the CampusDB detail view to the
 * DataList. SchoolDetail_ItemDataBound turns the raw columns into display text and HTML. It also
 * decides whether pan_Contact is shown, based on the row's state and dates and on the session.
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
	public class SchoolDetail : System.Web.UI.Page
	{
		public string pub_WebName;//网站名称
		public string pub_WebDomain;//网站域名
		public string pub_SchoolName;//学校名称
		protected DataList lit_SchoolDetail;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		Publics DranoVio_pub = new Publics();
		Database DranoVio_db = new Database();
		Systems DranoVio_sys = new Systems();
		CampusDB DranoVio_cam = new CampusDB();

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Page.IsPostBack == false)
			{
				Read_Systems_Title();//读取系统设置
				Campus_Browse_SchoolDetail();//学校资料
			}
		}

	private void Read_Systems_Title() {
		int ParamId=0;
		Systems objSystems=new Systems();
		SqlDataReader objRead=objSystems.System_Parameter_Title(ParamId.ToString());
		if(objRead!=null) {
			// This is the same shutdown check as on the other browse pages: the CloseInfo text
			// replaces the page, and Response.End stops further processing before the names are
			// read.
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

		private void Campus_Browse_SchoolDetail() {
			string Camid="0";
			// A missing or non-numeric Camid falls back to "0" and is still queried.
			if(Request.Params["Camid"]!=null && DranoVio_pub.IsNumeric(Request.Params["Camid"].ToString())){
				Camid=DranoVio_pub.ReplaceString(Request.Params["Camid"].ToString());
			}
			string strSql="Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid="+Camid.ToString()+"";
			SqlDataReader dr=DranoVio_db.ReaderRow(strSql);
			if(dr!=null) {
				pub_SchoolName=dr["SchoolName"].ToString();
				dr.Close();
				//输出资料
				Campus_Browse_SchoolDetailInfo(Camid);
			}else{Response.Redirect("../../Public/Error.aspx?Param=5001&Prevurl=../../");}
			
		}

	private void Campus_Browse_SchoolDetailInfo(string Camid) {
		DataView dv=DranoVio_cam.Campus_Account_Detail(Camid);
		lit_SchoolDetail.DataSource=dv;
		lit_SchoolDetail.DataBind();
		// The view is needed only while DataBind runs, so it is disposed right after.
		dv.Dispose();
	}

	//DataList 绘制行时触发的事件
	protected void SchoolDetail_ItemDataBound(object sender, DataListItemEventArgs e)
	{
		if( (e.Item.ItemType==ListItemType.Item)||(e.Item.ItemType==ListItemType.AlternatingItem) )
			{
				//性质
				Label lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				//规模
				Label lbl_Employee=(Label)e.Item.FindControl("lbl_Employee");
				//成立时间
				Label lbl_ExistDate=(Label)e.Item.FindControl("lbl_ExistDate");
				//学校地点
				Label lbl_LocusPlace=(Label)e.Item.FindControl("lbl_LocusPlace");
				//标志
				Label lbl_PictureUrl=(Label)e.Item.FindControl("lbl_PictureUrl");
				//介绍
				Label lbl_SchoolDesc=(Label)e.Item.FindControl("lbl_SchoolDesc");
				//操作权限
				Panel pan_Contact=(Panel)e.Item.FindControl("pan_Contact");
				// Values are taken by position in ItemArray, so the column order of the
				// Campus_Account_Detail view must match these indexes. Index 0 is also compared
				// with Session["Camid"] further down.
				string Camid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Property=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Employee=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string ExistDate=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string LocusProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string LocusCity=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string PictureUrl=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string SchoolDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string UsePicture=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string SchoolState=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string SuperBeginDate=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string SuperEndDate=((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();

				//变量赋值
				lbl_Property.Text=DranoVio_pub.Campus_Property(Property);
				lbl_Employee.Text=DranoVio_pub.Company_Employee(Employee);
				//成立时间
				if (((ExistDate!=System.DBNull.Value.ToString())&&(ExistDate!="0-0")))
				{
					// ExistDate is split at '-' into a year part and a month part. "2001-9" shows
					// 2001年9月, "2001-0" shows only 2001年, and "0-5" leaves the label empty because
					// the year part is "0".
					string[]mStr=ExistDate.Split('-');
					if (mStr[0].ToString()!="0")
					{
						lbl_ExistDate.Text=mStr[0].ToString()+"年";
						if (mStr[1].ToString()!="0")
						{
							lbl_ExistDate.Text=lbl_ExistDate.Text+mStr[1].ToString()+"月";
						}
					}
				}
				//学校地点
				if ((LocusProvince!=System.DBNull.Value.ToString())&(LocusCity!=System.DBNull.Value.ToString()))
					lbl_LocusPlace.Text=DranoVio_sys.System_Place_Read(LocusProvince,LocusCity,"1");
				//学校标志
				lbl_PictureUrl.Text="&nbsp;";
				// The logo table is emitted only when UsePicture is "1" and a file name is
				// present. Otherwise the label keeps the &nbsp; set just above, so the cell is not
				// empty.
				if ((UsePicture=="1")&(PictureUrl!=System.DBNull.Value.ToString())&(PictureUrl!=""))
				{
					lbl_PictureUrl.Text="<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"<tr>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"<td bgcolor=#FFFFFF><img src=../../UploadFiles/Campus/LogoFile/"+PictureUrl+" width=240 height=80></td>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"</tr>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"</table>";
				}
				//学校介绍
				if ((SchoolDesc!=System.DBNull.Value.ToString())&(SchoolDesc!=""))
				{
					// Encoding comes before the <br> and &nbsp; replacements. In the reverse
					// order, those inserted tags would be escaped and shown as literal text.
					SchoolDesc=HttpUtility.HtmlEncode(SchoolDesc);
					SchoolDesc=SchoolDesc.Replace("\n","<br>");
					SchoolDesc=SchoolDesc.Replace(" ","&nbsp;");
					lbl_SchoolDesc.Text=SchoolDesc;
				}
				string CheckSuper="0";
				// Because && short-circuits, the two date columns are converted only when
				// SchoolState contains "13". Both bounds are inclusive against the server's
				// current time.
				if(((SchoolState.IndexOf("13")>=0)&&(Convert.ToDateTime(SuperBeginDate)<=DateTime.Now)&&(Convert.ToDateTime(SuperEndDate)>=DateTime.Now)))
				{
					CheckSuper="1";
				}
				//帐户操作权限
				string LogState="0";
				// LogState turns on when the session's Camid equals this row's Camid, compared as
				// strings.
				if ((Session["Camid"]!=null)&&(Camid==Session["Camid"].ToString()))
				{
					LogState="1";
				}
				// pan_Contact is shown when any one of three checks holds: the date-window check,
				// the matching session Camid, or any SuperName value in the session.
				if ((CheckSuper=="1")||(LogState=="1")||(Session["SuperName"]!=null))
					pan_Contact.Visible=true;
				else pan_Contact.Visible=false;
			}

	}

	}
}
