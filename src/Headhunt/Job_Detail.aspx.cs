    /*
     * Shows one headhunt job in full and counts the visit, alongside trade and work-place pick
     * lists and the eight most recently updated jobs. On first load the site settings are read
     * first, so a closed site writes its closing text and stops before any job work. The job is
     * then looked up by Heaid, and an unknown id redirects to the error page, which ends the
     * response before the lists are filled. HeadhuntJob_ItemDataBound runs for each bound row and
     * turns stored codes and free text into display text for that row's labels.
     */
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data;
    using System.Data.SqlClient;
    using DranoVio.Components;
    using Discuz.Entity;
    using Discuz.Config;

    namespace DranoVio.Headhunt
    {
        public class Job_Detail : System.Web.UI.Page
        {
            /// <summary>
            /// These fields are filled from the site settings row and stay null when
            /// System_Parameter gets no row back.
            /// </summary>
            public string pub_WebName;
            public string pub_WebDomain;
            public string pub_JobName;

            protected DataList lit_HeadhuntJob;
            protected DataList lit_Job_New;
            protected DropDownList ddl_Trade;
            protected DropDownList ddl_PublishDate;
            protected DropDownList ddl_WorkPlace;

            Publics        bsp = new Publics();
            Systems        bss = new Systems();
            Database       bsd = new Database();
            HeadhuntDB bll_jh = new HeadhuntDB();

            private void Page_Load(object sender, System.EventArgs e)
            {
                if (!this.Page.IsPostBack)
                {
                    System_Parameter();
                    Get_JobDetail();
                    DropDownList_Load();
                    Get_Job_New();
                }
            }

            #region Web 窗体设计器生成的代码
            override protected void OnInit(EventArgs e)
            {
                this.Load += new System.EventHandler(this.Page_Load);
                base.OnInit(e);
            }

            private void System_Parameter()
            {
                string strParam = "0";
                DranoVio.Components.Systems bss = new DranoVio.Components.Systems();
                SqlDataReader SystemReader = bss.System_Parameter_Title(strParam.ToString());
                if (SystemReader != null)
                {
                    // WebState is compared as the text "False". On a match the closing text is
                    // written and Response.End stops the rest of the page, including
                    // Get_JobDetail.
                    if (SystemReader["WebState"].ToString() == "False")
                    {
                        Response.Write(SystemReader["CloseInfo"].ToString());
                        SystemReader.Close();
                        Response.End();
                    }
                    pub_WebName   = SystemReader["WebName"].ToString();
                    pub_WebDomain = SystemReader["WebDomain"].ToString();
                SystemReader.Close();
                }
            }

            private void Get_JobDetail()
            {
                string strsql;
                string strHeaid = "0";
                // A missing or non-numeric Heaid leaves "0", which the lookup below then uses as
                // the id.
                if (Request.Params["Heaid"] != null && bsp.IsNumeric(Request.Params["Heaid"].ToString()) == true)
                {
                    strHeaid = bsp.ReplaceString(Request.Params["Heaid"].ToString());
                }

                strsql = "Select Heaid,JobName From [bst_Headhunt_Job] Where Heaid=" + strHeaid.ToString();
                SqlDataReader registerReader;
                registerReader = bsd.ReaderRow(strsql);
                // The first query only confirms the job exists and supplies pub_JobName. The full
                // row for the DataList comes from HeadhuntDB, and VisitNum rises by one on every
                // first load of this page.
                if (registerReader != null)
                {
                    pub_JobName = registerReader["JobName"].ToString();

                    strsql = "Update [bst_Headhunt_Job] Set VisitNum=VisitNum+1 Where Heaid=" + strHeaid.ToString();
                    bsd.UpdateData(strsql);
                    DataView myDataView = bll_jh.Headhunt_Job_Detail(strHeaid);
                    lit_HeadhuntJob.DataSource = myDataView;
                    lit_HeadhuntJob.DataBind();
                    myDataView.Dispose();
                    registerReader.Close();
                }
                else
                {
                    // Response.Redirect ends the response, so for an unknown id the drop-down
                    // lists and the recent jobs are never loaded.
                    Response.Redirect("../Public/Error.aspx?Param=4001&PrevUrl=../Headhunt/");
                }
            }


            protected void HeadhuntJob_ItemDataBound(object sender, DataListItemEventArgs e)
            {
                // Header, footer and separator items carry no data row, so only item and
                // alternating-item rows are filled.
                if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
                {
                    Label lbl_Trade = ((Label)e.Item.FindControl("lbl_Trade"));
                    Label lbl_Mans = ((Label)e.Item.FindControl("lbl_Mans"));
                    Label lbl_WorkPlace = ((Label)e.Item.FindControl("lbl_WorkPlace"));
                    Label lbl_JobDesc = ((Label)e.Item.FindControl("lbl_JobDesc"));
                    Label lbl_Require = ((Label)e.Item.FindControl("lbl_Require"));
                    Label lbl_OtherContact = ((Label)e.Item.FindControl("lbl_OtherContact"));

       
                    // Values are read by column position in the row from Headhunt_Job_Detail: 3 is
                    // work place, 4 trade, 5 head count, 7 description, 8 requirements and 12
                    // other contact. A change in that column order shifts these labels, and a head
                    // count of "0" is shown as an unspecified number.
                    string strWorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                    string strTrade     = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                    string strMans      = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                    string strJobDesc   = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                    string strRequire   = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                    string strOtherContact   = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                    //招聘行业
                    lbl_Trade.Text = bss.System_Trade_Read(strTrade,"1");

                    //招聘人数
                    if (strMans == "0")
                        lbl_Mans.Text = "若干";
                    else
                        lbl_Mans.Text = strMans;
                    //工作地点
                    if (strWorkPlace.Length > 0)
                    {
                        // The work place is stored as two codes joined by '-'. For example, "12 -
                        // 34" gives "12" and "34" after Trim; a value without '-' has no
                        // strarr[1].
                        string[] strarr = strWorkPlace.Split('-');
                        lbl_WorkPlace.Text = bss.System_Place_Read(strarr[0].Trim(), strarr[1].Trim(),"1");
                    }

                    //职位说明
                    if (strJobDesc.Length > 0)
                    {
                        // Encoding first makes any markup in the stored text display literally,
                        // and the replacements then add real line breaks and keep runs of spaces.
                        // For example, "a  b\nc" becomes "a&nbsp;&nbsp;b<br>c". Doing the
                        // replacements first would encode the added <br> as well.
                        strJobDesc = HttpUtility.HtmlEncode(strJobDesc);
                        strJobDesc = strJobDesc.Replace("\n", "<br>");
                        strJobDesc = strJobDesc.Replace(" ", "&nbsp;");
                        lbl_JobDesc.Text = strJobDesc;
                    }
                    //任职要求
                    if (strRequire.Length > 0)
                    {
                        strRequire = HttpUtility.HtmlEncode(strRequire);
                        strRequire = strRequire.Replace("\n", "<br>");
                        strRequire = strRequire.Replace(" ", "&nbsp;");
                        lbl_Require.Text = strRequire;
                    }
                    //其它联系方式
                    if (strOtherContact.Length > 0)
                    {
                        strOtherContact = HttpUtility.HtmlEncode(strOtherContact);
                        strOtherContact = strOtherContact.Replace("\n", "<br>");
                        strOtherContact = strOtherContact.Replace(" ", "&nbsp;");
                        lbl_OtherContact.Text = strOtherContact;
                    }
                } 
            }

            private void DropDownList_Load()
            {
                string strsql;
                //招聘行业
                strsql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
                SqlDataReader registerReader;
                // This reader is advanced with Read, unlike the single-row reader used above. Each
                // row becomes an item with the name as text and the id as value.
                registerReader = bsd.ReaderRows(strsql);
                while (registerReader.Read())
                {
                    this.ddl_Trade.Items.Add(new ListItem(registerReader["cnName"].ToString(), registerReader["TID"].ToString()));
                }
                registerReader.Close();

                //工作地点
                strsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
                // Only places with Parentid=0 and Pid above 1000 are listed, in Orderid order.
                registerReader = bsd.ReaderRows(strsql);
                while (registerReader.Read())
                {
                    this.ddl_WorkPlace.Items.Add(new ListItem(registerReader["cnPlaceName"].ToString(), registerReader["Pid"].ToString()));
                }
                registerReader.Close();

            }

            private void Get_Job_New()
            {
                string strsql;

                // Takes the top 8 jobs by UpdateDate, newest first. Job names are cut to 15
                // characters by SQL Left before binding.
                strsql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
                DataView myDataView = bsd.ReaderDataView(strsql);
                lit_Job_New.DataSource = myDataView;
                lit_Job_New.DataBind();
                myDataView.Dispose();
            }
            #endregion
        }
    }
