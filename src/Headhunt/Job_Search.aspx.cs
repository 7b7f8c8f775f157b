    /*
     * Searches headhunt jobs by Trade, WorkPlace, PublishDate and keyword and pages the results
     * twenty at a time. The filters are read from the request, handed to HeadhuntDB's search, and
     * written back into every paging link and into the go-to-page redirect, so each page keeps the
     * same search. On first load the site settings are checked before anything else; then the pick
     * lists are filled and Job_Page binds the current page of results.
     */
    using System;
    using System.Drawing;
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
        public class Job_Search : System.Web.UI.Page
        {
            public string pub_WebName;
            public string pub_WebDomain;

            protected DropDownList ddl_Trade;
            protected DropDownList ddl_WorkPlace;
            protected DropDownList ddl_PublishDate;
            protected DataList lit_Job;
            protected Label lbl_PageNo;
            protected HyperLink hyl_First;
            protected HyperLink hyl_Prev;
            protected HyperLink hyl_Next;
            protected HyperLink hyl_Last;
            protected TextBox txt_PageNo;
            protected Button btn_GoPage;

            Publics        bsp = new Publics();
            Systems        bss = new Systems();
            Database       bsd = new Database();
            HeadhuntDB bll_jh = new HeadhuntDB();

            private void Page_Load(object sender, System.EventArgs e)
            {
                if (!this.Page.IsPostBack)
                {
                    System_Parameter();
                    DropDownList_Load();
                    Job_Page();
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
                    // When WebState reads "False", the closing text is written and Response.End
                    // stops the search before it runs.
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

            private void DropDownList_Load()
            {
                string strsql;
                //招聘行业
                strsql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
                SqlDataReader registerReader;
                registerReader = bsd.ReaderRows(strsql);
                while (registerReader.Read())
                {
                    this.ddl_Trade.Items.Add(new ListItem(registerReader["cnName"].ToString(), registerReader["TID"].ToString()));
                }
                registerReader.Close();

                //工作地点
                strsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
                // Only places with Parentid=0 and Pid above 1000 are offered, in Orderid order,
                // with the name as text and Pid as value.
                registerReader = bsd.ReaderRows(strsql);
                while (registerReader.Read())
                {
                    this.ddl_WorkPlace.Items.Add(new ListItem(registerReader["cnPlaceName"].ToString(), registerReader["Pid"].ToString()));
                }
                registerReader.Close();

            }

            private void Job_Page()
            {
                string strState="0",strTrade="0",strWorkPlace="0",strPublishDate="0",strKey="",strPage;
                PagedDataSource objPds;

                int intCurrentPage = 1;

                // The three numeric filters stay "0" when missing or non-numeric. Key accepts any
                // text after ReplaceString, and an absent Key stays empty.
                if (Request.Params["Trade"] != null && bsp.IsNumeric(Request.Params["Trade"].ToString()) == true)
                {
                    strTrade = bsp.ReplaceString(Request.Params["Trade"].ToString());
                }
                if (Request.Params["WorkPlace"] != null && bsp.IsNumeric(Request.Params["WorkPlace"].ToString()) == true)
                {
                    strWorkPlace = bsp.ReplaceString(Request.Params["WorkPlace"].ToString());
                }
                if (Request.Params["PublishDate"] != null && bsp.IsNumeric(Request.Params["PublishDate"].ToString()) == true)
                {
                    strPublishDate = bsp.ReplaceString(Request.Params["PublishDate"].ToString());
                }
                if (Request.Params["Key"] != null)
                {
                    strKey = bsp.ReplaceString(Request.Params["Key"].ToString());
                }

                // The whole result set is fetched on each request, and the paging below only
                // chooses which 20 rows are bound.
                DataView myDataView = bll_jh.Headhunt_Job_Search(strTrade, strWorkPlace, strPublishDate, strKey, strState);

                objPds = new PagedDataSource();
                objPds.DataSource = myDataView;
                objPds.AllowPaging = true;
                objPds.PageSize = 20;
                if (Request.Params["PageNo"] != null)
                {
                    strPage = bsp.ReplaceString(Request.Params["PageNo"].ToString());
                    // A page must be numeric and between 1 and PageCount, otherwise page 1 is
                    // shown. For example, 30 results give PageCount 2, so PageNo=2 shows rows
                    // 21-30 and PageNo=0 shows page 1.
                    if ((bsp.IsNumeric(strPage) == true) && Convert.ToInt32(strPage) >= 1 && Convert.ToInt32(strPage) <= objPds.PageCount)
                    {
                        intCurrentPage = Convert.ToInt32(strPage);
                    }
                }
                // The zero-based index must be set before IsFirstPage and IsLastPage are read
                // below, since both compare against it.
                objPds.CurrentPageIndex = intCurrentPage - 1;
                lbl_PageNo.Text = "共<font color=#ff0000>" + myDataView.Count + "</font>条 分<font color=#ff0000>" +
                                  objPds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + intCurrentPage + "</font>页";
                txt_PageNo.Text = intCurrentPage.ToString();
                if (!objPds.IsFirstPage)
                {
                    // Every link repeats all four filters, so moving between pages keeps the same
                    // search. Key is URL-encoded so that spaces, '&' or '=' inside it do not split
                    // the query string.
                    hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade +
                                            "&WorkPlace=" + strWorkPlace + "&PublishDate=" + strPublishDate +
                                            "&Key=" + Server.UrlEncode(strKey) + "&PageNo=1";
                    hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade +
                                           "&WorkPlace=" + strWorkPlace + "&PublishDate=" + strPublishDate +
                                           "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + Convert.ToString(intCurrentPage - 1);
                }
                else
                {
                    hyl_First.ForeColor = Color.Gray;
                    hyl_Prev.ForeColor = Color.Gray;
                }
                // On the last page, Next and Last get no URL and are only greyed out, matching how
                // First and Prev are handled on the first page.
                if (!objPds.IsLastPage)
                {
                    hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade +
                                           "&WorkPlace=" + strWorkPlace + "&PublishDate=" + strPublishDate +
                                           "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + Convert.ToString(intCurrentPage + 1);
                    hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?Trade=" + strTrade +
                                           "&WorkPlace=" + strWorkPlace + "&PublishDate=" + strPublishDate +
                                           "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + objPds.PageCount;
                }
                else
                {
                    hyl_Next.ForeColor = Color.Gray;
                    hyl_Last.ForeColor = Color.Gray;
                }

                lit_Job.DataSource = objPds;
                lit_Job.DataBind();
                myDataView.Dispose();
            }

            protected void Job_ItemDataBound(object sender, DataListItemEventArgs e)
            {
                if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
                {
                    Label lbl_WorkPlace = ((Label)e.Item.FindControl("lbl_WorkPlace"));
                    // Column 3 holds the work place as two codes joined by '-', trimmed and looked
                    // up for display. An empty value leaves the label untouched.
                    string strWorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                    if (strWorkPlace.Length > 0)
                    {
                        string[] strarr = strWorkPlace.Split('-');
                        lbl_WorkPlace.Text = bss.System_Place_Read(strarr[0].Trim(), strarr[1].Trim(),"1");
                    }
                } 
            }

            protected void btn_GoPage_Click(object sender, EventArgs e)
            {
                string strTrade = "0", strWorkPlace = "0", strPublishDate = "0", strKey = "", strPage;
                
                // The click arrives as a postback, and Page_Load skips Job_Page on a postback. So
                // the filters are read again here with the same rules as Job_Page and carried into
                // a redirect that reloads the search on a new request.
                if (Request.Params["Trade"] != null && bsp.IsNumeric(Request.Params["Trade"].ToString()) == true)
                {
                    strTrade = bsp.ReplaceString(Request.Params["Trade"].ToString());
                }
                if (Request.Params["WorkPlace"] != null && bsp.IsNumeric(Request.Params["WorkPlace"].ToString()) == true)
                {
                    strWorkPlace = bsp.ReplaceString(Request.Params["WorkPlace"].ToString());
                }
                if (Request.Params["PublishDate"] != null && bsp.IsNumeric(Request.Params["PublishDate"].ToString()) == true)
                {
                    strPublishDate = bsp.ReplaceString(Request.Params["PublishDate"].ToString());
                }
                if (Request.Params["Key"] != null)
                {
                    strKey = bsp.ReplaceString(Request.Params["Key"].ToString());
                }

                // The typed page number is passed on unchecked. Job_Page applies the rule of 1 to
                // PageCount on the redirected request, so a bad entry shows page 1 of the same
                // search.
                strPage = bsp.ReplaceString(txt_PageNo.Text.ToString());
                Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Trade=" + strTrade +
                                           "&WorkPlace=" + strWorkPlace + "&PublishDate=" + strPublishDate +
                                           "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + strPage.ToString());
            }
            #endregion
        }
    }
