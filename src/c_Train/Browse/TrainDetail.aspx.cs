/*
 * Shows one training unit's detail page: its profile, an optional video panel and a paged list of
 * its lessons. Page_Load requires a Subid in session, then on the first request runs WebInfo_Load,
 * which can end the response if the site is closed, and then Browse_Load. Browse_Load reads the
 * unit row for the Traid query value, decides whether the video is visible, and passes the same id
 * to TrainDetail_Load and TrainLesson_Load. The two ItemDataBound handlers format each bound row
 * by column position, and the lesson handler reuses the current page index set by
 * TrainLesson_Load.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Train.Browse
{
    public class TrainDetail : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        public string pub_TrainName;
        /// <summary>
        /// Browse_Load fills pub_Traid from the database row, and fills pub_VideoUrl only when
        /// every video condition passes, so it stays null otherwise.
        /// </summary>
        public string pub_Traid;
        public string pub_VideoUrl;

        protected DataList lit_TrainDetail;
        protected DataList lit_LessonList;
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected Label lbl_CutPage;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected Panel pan_Video;

        private Publics Menus = new Publics();
        private Database TorvevoData = new Database();
        private Systems sys = new Systems();
        private TrainDB trainDB = new TrainDB();

        #region Load 加载相关
        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid in session there is no site to read parameters for, so the visitor
            // is sent to the home page before anything is queried.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../../Index.aspx");

                return;
            }

            pub_Subid = Session["Subid"].ToString();

            // Data is loaded only on the first request; postbacks keep the already bound lists.
            if (!this.Page.IsPostBack)
            {
                WebInfo_Load();
                Browse_Load();
            }
        }

        private void WebInfo_Load()
        {
            Systems BSys = new Systems();

            SqlDataReader rdm = BSys.System_Parameter_Title(pub_Subid);
            if (rdm != null)
            {
                // When the site is switched off, only its closing message is written and
                // Response.End stops the page, so nothing after this point runs.
                if (rdm["WebState"].ToString() == "False")
                {
                    Response.Write(rdm["CloseInfo"].ToString());
                    rdm.Close();
                    Response.End();
                }

                pub_WebName = rdm["WebName"].ToString();
                pub_WebDomain = rdm["WebDomain"].ToString();
                rdm.Close();
            }
        }

        #endregion

        #region 浏览培训单位
        private void Browse_Load()
        {
            // This local shadows the field of the same name and defaults to "0" when the query
            // value is missing or not numeric, so the lookup below finds no row.
            string pub_Traid = "0";
            
            if (Request.Params["Traid"] != null && Menus.IsNumeric(Request.Params["Traid"].ToString()))
                pub_Traid = Menus.ReplaceString(Request.Params["Traid"].ToString());

            string pub_Strsql;
            pub_Strsql = "Select Traid,Username,TrainName,VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid=" + pub_Traid.ToString();
            string pub_VideoFlag, pub_VideoUrl, pub_VideoBeginDate, pub_VideoExpireDays, pub_VideoState;
            // A null reader means no unit matched, and the else branch then redirects to the error
            // page instead of binding the lists.
            SqlDataReader rdTrainsUnit = TorvevoData.ReaderRow(pub_Strsql);
            if (rdTrainsUnit != null)
            {
                this.pub_Traid  = rdTrainsUnit["Traid"].ToString();
                pub_TrainName  = rdTrainsUnit["TrainName"].ToString();
                
                pub_VideoFlag = rdTrainsUnit["VideoFlag"].ToString();
                pub_VideoUrl = rdTrainsUnit["VideoUrl"].ToString();
                pub_VideoBeginDate = rdTrainsUnit["VideoDate"].ToString();
                pub_VideoExpireDays = rdTrainsUnit["VideoDays"].ToString();
                pub_VideoState = rdTrainsUnit["VideoState"].ToString();
                // The panel starts hidden, so any failed check in the nested conditions below
                // leaves it hidden.
                pan_Video.Visible = false;

                //---------------------------------
                //视频会话开关0:关;1:开
                //会话时间有效期检测
                //起始时间<=当前时间<=有效期
                //---------------------------------
                if (pub_VideoFlag != "0" && pub_VideoUrl.Length > 0)
                {
                    // VideoState "1" shows the video to everyone; "2" shows it only when a Perid,
                    // Comid or Traid is present in session; any other state never shows it.
                    if (pub_VideoState == "1" || (pub_VideoState == "2" && (Session["Perid"] != null || Session["Comid"] != null||Session["Traid"]!=null)))
                    {
                        if (Convert.ToDateTime(pub_VideoBeginDate).Date <= DateTime.Now.Date)
                        {
                            // The window runs from the start date through start date plus
                            // VideoDays, compared by date only; with 30 days, a start of day 1
                            // keeps the video visible through day 31.
                            if (Convert.ToDateTime(pub_VideoBeginDate).AddDays(Convert.ToInt32(pub_VideoExpireDays)).Date >= DateTime.Now.Date)
                            {
                                pan_Video.Visible = true;
                                this.pub_VideoUrl = rdTrainsUnit["VideoUrl"].ToString();
                            }
                        }
                    }
                }

                // The reader is closed before the two list loaders run their own queries.
                rdTrainsUnit.Close();

                TrainDetail_Load(pub_Traid);
                TrainLesson_Load(pub_Traid);
            }
            else
                Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
        }

        #region 培训单位详细资料
        private void TrainDetail_Load(string pub_Traid)
		{
            // The view is bound immediately and then disposed, so TrainDetail_ItemDataBound must
            // read everything it needs while binding runs.
            DataView dvTrainsDetail = trainDB.Train_Account_Detail(pub_Traid);

			lit_TrainDetail.DataSource=dvTrainsDetail;
			lit_TrainDetail.DataBind();
			dvTrainsDetail.Dispose();
		}

		protected void TrainDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Property, lbl_ExistDate, lbl_LocusPlace,lbl_PictureUrl, lbl_TrainDesc;
                Panel pan_Contact;
				
				lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				lbl_ExistDate = (Label)e.Item.FindControl("lbl_ExistDate");
				lbl_LocusPlace = (Label)e.Item.FindControl("lbl_LocusPlace");
                lbl_PictureUrl = (Label)e.Item.FindControl("lbl_PictureUrl");
				lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");
                pan_Contact = (Panel)e.Item.FindControl("pan_Contact");

				// Fields are read by column position, so this handler depends on the column order
				// of the Train_Account_Detail result: 0 Traid, 4 property, 5 and 6 province and
				// city, 7 exist date, 8 and 9 picture URL and flag, 10 description, 17 to 19 state
				// and customer dates.
				string pub_Traid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string pub_Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_ExistDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string pub_LocusPlaceProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_LocusPlaceCity=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_PictureFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string pub_PictureUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_TrainDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();

                string pub_UnitState, pub_CustomerBeginDate, pub_CustomerEndDate;
                pub_UnitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                pub_CustomerBeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                pub_CustomerEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                
                
                lbl_Property.Text = Menus.Train_Property(pub_Property);
                
                string[] pub_ArrName;
				// DBNull.Value.ToString() is the empty string, so this is an empty check. The
				// value has the form "years-months": "3-5" becomes "3年5月", "3-0" becomes "3年", and
				// "0-5" shows nothing because months are shown only after a nonzero year.
				if(pub_ExistDate != System.DBNull.Value.ToString() && pub_ExistDate.ToString()!="0-0")
				{
                    pub_ArrName = pub_ExistDate.Split(new Char[] { '-' });
					if(pub_ArrName[0].ToString()!="0")
					{
                        lbl_ExistDate.Text = pub_ArrName[0].ToString() + "年";
						if(pub_ArrName[1].ToString()!="0")
							lbl_ExistDate.Text = lbl_ExistDate.Text + pub_ArrName[1].ToString() + "月";
					}
				}
				
                // The place is looked up only when both the province and the city are non-empty.
                if(pub_LocusPlaceProvince!=System.DBNull.Value.ToString() && pub_LocusPlaceCity!=System.DBNull.Value.ToString())
                    lbl_LocusPlace.Text=sys.System_Place_Read(pub_LocusPlaceProvince,pub_LocusPlaceCity,"1");
				
				lbl_PictureUrl.Text="&nbsp;";
				// The logo is shown only when its flag is "1" and a file name exists; the name is
				// attribute-encoded before it goes into the src path.
				if(pub_PictureFlag=="1" && pub_PictureUrl!=System.DBNull.Value.ToString() && pub_PictureUrl!="")
				{
					lbl_PictureUrl.Text="<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"<tr>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Train/LogoFile/" + HttpUtility.HtmlAttributeEncode(pub_PictureUrl) + "\" width=240 height=80></td>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"</tr>";
					lbl_PictureUrl.Text=lbl_PictureUrl.Text+"</table>";
				}
				
				if(pub_TrainDesc!=System.DBNull.Value.ToString() && pub_TrainDesc!="")
				{
					// Encoding comes first, so the <br> and &nbsp; inserted next are not escaped
					// themselves, while any markup in the stored text is.
					pub_TrainDesc=HttpUtility.HtmlEncode(pub_TrainDesc);
					pub_TrainDesc=pub_TrainDesc.Replace("\n","<br>");
					pub_TrainDesc=pub_TrainDesc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text=pub_TrainDesc;
				}

                string pub_CustomerFlag = "0";
                // The state must contain "17" anywhere in the string, and the current time must
                // fall between the two customer dates. Because && short-circuits, the dates are
                // parsed only when "17" is found.
                if(pub_UnitState.IndexOf("17")>=0 && Convert.ToDateTime(pub_CustomerBeginDate)<=System.DateTime.Now && Convert.ToDateTime(pub_CustomerEndDate)>=System.DateTime.Now)
                        pub_CustomerFlag = "1";
                
                string pub_PowerEdit = "0";//修改权限，0:没有;1:拥有
                // A logged-in unit can always see the contact panel on its own page.
                if (Session["Traid"] != null && pub_Traid  == Session["Traid"].ToString())
                        pub_PowerEdit = "1";

                // The contact panel is visible to customers in their valid period, to the unit
                // itself, and to any session holding SuperName.
                if (pub_CustomerFlag == "1" || pub_PowerEdit == "1" || Session["SuperName"] != null)
                    pan_Contact.Visible = true;
                else
                    pan_Contact.Visible = false;
			}
		}
        #endregion

        #region 培训班课程列表
        private void TrainLesson_Load(string pub_Traid)
		{
            DataView dvTrainsLessonList = trainDB.Train_Browse_LessonList(pub_Traid);

            PagedDataSource page = new PagedDataSource();
            page.DataSource = dvTrainsLessonList;
            page.AllowPaging = true;
            // LessonList_ItemDataBound assumes this page size of 10 when it numbers rows, so the
            // two must change together.
            page.PageSize = 10;

            int curpage;
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "" && Menus.IsNumeric(Request.Params["PageNo"].ToString()))
                    curpage = Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    curpage = 1;
            }
            else
                curpage = 1;

            // The upper clamp runs first: with no lessons PageCount is 0, curpage becomes 0, and
            // the next check raises it back to 1. With 25 lessons there are 3 pages, and PageNo=9
            // shows page 3.
            if (curpage > page.PageCount)
                curpage = page.PageCount;
            if (curpage < 1)
                curpage = 1;
            page.CurrentPageIndex = curpage - 1;
            lbl_Page.Text = "课程：" + dvTrainsLessonList.Count.ToString() + " 条，共 " + page.PageCount.ToString() + " 页";
            lbl_CutPage.Text = "<<b>" + curpage.ToString() + "</b>>";
            // Links are set only when a neighbouring page exists; otherwise their NavigateUrl
            // stays unset. Each link carries Traid so Browse_Load finds the same unit again.
            if (!page.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + Convert.ToString(curpage - 1);
            }
            if (!page.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + Convert.ToString(curpage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + page.PageCount.ToString();
            }

			lit_LessonList.DataSource=page;
			lit_LessonList.DataBind();
			dvTrainsLessonList.Dispose();
		}
		
		protected void LessonList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Orderid, lbl_LessonProperty, lbl_LessonLocusPlace;
				
				lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				lbl_LessonProperty = (Label)e.Item.FindControl("lbl_LessonProperty");
				lbl_LessonLocusPlace = (Label)e.Item.FindControl("lbl_LessonLocusPlace");

				string pub_LessonProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string pub_LessonLocusPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				
				// The DataSource here is the PagedDataSource bound by TrainLesson_Load, which
				// provides the current page index.
				int curpage=((PagedDataSource)lit_LessonList.DataSource).CurrentPageIndex+1;

				// Row numbers continue across pages: the first item on page 3 is (3-1)*10+0+1 =
				// 21.
				lbl_Orderid.Text=Convert.ToString((curpage-1)*10+e.Item.ItemIndex+1);
				lbl_LessonProperty.Text=Menus.Train_Property(pub_LessonProperty);

				if(pub_LessonLocusPlace!=System.DBNull.Value.ToString() && pub_LessonLocusPlace!="")
				{
					string[] pub_ArrPlacelist;
					// The lesson place is stored as "province-city", and the two parts are passed
					// in that order to the place lookup.
					pub_ArrPlacelist=pub_LessonLocusPlace.Split(new Char[] {'-'});
					lbl_LessonLocusPlace.Text=sys.System_Place_Read(pub_ArrPlacelist[0],pub_ArrPlacelist[1],"1");
				}
			}
		}
        #endregion

        #endregion
    }
}
