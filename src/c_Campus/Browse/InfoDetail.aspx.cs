/*
 * Shows the detail of one campus activity record for the sub-site stored in the session. Page_Load
 * sends visitors without a Session "Subid" to the home page. On first load it runs Check_State,
 * then Main_Function, in that order. Check_State stops the response with the close message when
 * the site is switched off. Main_Function validates the Camid and Mid query values, reads the
 * school name and title, and then binds the detail list, or redirects to an error page when no
 * record matches. InfoDetail_ItemDataBound turns each bound row's picture and text into display
 * HTML.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Campus.Browse
{
    public class InfoDetail : System.Web.UI.Page
    {
        /// <summary>
        /// These fields are set only on the first, non-postback load, so on a postback the header
        /// fields stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_SchoolName;
        public string pub_Title;
        public string pub_Subid;

        /// <summary>
        /// Filled in Load_InfoDetail from the view returned by CampusDB.
        /// </summary>
        protected DataList lit_InfoDetail;

        Publics bsv_Publics = new Publics();
        Database bsv_DB = new Database();
        CampusDB CampDB = new CampusDB();
        Systems bsv_System = new Systems();

        /// <summary>
        /// 页面加载
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //检测分站
            if (Session["Subid"] == null)
            {
                // Response.Redirect ends the request here, and the else branch keeps pub_Subid
                // from being read while the session value is null.
                Response.Redirect("../../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                //打开页面时执行
                if (!Page.IsPostBack)
                {
                    //检测开站状态
                    Check_State();

                    //加载数据主程序
                    Main_Function();
                }
            }
        }

        /// <summary>
        ///  检测开站状态
        /// </summary>
        private void Check_State()
        {
            Systems systems = new Systems(); //读取基本参数对象
            //读数据主程序
            SqlDataReader objReader = systems.System_Parameter_Title(pub_Subid);
            // A null reader skips the state check, leaving pub_WebName and pub_WebDomain unset
            // while the page carries on.
            if (objReader != null)
            {
                //检测网站是否已经关闭
                if (objReader["WebState"].ToString() == "False")
                {
                    Response.Write(objReader["CloseInfo"].ToString());
                    objReader.Close();
                    // The reader is closed before Response.End, because End stops the page and the
                    // close after it would never run.
                    Response.End();
                }

                pub_WebName = objReader["WebName"].ToString();
                pub_WebDomain = objReader["WebDomain"].ToString();
                objReader.Close();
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

        /// <summary>
        ///  加载数据主程序
        ///  1.检测返回参数值的合法性
        ///  2.检测是否存在相应的记录
        /// </summary>
        private void Main_Function()
        {
            //检测返回参数值的合法性
            string param_Camid = "0";
            string param_Mid = "0";

            // Each parameter defaults to "0" and is replaced only when present and passing
            // IsNumeric, after which ReplaceString cleans it.
            if (Request.Params["Camid"] != null && bsv_Publics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                param_Camid = bsv_Publics.ReplaceString(Request.Params["Camid"].ToString());
            }
            if (Request.Params["Mid"] != null && bsv_Publics.IsNumeric(Request.Params["Mid"].ToString()))
            {
                param_Mid = bsv_Publics.ReplaceString(Request.Params["Mid"].ToString());
            }

            long sql_Camid;
            long sql_Mid;
            // Text that does not parse as a long, for example "abc" or a value past long's range,
            // becomes 0, so only integer digits reach the SQL text.
            if (!long.TryParse(param_Camid, out sql_Camid))
            {
                sql_Camid = 0;
            }
            if (!long.TryParse(param_Mid, out sql_Mid))
            {
                sql_Mid = 0;
            }

            // The query is built from the parsed longs rather than the raw strings, so
            // Camid=12&Mid=3 inserts just 12 and 3.
            string strSql = "Select Camid,Username,SchoolName,Title From [bsv_Campus_Browse_InfoDetail]"
                        + " Where Camid=" + sql_Camid.ToString()
                        + "And Mid=" + sql_Mid.ToString();

            // A null reader is treated as "no such record" and leads to the error redirect below.
            SqlDataReader objReader = bsv_DB.ReaderRow(strSql);
            if (objReader != null)
            {
                pub_SchoolName = objReader["SchoolName"].ToString();
                pub_Title = objReader["Title"].ToString();
                objReader.Close();

                //加载校园活动
                Load_InfoDetail(param_Camid, param_Mid);
            }
            else
            {
                Response.Redirect("../../c_Public/Error.aspx?Param=6002&Prevurl=../../");
            }
        }

        /// <summary>
        /// 加载校园活动信息
        /// </summary>
        private void Load_InfoDetail(string camid, string mid)
        {
            // The view is disposed right after DataBind, since the list items are created during
            // binding.
            DataView MyData = CampDB.Campus_Browse_InfoDetail(camid, mid);
            lit_InfoDetail.DataSource = MyData;
            lit_InfoDetail.DataBind();
            MyData.Dispose();
        }

        /// <summary>
        /// 绑定时行转换
        /// </summary>
        protected void InfoDetail_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            // Only data rows are handled, because header, footer and separator items carry no
            // DataRowView.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_PictureUrl = (Label)e.Item.FindControl("lbl_PictureUrl");
                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
                // Columns are read by position, 7 for the picture and 5 for the content, so the
                // view's column order must stay fixed.
                string LoadPicture = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[7].ToString(); //加载图片地址
                string LoadContent = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString(); //加载资料内容

                //显示照片
                if (LoadPicture.Length > 0)
                {
                    // The picture row is emitted only for a non-empty file name, which is
                    // attribute-encoded and placed under UploadFiles/Campus/InfoFile.
                    lbl_PictureUrl.Text = "<tr>";
                    lbl_PictureUrl.Text += "<td width=12% bgcolor=#f9f9f9>活动图片：</td>";
                    lbl_PictureUrl.Text += "<td width=88%><img src=\"../../UploadFiles/Campus/InfoFile/" + HttpUtility.HtmlAttributeEncode(LoadPicture) + "\" width=120 height=120></td>";
                    lbl_PictureUrl.Text += "</tr>";
                    lbl_PictureUrl.Text += "<tr><td colspan=2 height=1 bgcolor=#dddddd></td></tr>";
                }

                //转换内容信息
                if (LoadContent != System.DBNull.Value.ToString() && LoadContent != "")
                {
                    // Encoding happens before the line-break and space swaps so that the inserted
                    // <br> and &nbsp; stay as markup while user text is shown literally.
                    LoadContent = HttpUtility.HtmlEncode(LoadContent);
                    LoadContent = LoadContent.Replace("\n", "<br>");   //换行符
                    // Spaces are swapped after line breaks, and neither "<br>" nor encoded
                    // entities contain a space, so "a b\nc" becomes "a&nbsp;b<br>c".
                    LoadContent = LoadContent.Replace(" ", "&nbsp;");  //空格符
                    lbl_Content.Text = LoadContent;
                }
            }
        }
    }
}
