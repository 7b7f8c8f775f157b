/*
 * Lets a signed-in person create an advanced talent resume, and can also answer with the job-type
 * or work-place list as plain text. On the first request Page_Load checks login and site state,
 * fills the trade, job and place lists, and hooks client onchange scripts to the two drop-downs.
 * It then checks whether a resume already exists or the real name is missing. When the request
 * carries wishjobid or provinceid, Wish_BindXmlJobType or Wish_BindXmlWorkPlaceArea writes an
 * "id|name" list and ends the response, so the same page can return a bare list instead of HTML.
 * btn_Submit_Click reads the form, saves it through PersonDB and reports the outcome.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//自定义命名空间
using DranoVio.Components;
using Discuz.Common;


namespace DranoVio.c_Person
{
    /// <summary>
    /// Per_Advance_Add 的摘要说明。
    /// </summary>
    public class Per_Advance_Add : System.Web.UI.Page
    {
        /// <summary>
        /// Site name read from the WebName column in System_Parameter_Title; it stays null when no
        /// parameter row comes back or the site is closed.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Set from Session["Subid"] on every request that gets past the session check, before
        /// System_Parameter_Title uses it to select the site parameters.
        /// </summary>
        public string pub_Subid;

        protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;
        protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
        protected System.Web.UI.WebControls.ListBox lib_WishTrade;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;
        protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
        protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
        protected System.Web.UI.WebControls.ListBox lib_WishJob;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;
        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
        protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;
        protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
        protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
        protected System.Web.UI.WebControls.TextBox txt_WishPay;
        protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;
        protected System.Web.UI.WebControls.TextBox txt_EduDesc;
        protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
        protected System.Web.UI.WebControls.TextBox txt_Achievement;
        protected System.Web.UI.WebControls.TextBox txt_Appraise;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Hidden inputs whose values btn_Submit_Click saves as the wished trade, job and place;
        /// the list boxes above are not read on submit.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EduDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Achievement;
        protected System.Web.UI.WebControls.DataList lit_Account;

        /// <summary>
        /// sql supplies IsNumeric and the Replace helpers, dll runs the literal queries, and perdll
        /// saves the resume and builds its HTML.
        /// </summary>
        Publics sql = new Publics();
        Database dll = new Database();
        PersonDB perdll = new PersonDB();


        /// <summary>
        /// 省份ID
        /// </summary>
        private string provinceid
        {
            // Prefers a non-empty ViewState value, then a non-empty value from the request
            // collections, and otherwise returns an empty string, which Page_Load treats as no
            // place list wanted.
            get
            {
                if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
                    return this.ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
            set
            {
                this.ViewState["provinceid"] = value;
            }
        }

        /// <summary>
        /// 求职意向职位ID
        /// </summary>
        private string wishjobid
        {
            // Same lookup order as provinceid: ViewState first, then the request, then empty.
            get
            {
                if (this.ViewState["wishjobid"] != null && this.ViewState["wishjobid"].ToString() != "")
                    return this.ViewState["wishjobid"].ToString();
                else if (Request["wishjobid"] != null && Request["wishjobid"].ToString() != "")
                    return Request["wishjobid"];
                else
                    return "";
            }
            set
            {
                this.ViewState["wishjobid"] = value;
            }
        }




        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without Session["Subid"] the visitor goes to the index page; Redirect ends the
            // response, so nothing below runs.
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();

                // Runs only on the first request; postbacks skip the login check, the site check
                // and the list binding.
                if (!this.Page.IsPostBack)
                {
                    //验证是否登录
                    Monitor_Login_State();

                    //系统参数
                    System_Parameter_Title();

                    //求职意向	
                    Wish_BindTrade();

                    //求职意向职位
                    Wish_BindDDLJobType();

                    // The change is handled in the browser: the onchange attribute calls
                    // XmlPost_WishJobBox with the select element, and no server change event is
                    // wired.
                    ddl_WishJob.Attributes.Add("onchange", "XmlPost_WishJobBox(this);");

                    //求职意向工作地点
                    Wish_BindDDLWorkPlaceArea();

                    ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
                }



                //绑定职位类别
                if (wishjobid != "")
                    Wish_BindXmlJobType(wishjobid);

                //绑定工作地点
                if (provinceid != "")
                    Wish_BindXmlWorkPlaceArea(provinceid);

                // Reached only when neither id produced a list reply, because those replies end
                // the response; the existence and name checks therefore never run for list
                // requests.
                if (!this.Page.IsPostBack)
                {
                    Validate_Advance();
                }

            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaches Page_Load to Load during Init, before base.OnInit, so the handler is in place
        /// when the page raises Load.
        /// </summary>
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
        /// 监测登录状态
        /// </summary>
        private void Monitor_Login_State()
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        /// <summary>
        /// 判断是否有权限进入
        /// </summary>
        private void Validate_Advance()
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string strSql;
            // Redirect ends the request, so these Session reads only run when both keys are
            // present.
            string XPerid = Session["Perid"].ToString();
            string XUsername = Session["perUsername"].ToString();

            //验证是否已经存在
            strSql = "Select Advid From [bst_Person_Advance] Where Perid=" + XPerid + " And Username='" + XUsername.ToString() + "'";
            // ReaderFlag returning true is taken to mean an advanced resume row exists for this
            // person; the alert script then sends the browser to Per_Advance.aspx instead of
            // leaving the form open.
            if (dll.ReaderFlag(strSql) == true)
                Response.Write("<script>alert('您的高级人才简历已经存在！');location.href='Per_Advance.aspx';</script>");
            else
            {
                //验证姓名
                strSql = "Select RealName From [bst_Person_Basic] Where Perid=" + XPerid + " And Username='" + XUsername.ToString() + "'";
                SqlDataReader dr;
                // Looks up the real name from the basic profile; when ReaderRow returns null the
                // form is shown without the name check.
                dr = dll.ReaderRow(strSql);
                if (dr != null)
                {
                    // An empty real name sends the person to Per_Account_Basic.aspx, with PrevUrl
                    // pointing back to this page.
                    if (dr["RealName"].ToString().Length <= 0)
                    {
                        // The reader is closed before Redirect because Redirect ends the request,
                        // and a later Close would not run.
                        dr.Close();
                        Response.Redirect("../c_Person/Per_Account_Basic.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
                    }
                    else
                        dr.Close();
                }
            }
        }

        #region 系统参数
        /// <summary>
        /// 系统参数
        /// </summary>
        private void System_Parameter_Title()
        {
            // This local Systems instance hides the Database field of the same name inside this
            // method.
            Systems dll = new Systems();

            SqlDataReader dr;

            dr = dll.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
                //验证网站是否关闭
                if (dr["WebState"].ToString() == "False") //网站是否关闭
                {
                    // When WebState reads "False" the site is closed: CloseInfo becomes the whole
                    // response, and the reader is closed before Response.End stops the page.
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();

                dr.Close();
            }
        }
        #endregion


        #region 求职意向

        /// <summary>
        /// 求职意向	
        /// </summary>
        private void Wish_BindTrade()
        {
            // Fills the trade source list box with every trade in Orderid order, using cnName as
            // the text and TID as the value.
            string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader dr = dll.ReaderRows(strSql);

            while (dr.Read())
            {
                lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
            }
            dr.Close();
        }


        /// <summary>
        /// 求职意向职位
        /// </summary>
        private void Wish_BindDDLJobType()
        {
            //验证大类
            string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            // Top-level job categories are those with Parentid 0 and Jid above 1000; they fill the
            // drop-down in Orderid order.
            DataView dv = new DataView();
            dv = dll.ReaderDataView(strSql);
            ddl_WishJob.DataSource = dv;
            ddl_WishJob.DataValueField = "Jid";
            ddl_WishJob.DataTextField = "cnJobName";
            ddl_WishJob.DataBind();
            dv.Dispose();

            // After DataBind the first category is selected, so its children fill lib_WishJobBox
            // for the initial view; later choices arrive through the wishjobid list reply.
            string jobid = ddl_WishJob.SelectedValue.ToString();
            strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + jobid + " or Parentid=" + jobid + " Order By Parentid Asc,Orderid Asc";
            SqlDataReader dr;

            dr = dll.ReaderRows(strSql);
            while (dr.Read())
            {
                // The category's own row is added plainly and each child gets a "- " prefix, so
                // category 1001 with child 1005 lists the category name, then "- " plus the child
                // name.
                if (jobid == dr["Jid"].ToString())
                    lib_WishJobBox.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString()));
                else
                    lib_WishJobBox.Items.Add(new ListItem("- " + dr["cnJobName"].ToString(), dr["Jid"].ToString()));
            }
            dr.Close();
        }


        /// <summary>
        /// 求职意向职位
        /// </summary>
        private void Wish_BindXmlJobType(string jobid)
        {
            string strResult = "";
            string strSql;
            // Non-numeric ids skip the query, so the reply is an empty body.
            if (sql.IsNumeric(jobid))
            {
                strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + jobid + " or Parentid=" + jobid + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                int i;

                ds = dll.ReaderDataSet(strSql);
                if (ds.Tables[0].Rows.Count != 0)
                {
                    // Builds "id|name" pairs joined by commas; the first row gets no dash and
                    // later rows get "|- ". With rows (1001, A) and (1005, B) the text is
                    // ",1001|A,1005|- B" before trimming. For a top-level id, the category's
                    // Parentid of 0 sorts it ahead of its children.
                    strResult = strResult + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString(); ;
                    for (i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strResult = strResult + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString(); ;
                    }
                    // Substring(1) drops the leading comma, giving "1001|A,1005|- B"; it runs only
                    // when rows exist, so an empty result stays empty.
                    strResult = strResult.Substring(1);
                }

            }

            // The bare text replaces the page: Response.End stops processing before any HTML is
            // rendered, which is why Page_Load can call this ahead of its remaining steps.
            Response.Write(strResult);
            Response.End();
        }


        /// <summary>
        /// 求职意向工作地点
        /// </summary>
        private void Wish_BindDDLWorkPlaceArea()
        {
            // Same pattern as Wish_BindDDLJobType, applied to places: top-level areas with
            // Parentid 0 and Pid above 1000 fill the drop-down, and the first area plus its cities
            // fill lib_WishWorkPlaceCity.
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView dv = new DataView();
            dv = dll.ReaderDataView(strSql);
            ddl_WishWorkPlaceArea.DataSource = dv;
            ddl_WishWorkPlaceArea.DataValueField = "Pid";
            ddl_WishWorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WishWorkPlaceArea.DataBind();
            dv.Dispose();

            string placeid = ddl_WishWorkPlaceArea.SelectedValue.ToString();
            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeid + " or Parentid=" + placeid + " Order By Parentid Asc,Orderid Asc";
            SqlDataReader dr;

            dr = dll.ReaderRows(strSql);
            while (dr.Read())
            {
                // The area's own row is listed plainly and each city under it gets a "- " prefix.
                if (placeid == dr["Pid"].ToString())
                    lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
                else
                    lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }


        /// <summary>
        /// 求职意向工作地点
        /// </summary>
        private void Wish_BindXmlWorkPlaceArea(string placeid)
        {
            string strResult = "";
            string strSql;

            // Mirrors Wish_BindXmlJobType for places: non-numeric ids give an empty reply, and
            // otherwise the reply is "Pid|name" pairs with "- " before every name after the first.
            if (sql.IsNumeric(placeid))
            {
                strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeid + " or Parentid=" + placeid + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                int i;

                ds = dll.ReaderDataSet(strSql);
                if (ds.Tables[0].Rows.Count != 0)
                {
                    strResult = strResult + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString(); ;
                    for (i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strResult = strResult + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString(); ;
                    }
                    strResult = strResult.Substring(1);
                }
            }


            // Ends the response so that only the list text reaches the browser.
            Response.Write(strResult);
            Response.End();
        }

        #endregion


        /// <summary>
        /// 增加
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //验证是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string strSql;
            // Page_Load checks login only on the first request, so the postback checks again
            // above; Redirect ends the request before these Session reads when a key is missing.
            string XPerid = Session["Perid"].ToString();
            string XUsername = Session["perUsername"].ToString();

            // Single-line values go through ReplaceString before saving.
            string XWorkYear = sql.ReplaceString(ddl_WorkYears.SelectedValue.ToString());

            string XWishTrade = sql.ReplaceString(hid_WishTrade.Value.ToString());
            string XWishJob = sql.ReplaceString(hid_WishJob.Value.ToString());
            string XWishWorkPlace = sql.ReplaceString(hid_WishWorkPlace.Value.ToString());

            string XWishPayType = sql.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
            string XWishPayCurrency = sql.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
            string XWishPay = sql.ReplaceString(txt_WishPay.Text.ToString());

            string XWishConsult;

            // The four long texts use ReplaceRichString instead of ReplaceString.
            string XEduDesc = sql.ReplaceRichString(txt_EduDesc.Text.ToString());
            string XWorkDesc = sql.ReplaceRichString(txt_WorkDesc.Text.ToString());
            string XAchievement = sql.ReplaceRichString(txt_Achievement.Text.ToString());
            string XAppraise = sql.ReplaceRichString(txt_Appraise.Text.ToString());


            // The consult flag is stored as "1" when the box is ticked and "0" otherwise.
            XWishConsult = "0";
            if (chk_WishConsult.Checked == true)
            {
                XWishConsult = "1";
            }

            //写入数据库
            string XAdvid = perdll.Person_Advance_Add(XPerid, XUsername, XWorkYear, XWishTrade, XWishJob, XWishWorkPlace, XWishPayType, XWishPayCurrency, XWishPay, XWishConsult, XEduDesc, XWorkDesc, XAchievement, XAppraise);

            //生成Html
            if (XAdvid != "0")
            {
                // A return of "0" from Person_Advance_Add is treated as failure; any other value
                // is used as the new record id to build the resume's HTML page, and then the
                // success alert sends the browser to Per_Advance.aspx.
                string XHtmlPath = perdll.Build_HtmlAdvacnePerson(XAdvid);
                Response.Write("<script>alert('操作成功！');location.href='Per_Advance.aspx';</script>");
            }
            else
            {
                // On failure the form stays on the page with the error label filled in.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }

        }
    }
}
