/*
 * Shows one school's detail record, with its contact block shown only to permitted viewers. On a
 * first load with a Subid in session, Sub_InitPage may end the response when the site is closed.
 * Auth_CompanyAccount then looks up the Camid query value and either redirects to error code 5001
 * or calls Bind_SchoolDetail. SchoolDetail_ItemDataBound turns the bound row's coded columns into
 * display text, builds the logo markup and encodes the description. It also decides whether the
 * contact panel shows, using the row's membership columns and the session.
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
	///	   学校详细资料
	/// </summary>
	public class SchoolDetail : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_SchoolName;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_SchoolDetail;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected Components.Publics BLL = new DranoVio.Components.Publics();
		protected Components.Database DBO = new DranoVio.Components.Database();
        protected Components.Systems BLL_Sys = new DranoVio.Components.Systems();
		protected Components.CampusDB DAL = new DranoVio.Components.CampusDB();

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
					Auth_CompanyAccount();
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
					// Response.End stops the request here, so only CloseInfo is sent.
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

		private void Auth_CompanyAccount()
		{
			//取得学校Id
			string Camid="0";
			// Camid stays "0" unless the query value is present and passes IsNumeric.
			if(Request.Params["Camid"]!=null && BLL.IsNumeric(Request.Params["Camid"].ToString()))
				Camid = BLL.ReplaceString(Request.Params["Camid"].ToString());
			string Sqlchar = "Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid="+Camid.ToString();
			SqlDataReader Reader=DBO.ReaderRow(Sqlchar);
			// pub_SchoolName is filled only when the row exists; otherwise the redirect to error
			// 5001 ends the request.
			if(Reader!=null)
			{
				pub_SchoolName=Reader["SchoolName"].ToString();
				Reader.Close();
				//载入学校信息
                Bind_SchoolDetail(Camid);
			}
			else
				Response.Redirect("../../c_Public/Error.aspx?Param=5001&Prevurl=../../");
		}

        private void Bind_SchoolDetail(string Camid)
		{
			//取得数据源
			DataView DV=DAL.Campus_Account_Detail(Camid);
            //绑定学校控件
			lit_SchoolDetail.DataSource=DV;
			lit_SchoolDetail.DataBind();
			// The view is disposed only after DataBind has run, since the item handler reads its
			// rows during binding.
			DV.Dispose();
		}

		protected void SchoolDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label Lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				Label Lbl_Employee=(Label)e.Item.FindControl("lbl_Employee");
				Label Lbl_ExistDate=(Label)e.Item.FindControl("lbl_ExistDate");
				Label Lbl_LocusPlace=(Label)e.Item.FindControl("lbl_LocusPlace");
				Label Lbl_PictureUrl=(Label)e.Item.FindControl("lbl_PictureUrl");
				Label Lbl_SchoolDesc=(Label)e.Item.FindControl("lbl_SchoolDesc");
                Panel Pan_Contact = (Panel)e.Item.FindControl("pan_Contact");

				// Columns are read by position, so the view from Campus_Account_Detail must keep
				// this order. Index 0 is Camid, 4 Property, 5 Employee, 6 and 7 LocusPlace and
				// LocusProv, 8 ExistDate, 9 PictureUrl, 10 LogoFile, 11 SchoolDesc, and 18 to 20
				// CampusType, StartDate and EndDate.
				string Camid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Property=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Employee=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string ExistDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string LocusPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string LocusProv=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string PictureUrl=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string LogoFile=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string SchoolDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string CampusType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string StartDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string EndDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();

                // Property and Employee hold codes that the Publics helpers turn into display
                // text.
                Lbl_Property.Text = BLL.Campus_Property(Property);
                Lbl_Employee.Text = BLL.Company_Employee(Employee);
                //学校成立日期
                if (ExistDate != DBNull.Value.ToString() && ExistDate != "0-0")
                {
                    string[] Expdatestr = ExistDate.Split('-');
                    if (Expdatestr[0].ToString() != "0")
                    {
                        Lbl_ExistDate.Text = Expdatestr[0].ToString() + "年";
                        //学校成立月
                        if (Expdatestr[1].ToString() != "0")
                            Lbl_ExistDate.Text = Lbl_ExistDate.Text + Expdatestr[1].ToString() + "月";
                    }
                }
                //校区
                if (LocusPlace != DBNull.Value.ToString() && LocusProv != DBNull.Value.ToString())
                    Lbl_LocusPlace.Text = BLL_Sys.System_Place_Read(LocusPlace, LocusProv, "1");

                // A non-breaking space fills the cell whenever no logo is built below.
                Lbl_PictureUrl.Text = "&nbsp;";
                // The logo appears only when LogoFile is exactly "1" and PictureUrl is not empty.
                // The file name is attribute-encoded before it goes into src.
                if (LogoFile == "1" && PictureUrl != DBNull.Value.ToString() && PictureUrl != "")
                {
                    Lbl_PictureUrl.Text = "<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
                    Lbl_PictureUrl.Text = Lbl_PictureUrl.Text + "<tr>";
                    Lbl_PictureUrl.Text = Lbl_PictureUrl.Text + "<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Campus/LogoFile/" + HttpUtility.HtmlAttributeEncode(PictureUrl) + "\" width=240 height=80></td>";
                    Lbl_PictureUrl.Text = Lbl_PictureUrl.Text + "</tr>";
                    Lbl_PictureUrl.Text = Lbl_PictureUrl.Text + "</table>";
                } 
                
                    
                if (SchoolDesc != DBNull.Value.ToString() && SchoolDesc != "")
                {
                    // Encoding comes before the newline and space replacements so the inserted
                    // <br> and &nbsp; stay as markup while text from the record is shown
                    // literally.
                    SchoolDesc = HttpUtility.HtmlEncode(SchoolDesc).Replace("\n", "<br>");
                    SchoolDesc = SchoolDesc.Replace(" ", "&nbsp;");
                    Lbl_SchoolDesc.Text = SchoolDesc;
                }
                    
                // MemberFunction becomes "1" when CampusType contains "13" anywhere and the
                // current time lies between StartDate and EndDate, inclusive. Because && stops
                // early, the dates are converted only when "13" is present.
                string MemberFunction = "0";
                //对联系我们进行会员收费控制
                if (CampusType.IndexOf("13")>= 0 && Convert.ToDateTime(StartDate) <= System.DateTime.Now && Convert.ToDateTime(EndDate) >= System.DateTime.Now)
                {
                    //会员功能允开通
                    MemberFunction = "1";
                }
                // OneselfFunction becomes "1" when the school signed in through Session["Camid"]
                // is the school in this row, compared as strings. The contact panel shows if
                // either flag is "1" or a SuperName is in session, and is hidden otherwise.
                string OneselfFunction = "0";
                //登陆人为本学校
                if (Session["Camid"] != null && Camid == Session["Camid"].ToString())
                {
                    OneselfFunction = "1";
                }
                //有会员权限或是本学校，超级管理员
                if (MemberFunction == "1" || OneselfFunction == "1" || Session["SuperName"] != null)
                    Pan_Contact.Visible = true;
                else
                    Pan_Contact.Visible = false;
			}
		}
    }
}
