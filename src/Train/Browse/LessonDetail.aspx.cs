/*
 * Shows the details of one lesson of a training account, named by Traid and Mid in the query. The
 * first load reads the site settings, ending the response when the site is off. It then checks
 * that the lesson exists and binds the rows from Train_Browse_LessonDetail into a DataList.
 * LessonDetail_ItemDataBound reads columns by position, turns the stored place into an address,
 * and HTML-encodes the free-text fields. It also decides whether the contact panel is shown: when
 * sign-up is open by date, when the session's Traid owns the lesson, or when a SuperName session
 * value exists.
 */
namespace DranoVio.Train.Browse
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Web.UI.WebControls;

    public class LessonDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Read by the markup and set on the first load; they stay null if the lesson lookup fails.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_TrainName;
        public string pub_LessonName;
        protected DataList lit_LessonDetail;

        private Publics TorvevoCommon = new Publics();
        private Database TorvevoSQL = new Database();
        private Systems TorvevoParam = new Systems();
        private TrainDB TorvevoTrain = new TrainDB();

        public LessonDetail()
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!(this.Page.IsPostBack))
            {
                Browse_Parameter_Title();

                Browse_InfoList();
            }
        }

        /// <summary>
        /// Reads the settings row with id "0"; when WebState is "False" it writes CloseInfo and
        /// ends the response before the lesson lookup.
        /// </summary>
        private void Browse_Parameter_Title()
        {
            string strSelfid = "0";

            Systems TorvevoConfig = new Systems();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoConfig.System_Parameter_Title(strSelfid);
            if (TorvevoDataRead != null)
            {
                if (TorvevoDataRead["WebState"].ToString() == "False")
                {
                    Response.Write(TorvevoDataRead["CloseInfo"].ToString());
                    TorvevoDataRead.Close();
                    Response.End();
                }
                this.pub_WebName = TorvevoDataRead["WebName"].ToString();
                this.pub_WebDomain = TorvevoDataRead["WebDomain"].ToString();
                TorvevoDataRead.Close();
            }
        }

        private void Browse_InfoList()
        {
            // Both ids default to "0" and take the query value only when IsNumeric accepts it.
            string strTraid = "0";
            string strMid = "0";

            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            if (Request.Params["Mid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Mid"].ToString()))
                    strMid = TorvevoCommon.ReplaceString(Request.Params["Mid"].ToString());

            //检测并获取课程标识
            string strSQL;
            strSQL = "Select Traid,Username,TrainName,LessonName From [bsv_Train_Browse_LessonDetail] Where Traid=" + strTraid.ToString() + "And Mid=" + strMid.ToString();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoSQL.ReaderRow(strSQL);
            // With no row for this Traid and Mid pair, the visitor goes to error code 6002 and
            // nothing is bound.
            if (TorvevoDataRead != null)
            {
                this.pub_TrainName = TorvevoDataRead["TrainName"].ToString();
                this.pub_LessonName = TorvevoDataRead["LessonName"].ToString();
                TorvevoDataRead.Close();

                // The list is bound only after the reader has been closed.
                Train_Lesson(strTraid, strMid);
            }
            else
            {
                Response.Redirect("../../Public/Error.aspx?Param=6002&Prevurl=../../");
            }
        }

        private void Train_Lesson(string pub_Traid, string pub_Mid)
        {
            //检测相关课程
            System.Data.DataView TorvevoDataView = TorvevoTrain.Train_Browse_LessonDetail(pub_Traid, pub_Mid);
            lit_LessonDetail.DataSource = TorvevoDataView;
            lit_LessonDetail.DataBind();
            TorvevoDataView.Dispose();
        }

        /// <summary>
        /// Runs for data and alternating items only.
        /// </summary>
        protected void LessonDetail_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //申明变量
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");//课程属性
                Label lbl_Address = (Label)e.Item.FindControl("lbl_Address");//培训地点
                Label lbl_Objects = (Label)e.Item.FindControl("lbl_Objects");//培训对象
                Label lbl_Cause = (Label)e.Item.FindControl("lbl_Cause");//培训缘由
                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");//培训简介
                Label lbl_Memo = (Label)e.Item.FindControl("lbl_Memo");//备注
                Panel pan_Contact = (Panel)e.Item.FindControl("pan_Contact");


                // Columns are read by position, so the view's column order must stay fixed: 1
                // Traid, 5 property, 8 place, 11 to 14 objects, cause, content and memo, 25 apply,
                // and 26 and 27 the begin and end dates.
                string strTraid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                string strProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string strPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string strObjects = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string strCause = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string strContent = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string strMemo = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

                string strApply = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string strBeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
                string strEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();




                // Train_Property turns the stored property code into the text for lbl_Property.
                lbl_Property.Text = TorvevoCommon.Train_Property(strProperty);

                // A null column appears in ItemArray as DBNull, and DBNull.Value.ToString() is the
                // empty string, so both checks here come down to a test for empty text.
                if (strPlace != System.DBNull.Value.ToString() && strPlace != "")
                {
                    // The place is stored as two parts joined by '-': "12-34" splits into "12" and
                    // "34", which are passed with "1" to System_Place_Read. Text with no '-' has
                    // no second part, and indexing [1] then throws.
                    string[] strSplit_Place = strPlace.Split('-');
                    lbl_Address.Text = TorvevoParam.System_Place_Read(strSplit_Place[0], strSplit_Place[1], "1");
                }

                // HtmlEncode runs before the <br> and &nbsp; replacements, so the tags added
                // afterwards are not escaped while any markup in the stored text is.
                if (strObjects != System.DBNull.Value.ToString() && strObjects != "")
                {
                    // Line breaks become <br> and spaces become &nbsp;, so the text keeps its
                    // layout inside the Label.
                    strObjects = Server.HtmlEncode(strObjects).Replace("\n", "<br>");
                    strObjects = strObjects.Replace(" ", "&nbsp;");
                    lbl_Objects.Text = strObjects;
                }

                if (strCause != System.DBNull.Value.ToString() && strCause != "")
                {
                    strCause = Server.HtmlEncode(strCause).Replace("\n", "<br>");
                    strCause = strCause.Replace(" ", "&nbsp;");
                    lbl_Cause.Text = strCause;
                }

                if (strContent != System.DBNull.Value.ToString() && strContent != "")
                {
                    strContent = Server.HtmlEncode(strContent).Replace("\n", "<br>");
                    strContent = strContent.Replace(" ", "&nbsp;");
                    lbl_Content.Text = strContent;
                }

                if (strMemo != System.DBNull.Value.ToString() && strMemo != "")
                {
                    strMemo = Server.HtmlEncode(strMemo).Replace("\n", "<br>");
                    strMemo = strMemo.Replace(" ", "&nbsp;");
                    lbl_Memo.Text = strMemo;
                }


                //报名状态检测
                string strActionState = "0";
                // Sign-up counts as open when strApply contains "17" anywhere and the current time
                // lies between the begin and end dates, both ends included. Convert.ToDateTime
                // throws FormatException if either date column is empty or cannot be parsed.
                if (strApply.IndexOf("17") >= 0 && Convert.ToDateTime(strBeginDate) <= System.DateTime.Now && Convert.ToDateTime(strEndDate) >= System.DateTime.Now)
                {
                    strActionState = "1";
                }

                string strManageState = "0";
                // Manage state is set when the session's Traid equals the lesson's Traid column.
                if (Session["Traid"] != null)
                    if (strTraid == Session["Traid"].ToString())
                        strManageState = "1";

                // The panel is shown when any of the three conditions holds; SuperName is only
                // tested for presence in the session, not for its value.
                if (strActionState == "1" || strManageState == "1" || Session["SuperName"] != null)
                    pan_Contact.Visible = true;
                else
                    pan_Contact.Visible = false;
            }
        }
    }
}
