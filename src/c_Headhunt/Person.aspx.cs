/*
 * Builds the person home page for the session's site: up to three friend links, the trade and
 * work-place drop-downs, one current 770×90 banner ad and the fifteen most recently updated
 * résumés. Page_Load redirects to the index when the session has no Subid. It binds everything
 * only on the first request, after subReadSysPara has checked that the site is open. The three
 * site-specific queries each turn Subid into an integer before putting it into their SQL.
 * Person_New_ItemDataBound turns each résumé's coded sex, degree, work years, wished job and
 * wished place into display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
    public class Person : System.Web.UI.Page
    {
        /// <summary>
        /// Public for the .aspx markup. pub_Subid is set in Page_Load before any binding method
        /// reads it.
        /// </summary>
        public string pub_WebName, pub_WebDomain, pub_Subid;//设置公共变量
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.DataList lit_Person_New;
        protected System.Web.UI.WebControls.DataList lit_AdsList_770;

        Publics _Publics = new Publics();
        Systems _Systems = new Systems();
        Database _Database = new Database();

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

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    // subReadSysPara runs first so that a closed site ends the response before
                    // anything else is queried or bound.
                    this.subReadSysPara();
                    this.subFriendBind();
                    this.subListTrade();
                    this.subListJobPlace();
                    this.subAdsBind();
                    this.subNewBind();
                }
            }
        }

        //读取网站参数
        private void subReadSysPara()
        {
            Systems _System = new Systems();
            SqlDataReader _Reader = _System.System_Parameter_Title(pub_Subid);

            if (_Reader != null)
            {
                if (_Reader["WebState"].ToString() == "False")
                {
                    Response.Write(_Reader["CloseInfo"].ToString()); _Reader.Close(); Response.End();//关闭网站
                }

                pub_WebName = _Reader["WebName"].ToString();
                pub_WebDomain = _Reader["WebDomain"].ToString();

                _Reader.Close();
            }
        }

        //绑定友情链接
        private void subFriendBind()
        {
            string SqlWord;
            string _subid;
            DataView ssDataView;

            _subid = pub_Subid;
            int subidValue;
            // TryParse leaves subidValue at 0 when Subid is not an integer, so the SQL always gets
            // digits. For example, "12" stays 12 and "x" becomes 0.
            int.TryParse(_subid, out subidValue);
            _subid = subidValue.ToString();
            // Keeps links with Flag=1, Classid=0 and Style=0 for this site, takes the first three
            // by OrderNum, and cuts each name to 12 characters with Left.
            SqlWord = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + _subid + " Order By OrderNum Asc";
            ssDataView = _Database.ReaderDataView(SqlWord);
            lit_Friend.DataSource = ssDataView;
            lit_Friend.DataBind();
            ssDataView.Dispose();
        }

        #region 绑定下拉菜单

        //专业类别
        private void subListTrade()
        {
            string Sql;
            SqlDataReader _Reader;

            Sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            _Reader = _Database.ReaderRows(Sql);
            while (_Reader.Read())
            {
                this.ddl_Trade.Items.Add(new ListItem(_Reader["cnName"].ToString(), _Reader["TID"].ToString()));
            }
            _Reader.Close();
        }

        //工作地点
        private void subListJobPlace()
        {
            string Sql;
            SqlDataReader _Reader;

            Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            _Reader = _Database.ReaderRows(Sql);
            while (_Reader.Read())
            {
                this.ddl_WorkPlace.Items.Add(new ListItem(_Reader["cnPlaceName"].ToString(), _Reader["Pid"].ToString()));
            }
            _Reader.Close();
        }

        #endregion

        //绑定图片广告
        private void subAdsBind()
        {		
			string Sql;
			string _subid;
			DataView _DataView;

			_subid=pub_Subid;
			int subidValue;
			int.TryParse(_subid, out subidValue);
			_subid = subidValue.ToString();

			// The two Datediff tests keep ads whose date range covers today: BeginDate on or
			// before today and EndDate on or after it. Only the first match by Orderid is shown,
			// and only in the 770 by 90 size.
			Sql="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=8 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + _subid + " Order By Orderid Asc";
			_DataView=_Database.ReaderDataView(Sql);
			lit_AdsList_770.DataSource=_DataView;
			lit_AdsList_770.DataBind();
			_DataView.Dispose();
		}

        //绑定最新简历列表		
		private void subNewBind()
		{		
			string Sql;
			string _subid;
			DataView _DataView;

			_subid=pub_Subid;
			int subidValue;
			int.TryParse(_subid, out subidValue);
			_subid = subidValue.ToString();

			// Subid lives in the account table, so the join filters résumés by site. Flag=1 rows
			// are kept, newest UpdateDate first. The select order fixes the ItemArray positions
			// read in Person_New_ItemDataBound.
			Sql="Select Top 15 d.Advid,a.Perid,b.RealName,b.Sex,b.Degree,d.WorkYears,d.WishJob,d.WishWorkPlace,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where a.Subid=" + _subid + " And d.Flag=1 Order By d.UpdateDate Desc";
			_DataView = _Database.ReaderDataView(Sql);
			lit_Person_New.DataSource=_DataView;
			lit_Person_New.DataBind();
			_DataView.Dispose();
		}
        
        //Person_New_ItemDataBound
		protected void Person_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if ((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item)) 
			{
				System.Web.UI.WebControls.Label lbl_Sex = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_Sex"));
				System.Web.UI.WebControls.Label lbl_Degree = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_Degree"));
				System.Web.UI.WebControls.Label lbl_WorkYears = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_WorkYears"));
				System.Web.UI.WebControls.Label lbl_WishJob = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_WishJob"));
				System.Web.UI.WebControls.Label lbl_WorkPlace = (System.Web.UI.WebControls.Label)(e.Item.FindControl("lbl_WorkPlace"));

				// Columns are read by position, so changing the Select in subNewBind shifts every
				// index below.
				DataRowView drv = (DataRowView) e.Item.DataItem;

				string str_sex = drv.Row.ItemArray[3].ToString();	//Select字段顺序为:Advid,Perid,RealName,Sex,Degree,WorkYears,WishJob,WishWorkPlace,UpdateDate
				string str_st = drv.Row.ItemArray[4].ToString();	
				string str_wy = drv.Row.ItemArray[5].ToString();
				string str_wishjob = drv.Row.ItemArray[6].ToString();
				string str_wishplace = drv.Row.ItemArray[7].ToString();

				// Sex, degree and work years are stored as codes and turned into text by the
				// helper calls.
				lbl_Sex.Text = _Publics.Person_Sex(str_sex);
				lbl_Degree.Text = _Systems.System_Degree_Read(str_st,"1");
				lbl_WorkYears.Text = _Publics.Public_WorkYears(str_wy);

				// WishJob may hold several entries joined by '|'. Only the first is shown, and it
				// is split on '-': "a-b|c-d" sends "a" and "b" to System_JobType_Read. The Length
				// check skips empty values.
				if (str_wishjob != System.DBNull.Value.ToString() && str_wishjob.Length>0)
				{
					string strWishJob=str_wishjob;
					string[] strArrayWishJob=strWishJob.Split('|');
					string[] strArrayJobType;
					strArrayJobType=strArrayWishJob[0].Split('-');
					lbl_WishJob.Text = _Systems.System_JobType_Read(strArrayJobType[0],strArrayJobType[1],"1");
				}
				// The wished place uses the same '|' and '-' layout and goes to System_Place_Read.
				// Unlike the job lists, the parts are not trimmed.
				if (str_wishplace != System.DBNull.Value.ToString() && str_wishplace.Length>0)
				{
					string strWishPlace=str_wishplace;
					string[] strArrayWishPlace=strWishPlace.Split('|');
					string[] strArrayPlace;
					strArrayPlace=strArrayWishPlace[0].Split('-');
					lbl_WorkPlace.Text = _Systems.System_Place_Read(strArrayPlace[0],strArrayPlace[1],"1");
				}

			}
		}
    }
}
