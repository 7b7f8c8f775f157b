    /*
     * Records a logged-in member's application for a headhunt job and counts it on the job. On
     * first load JobApply checks the session, then finds the member's advanced résumé (the row
     * with Flag=1). It then either refreshes an earlier application for the same job, member and
     * résumé or adds a new one. It ends with a success alert that sends the browser back. A failed
     * check writes an alert script and ends the response, so a later step runs only after every
     * earlier check has passed.
     */
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using DranoVio.Components;
    using Discuz.Entity;

    namespace DranoVio.Headhunt
    {
        public class Job_Apply : System.Web.UI.Page
        {

            Publics        bsp = new Publics();
            Database       bsd = new Database();
            HeadhuntDB bll_jh = new HeadhuntDB();

            private void Page_Load(object sender, System.EventArgs e)
            {
                if (!this.Page.IsPostBack)
                {
                    JobApply();
                }
            }

            #region Web 窗体设计器生成的代码
            override protected void OnInit(EventArgs e)
            {
                this.Load += new System.EventHandler(this.Page_Load);
                base.OnInit(e);
            }

            private void JobApply()
            {
                string strsql;
                string strState;
                string strHeaid = "0";
                string strAdvid = "0";
                string strPerid;

                // Response.End stops the page here, so the ToString on the next line is reached
                // only when both session values exist.
                if (Session["Perid"] == null || Session["perUsername"] == null)
                {
                    Response.Write("<script>alert('请先登录到网站再申请猎聘职位！');history.back(-1);</script>");
                    Response.End();
                }
                strPerid = Session["Perid"].ToString();
                // Heaid stays "0" unless the parameter passes the numeric check, and the queries
                // below then use 0 as the job id.
                if (Request.Params["Heaid"] != null && bsp.IsNumeric(Request.Params["Heaid"].ToString()) == true)
                {
                    strHeaid = bsp.ReplaceString(Request.Params["Heaid"].ToString());
                }

                //是否是高级人才简历
                strsql = "Select Advid From [bst_Person_Advance] Where Flag=1 And Perid=" + strPerid.ToString();
                SqlDataReader registerReader;
                // A null reader is taken to mean no matching row. A non-null one is read at once,
                // with no Read call, so it is used as if it were already on its first row.
                registerReader = bsd.ReaderRow(strsql);
                if (registerReader != null)
                {
                    strAdvid = registerReader["Advid"].ToString();
                    registerReader.Close();
                }
                else
                {
                    Response.Write("<script>alert('您没有高级人才简历，暂时不能申请猎聘职位！');location.href='../Person/Per_Advance_Add.aspx';</script>");
                    Response.End();
                }
                strsql = "Select Mid,ApplyDate From [bst_Headhunt_JobApply] Where Heaid=" + strHeaid +
                         " And Perid=" + strPerid + " And Advid=" + strAdvid.ToString();
                registerReader = bsd.ReaderRow(strsql);
                if (registerReader != null)
                {
                    // A repeat within 24 hours changes nothing but still shows success. For
                    // example, ApplyDate yesterday 10:00 plus 24h is before 11:00 today, so
                    // ApplyClick and the job's SendNum each rise by one and ApplyDate resets; at
                    // 09:00 today nothing is updated.
                    if (Convert.ToDateTime(registerReader["ApplyDate"].ToString()).AddHours(24) < System.DateTime.Now)
                    {
                        strsql = "Update [bst_Headhunt_JobApply] Set ApplyClick=ApplyClick+1,ApplyDate=Getdate() Where Mid=" + registerReader["Mid"].ToString() + " And Perid=" + strPerid;
                        bsd.UpdateData(strsql);
                        strsql = "Update [bst_Headhunt_Job] Set SendNum=SendNum+1 Where Heaid=" + strHeaid;
                        bsd.UpdateData(strsql);
                    }
                    registerReader.Close();
                }
                else
                {
                    // This is the first application for this job, member and résumé. HeadhuntDB
                    // adds the row and the job's SendNum counts it once.
                    strState = bll_jh.Headhunt_JobApply_Add(strHeaid, strPerid, strAdvid);
                    strsql = "Update [bst_Headhunt_Job] Set SendNum=SendNum+1 Where Heaid=" + strHeaid;
                    bsd.UpdateData(strsql);
                }

                Response.Write("<script>alert('猎聘职位申请成功！');history.back(-1);</script>");

            }
            #endregion

        }
    }
