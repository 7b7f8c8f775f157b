/*
 * Lets a logged-in person pick jobs and one resume and send video interview requests for them. On
 * the first request the page settles the subsystem id, checks login, reads site parameters, binds
 * the jobs named in the Jobid parameter and binds the person's resumes, with each resume's radio
 * enabled or disabled by its flags. btn_Apply_Click then collects the checked job keys and the
 * checked resume key. For each job it reads the company and username and either refreshes an
 * existing bst_Company_VideoAccept row or adds a new one. The two ItemDataBound handlers format
 * work places and set up the resume radios while the lists bind.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    /// <summary>
    /// Res_ToVideo 的摘要说明。
    /// </summary>
    public class Res_ToVideo : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;  //子系统Id
        protected Button btn_Apply;
        protected DataList lit_JobList;
        protected DataList lit_ResumeList;
        Publics DllPublic = new Publics();
        /// <summary>
        /// Used only by JobList_ItemDataBound to turn each work place pair into a place name.
        /// </summary>
        Systems DllSystem = new Systems();
        Database DBcon = new Database();
        ResumeDB DBRes = new ResumeDB();
        CompanyDB DllCompany = new CompanyDB();
        PersonDB DllPerson = new PersonDB();
        LetterDB DllLetter = new LetterDB();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, EventArgs e)
        {
            //判断子系统ID
            pub_Subid = "0";
            if (Session["Subid"] != null)
            {
                pub_Subid = Session["Subid"].ToString();
            }
            else if (Request.Params["Subid"] != null)
            {
                if (DllPublic.IsNumeric(Request.Params["Subid"].ToString()) == true)
                    pub_Subid = DllPublic.ReplaceString(Request.Params["Subid"].ToString());
            }
            Session["Subid"] = pub_Subid;

            // Lists are bound only on the first request. On the Apply postback, btn_Apply_Click
            // reads the checkboxes, radios and DataKeys of the rows bound here.
            if (!this.Page.IsPostBack)
            {
                // The login check runs first because its redirect ends the request before any list
                // is loaded.
                IsLogin_Load();
                PageControl_Load();
                ReadListData_Load();
                ResumeListData_Load();
            }
        }

        /// <summary>
        /// 检查登录
        /// </summary>
        private void IsLogin_Load()
        {
            string Jobid = "";
            //取出传递的参数
            if (Request.Params["Jobid"] != null)
                Jobid = DllPublic.ReplaceString(Request.Params["Jobid"].ToString());

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + Jobid);
        }

        /// <summary>
        /// 控件初始化
        /// </summary>
        private void PageControl_Load()
        {
            //取出网站名称
            Systems DllSys = new Systems();
            SqlDataReader drSys = DllSys.System_Parameter_Title(pub_Subid);
            if (drSys != null)
            {
                //根据网站状态跳转
                if (drSys["WebState"].ToString() == "False")
                {
                    Response.Write(drSys["CloseInfo"].ToString());
                    drSys.Close();
                    Response.End();
                }
                //页面参数定义
                pub_WebName = drSys["WebName"].ToString();

                //关闭记录
                drSys.Close();
            }
        }

        /// <summary>
        /// 装载职位列表
        /// </summary>
        private void ReadListData_Load()
        {
            string sqlstr;
            int Param_Flag = 1;
            string Param = "";

            // Param_Flag drops to 0 when Jobid is missing or empty, which shows an alert and
            // closes the window instead of binding the job list.
            if (Request.Params["Jobid"] != null)
                if (Request.Params["Jobid"].ToString() != "")
                    Param = DllPublic.ReplaceString(Request.Params["Jobid"].ToString());
                else
                    Param_Flag = 0;
            else
                Param_Flag = 0;

            if (Param_Flag == 0)
                Response.Write("<script>alert('请选择职位！');window.close();</script>");
            else
            {
                string[] JobArr = Param.Split(new char[] { ',' });

                sqlstr = "Select c.Comid,c.CompanyName,j.Jobid,j.JobName,j.WorkPlace,j.CreateDate";
                sqlstr += " From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid = c.Comid";
                // Only jobs with JobFlag 1 whose age in days is at most ValidityDays are listed. A
                // job created 30 days ago with ValidityDays 30 still shows; at 31 days it does
                // not.
                sqlstr += " Where j.JobFlag = 1 And DateDiff(d,j.CreateDate,GetDate()) <= j.ValidityDays ";
                // Each numeric id adds one OR term inside the parentheses, and a non-numeric first
                // id becomes 0 so the clause stays well formed. For example, Jobid "5,x,9" gives
                // "(j.Jobid=5 or j.Jobid=9)" and "x,9" gives "(j.Jobid=0 or j.Jobid=9)".
                sqlstr += " And (j.Jobid=" + (DllPublic.IsNumeric(JobArr[0].ToString()) == true ? JobArr[0].ToString() : "0");
                for (int i = 1; i < JobArr.Length; i++)
                {
                    if (DllPublic.IsNumeric(JobArr[i].ToString()) == true)
                        sqlstr += " or j.Jobid=" + JobArr[i].ToString();
                }
                sqlstr += ") Order By j.UpdateDate Desc";

                DataView dvRead = DBcon.ReaderDataView(sqlstr);
                lit_JobList.DataSource = dvRead;
                lit_JobList.DataBind();
                // The view is disposed only after DataBind has built the list items from it.
                dvRead.Dispose();
            }
        }

        /// <summary>
        /// 设置工作地点
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                // Index 4 is WorkPlace because of the column order in the select above (Comid,
                // CompanyName, Jobid, JobName, WorkPlace), so reordering those columns changes
                // what this reads.
                string drs_WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                if (drs_WorkPlace != System.DBNull.Value.ToString() && drs_WorkPlace != "")
                {
                    string[] WorkPlaceArr = drs_WorkPlace.Split(new char[] { '|' });
                    // WorkPlace holds '|'-terminated "a-b" pairs, and the loop stops before the
                    // last split part. So "1-2|3-4|" yields two places, while an unterminated
                    // "1-2|3-4" yields only the first. Each pair must contain '-' for WorkPlace[1]
                    // to exist.
                    for (int i = 0; i < WorkPlaceArr.Length - 1; i++)
                    {
                        string[] WorkPlace = WorkPlaceArr[i].Split(new char[] { '-' });
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + DllSystem.System_Place_Read(WorkPlace[0], WorkPlace[1], "1");
                    }
                    // Every name was added with a leading ';', so dropping the first character
                    // turns ";A;B" into "A;B".
                    if (lbl_WorkPlace.Text.ToString() != "")
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
                }
            }
        }

        /// <summary>
        /// 装载简历列表
        /// </summary>
        private void ResumeListData_Load()
        {
            //取出传递的参数
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string perName = Session["perUsername"].ToString();

            // ResumeList_ItemDataBound reads this view's columns by position, so its column order
            // must stay as that handler expects.
            DataView dvRead = DBRes.Person_Resume_ApplyList(Perid,perName);
            lit_ResumeList.DataSource = dvRead;
            lit_ResumeList.DataBind();
            dvRead.Dispose();
        }

        /// <summary>
        /// 设置radio属性
        /// </summary>
        protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                RadioButton rbn_Resid = (RadioButton)e.Item.FindControl("rbn_Resid");

                string drd_Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string drd_DefaultFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string drd_TaskFlag1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string drd_MoneyFlag1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string drd_TaskFlag2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string drd_MoneyFlag2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string drd_TaskFlag3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string drd_MoneyFlag3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string drd_TaskFlag4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string drd_MoneyFlag4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // A resume can be chosen only when MoneyFlag1 and TaskFlag2 are both "1", or
                // MoneyFlag3 and TaskFlag4 are both "1". For example, flags 1/0 for the first pair
                // and 1/1 for the second enable it. Otherwise the radio is disabled and never
                // pre-checked.
                if ((drd_MoneyFlag1 == "1" && drd_TaskFlag2 == "1") || (drd_MoneyFlag3 == "1" && drd_TaskFlag4 == "1"))
                {
                    // RadioClick2 gets the 1-based row number, for example '3' for the third row.
                    // The default resume is pre-checked only when its radio is enabled.
                    rbn_Resid.Attributes.Add("onclick", "RadioClick2('" + System.Convert.ToString(e.Item.ItemIndex + 1) + "');");
                    if (drd_DefaultFlag == "1")
                        rbn_Resid.Checked = true;
                }
                else
                    rbn_Resid.Enabled = false;
            }
        }

        /// <summary>
        /// 保存视频面试
        /// </summary>
        protected void btn_Apply_Click(object sender, System.EventArgs e)
        {
            string Comid;
            string Username;
            string strsql;
            string Mid;

            //取简历ID
            string Resid = "0";
            string Jobid = "";
            //取出传递的参数
            if (Request.Params["Jobid"] != null)
                Jobid = DllPublic.ReplaceString(Request.Params["Jobid"].ToString());

            // The click is a separate request, so login is checked again before the session values
            // are read.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + Jobid);
            string Perid = Session["Perid"].ToString();
            string perName = Session["perUsername"].ToString();

            //取职位ID
            int chk_flag = 0;
            string Param = "";
            for (int i = 0; i < lit_JobList.Items.Count; i++)
            {
                CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
                if (chk_Jobid.Checked == true)
                {
                    // Keys are collected as ",12,15", and the leading comma is cut off below,
                    // giving "12,15".
                    Param += "," + lit_JobList.DataKeys[i].ToString();
                    chk_flag = 1;
                }
            }
            if (chk_flag == 0)
                Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
            else
            {
                if (Param.Length > 0)
                    Param = Param.Substring(1);

                int res_flag = 0;
                // Resid keeps the key of the last checked radio found. It stays "0" when none is
                // checked, which raises the alert below.
                for (int i = 0; i < lit_ResumeList.Items.Count; i++)
                {
                    RadioButton rbn_Resid = (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");
                    if (rbn_Resid.Checked == true)
                    {
                        Resid = System.Convert.ToString(lit_ResumeList.DataKeys[i]);
                        res_flag = 1;
                    }
                }
                if (res_flag == 0)
                    Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                else
                {
                    string[] strJobid = Param.Split(new char[] { ',' });
                    for (int j = 0; j < strJobid.Length; j++)
                    {
                        string ParamJobid = strJobid[j].ToString();

                        //取出职位信息
                        strsql = "Select Comid,Username From [bst_Company_Job] Where Jobid=" + ParamJobid.ToString();
                        SqlDataReader drJob = DBcon.ReaderRow(strsql);
                        // A job id with no row ends the handler at once: later jobs are not
                        // processed and no success alert is written.
                        if (drJob == null)
                            return;
                        Comid = drJob["Comid"].ToString();
                        Username = drJob["Username"].ToString();

                        drJob.Close();

                        //判断是否存在历史记录，存在则更新点击数，不存在则新建
                        strsql = "Select Mid,UpdateDate From [bst_Company_VideoAccept] Where Comid=" + Comid + " And Jobid=" + ParamJobid + " And Perid=" + Perid + " And Resid=" + Resid.ToString();
                        SqlDataReader sdr = DBcon.ReaderRow(strsql);
                        if (sdr != null)
                        {
                            //判断上次操作是否已超过24小时
                            if (System.Convert.ToDateTime(sdr["UpdateDate"].ToString()).AddHours(24) < System.DateTime.Now)
                            {
                                strsql = "Update [bst_Company_VideoAccept] Set UpdateDate=Getdate() Where Mid=" + sdr["Mid"].ToString() + " And Perid=" + Perid;
                                DBcon.UpdateData(strsql);
                            }
                            sdr.Close();
                        }
                        else
                        {
                            // Otherwise a new request is added with the job's Comid and Username
                            // together with the chosen job, person and resume.
                            Mid = DllCompany.Company_VideoAccept_Add(Comid, Username, ParamJobid, Perid, Resid);
                        }
                    }

                    // Written once, after every selected job has been handled.
                    Response.Write("<script>alert('视频面试申请成功！');window.close();</script>");
                }
            }
        }
    }
}
