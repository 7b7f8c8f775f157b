/*
 * Renders one item's detail page for the sub-site held in the session. Page_Load sends visitors
 * with no Subid to the index, and on a first (non-postback) request runs the loaders in a fixed
 * order. Param_Title runs first, so a closed sub-site ends the response before anything else is
 * read. Information_Type_NewRow then reads Newid, loads the title, adds a hit and binds the
 * detail, or redirects to the error page. Last, the sub-type dropdown and the hot and best lists
 * are filled, keyed to the fixed Classid 1001 and pub_Subid.
 */
using System;
using System.Data;
using System.Data.SqlClient; 
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using  DranoVio.Components;


namespace DranoVio.c_Info
{
    public class Employment_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the WebName column in Param_Title; it stays null if that reader is null.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Copied from Session["Subid"] on every request, postback or not, before any loader runs;
        /// every loader reads it, so it must be set first.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// Title of the item read from bst_Information_Base, set only when that row is found.
        /// </summary>
        public string pub_Title;
        protected DropDownList ddl_Classid;
        protected DataList lit_Info_Hot;
        protected DataList lit_Info_Best;
        protected DataList lit_Detail;
        Publics PBLL = new Publics();
        InfoDB IBLL = new InfoDB();
        Database DBLL = new Database();


        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Loading and the Hits update run only on a first request, so a postback neither
                // reloads the lists nor counts another hit.
                if (!Page.IsPostBack)
                {
                    Param_Title();
                    Information_Type_NewRow();
                    Information_Type_Bind();
                    Information_Hot();
                    Information_Best();
                }
            }
        }


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion


        //============================================================================================
        #region 私有方法
        //============================================================================================

        /// <summary>
        /// 分站状态
        /// </summary>
        private void Param_Title()
        {
            Systems SBLL = new Systems();

            // One row of sub-site settings for pub_Subid; a null reader skips both the closed-site
            // check and WebName.
            SqlDataReader Reader = SBLL.System_Parameter_Title(pub_Subid);
            if (Reader != null)
            {
                // WebState is compared as text, so only the exact string "False" counts as closed;
                // the site's CloseInfo text then becomes the whole response.
                if (Reader["WebState"].ToString() == "False")
                {
                    Response.Write(Reader["CloseInfo"].ToString());
                    // Ends the response, so nothing after this point runs; the reader is closed
                    // just before.
                    Reader.Close();
                    Response.End();
                }
                else
                {
                    pub_WebName = Reader["WebName"].ToString();
                }
                Reader.Close();
            }
        }


        /// <summary>
        /// 资讯详细
        /// </summary>
        private void Information_Type_NewRow()
        {
            string strSql;
            // Stays "0" when Newid is missing, fails IsNumeric or does not fit in a long, so the
            // lookup then asks for Nid=0.
            string myNewid = "0";

            //捕获类型
            if (Request.Params["Newid"] != null)
            {
                if (PBLL.IsNumeric(Request.Params["Newid"].ToString()))
                {
                    long Newid;
                    // Formatting the parsed long gives plain digits, e.g. "0042" becomes "42",
                    // before the value is put into the SQL text.
                    if (long.TryParse(Request.Params["Newid"].ToString(), out Newid))
                    {
                        myNewid = Newid.ToString();
                    }
                }
            }


            //显示当前资讯标题
            strSql = "Select Title From [bst_Information_Base] Where Nid=" + myNewid.ToString() ;
            SqlDataReader EReader = DBLL.ReaderRow(strSql);
            // A null reader sends the user to the error page with Param=9001; Hits and the detail
            // list are touched only when a row is read.
            if (EReader != null)
            {
                pub_Title = EReader["Title"].ToString();
                // Hits goes up once per first request, after the title read succeeds and before
                // the detail list is bound.
                strSql = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + myNewid.ToString();
                DBLL.UpdateData(strSql);
                Information_Detail(myNewid);
                EReader.Close();
            }
            else
            {
                Response.Redirect("../c_Public/Error.aspx?Param=9001&PrevUrl=../c_Info/Employment.aspx");
                Response.End();
                return;
            }
        }



        /// <summary>
        /// 载入资讯详细信息
        /// </summary>
        private void Information_Detail(string myNewid)
        {
            //绑定资讯记录集
            DataView mydata = IBLL.Information_Detail(myNewid);
            // The view is disposed only after DataBind has read its rows into the list.
            lit_Detail.DataSource = mydata;
            lit_Detail.DataBind();
            mydata.Dispose();
        }



        /// <summary>
        /// 招聘子类型
        /// </summary>
        private void Information_Type_Bind()
        {
            string Classid = "1001" ;
            string strSql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Classid + " Order By Orderid Asc" ;
            SqlDataReader RReader = DBLL.ReaderRows(strSql);            
            while (RReader.Read())
            {
                // Adds one item per child type of 1001, with TypeName as text and Mid as value, in
                // Orderid order; items are appended after any the dropdown already holds.
                ddl_Classid.Items.Add(new ListItem(RReader["TypeName"].ToString(), RReader["Mid"].ToString()));
            }
            RReader.Close();            
        }



        /// <summary>
        /// 载入热点信息
        /// </summary>
        private void Information_Hot()
        {
            string Subid = pub_Subid;
            string Classid = "1001";

            //绑定热点信息记录集
            DataView mydata = IBLL.Information_Hot(Classid,Subid);
            lit_Info_Hot.DataSource = mydata;
            lit_Info_Hot.DataBind();
            mydata.Dispose();
        }



        /// <summary>
        /// 载入焦点信息
        /// </summary>
        private void Information_Best()
        {
            string Subid = pub_Subid;
            string Classid = "1001";

            //绑定焦点信息记录集
            DataView mydata = IBLL.Information_Best(Classid,Subid);
            lit_Info_Best.DataSource = mydata;
            lit_Info_Best.DataBind();
            mydata.Dispose();
        }

        #endregion
    }
}
