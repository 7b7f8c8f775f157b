/*
 * Second registration step, where a training organisation fills in its profile after Register.aspx
 * has put its account in session. Page_Load requires Session["Subid"]. On first display it checks
 * the account session, loads the site title, fills the founding year and month lists, binds the
 * province list and attaches client onchange scripts. Any request carrying a provinceid is
 * answered by Data_LocusCityXML, which writes the province's city list as plain text and ends the
 * response, so the page also serves the client's XmlPost_LocusCity call. img_Submit_Click checks
 * the email against other accounts and saves the profile through TrainDB, going on to
 * UserCenter.aspx on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    /// <summary>
    /// 类名：Register_Ok
    /// 主要用于：完善培训机构基本资料
    /// </summary>
    public class Register_Ok : System.Web.UI.Page
    {
        /// <summary>
        /// 调用当前站点数据
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        ////////////////////////////////////////////////////////////
        // 定义HTML元素
        ////////////////////////////////////////////////////////////
        #region 定义HTML控件
        protected System.Web.UI.WebControls.DropDownList ddl_LocusArea;
        protected System.Web.UI.WebControls.DropDownList ddl_LocusCity;
        protected System.Web.UI.WebControls.RangeValidator rav_LocusArea;
        protected System.Web.UI.WebControls.RangeValidator rav_LocusCity;
        /// <summary>
        /// Hidden field that receives the city chosen on the client. The city list is filled by
        /// script, so its items are not part of the server-side list, and the saved city is read
        /// from here instead.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusCity;
        protected System.Web.UI.WebControls.DropDownList ddl_ExistYear;
        protected System.Web.UI.WebControls.ImageButton img_Submit;
        protected System.Web.UI.WebControls.TextBox txt_TrainName;
        protected System.Web.UI.WebControls.DropDownList ddl_Property;
        protected System.Web.UI.WebControls.TextBox txt_TrainDesc;
        protected System.Web.UI.WebControls.TextBox txt_Linkman;
        protected System.Web.UI.WebControls.TextBox txt_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Fax;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.TextBox txt_Website;
        protected System.Web.UI.WebControls.TextBox txt_Postcode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistMonth;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
        protected System.Web.UI.WebControls.DropDownList ddl_ExistMonth;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ExistYear;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_TrainDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Postcode;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
        protected System.Web.UI.WebControls.Label lbl_Error;
        #endregion



        ////////////////////////////////////////////////////////////
        // 调用函数模块
        ////////////////////////////////////////////////////////////
        #region 调用类模块
        Publics bll = new Publics();
        Database doSql = new Database();
        TrainDB doTrain = new TrainDB();
        Systems doSys = new Systems();
        #endregion


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // 初始化 Web 窗体设计器所必需的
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


        ////////////////////////////////////////////////////////////
        // 模块程序主要部分
        ////////////////////////////////////////////////////////////
        #region 各种数据处理功能
        /// <summary>
        /// 页面首次载入获取格式模板
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                // Setup runs only on first display. Check_Traid redirects to login when the
                // account session is missing, and Response.Redirect ends the request.
                if(!Page.IsPostBack)
                {
                    //判断用户是否登录
                    Check_Traid();
                    Load_TitleDataSource();
                    Data_AgeFolk();
                    Data_LocusArea();
                    //创建输入文本框可以触发页面动作
                    ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
                    // The city list copies its chosen value into hid_LocusCity on each change, and
                    // img_Submit_Click reads the city from there.
                    ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
                }

                //异步调取城市数据
                if (this.p_provinceid != "")
                {
                    // This runs on every request, postbacks included, and Data_LocusCityXML ends
                    // the response. A provinceid in the request or ViewState therefore turns the
                    // request into a city-list reply, and the code after it does not run.
                    Data_LocusCityXML(this.p_provinceid);
                }
                else
                {
                    // Without a province the city list gets one placeholder item with value 1000.
                    ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));
                }

                if(!Page.IsPostBack)
                {
                    Show_This();
                }
            }
        }

        #region 异步调取函数
        /// <summary>
        /// Province id for the city lookup. A non-empty ViewState value wins, then a non-empty
        /// provinceid from the request; otherwise the result is an empty string, which Page_Load
        /// treats as no province.
        /// </summary>
        private string p_provinceid
        {
            set { ViewState["provinceid"] = value;}
            get { if(ViewState["provinceid"] !=null && ViewState["provinceid"].ToString() != "")
                  {
                      return ViewState["provinceid"].ToString();
                  }
                  else if(Request["provinceid"] !=null && Request["provinceid"].ToString() != "")
                  {
                      return Request["provinceid"];
                  }
                  else
                  {
                      return "";
                  }
                }
        }
        #endregion


        /// <summary>
        /// 判断培训机构是否登录
        /// </summary>
        private void Check_Traid()
        {
            // Both the account id and the username must be in session; the login link carries the
            // current path as PrevUrl.
            if(Session["Traid"] == null || Session["traUsername"]==null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath);
        }

        /// <summary>
        /// 初始化调用网站名称，域名
        /// </summary>
        private void Load_TitleDataSource()
        {
            Systems sys = new Systems();
            SqlDataReader mdr = sys.System_Parameter_Title(pub_Subid);
            if (mdr != null)
            {
                if(mdr["WebState"].ToString()=="False")
                {
                    Response.Write(mdr["CloseInfo"].ToString());
                    mdr.Close();
                    Response.End();
                }

                pub_WebName = mdr["WebName"].ToString();
                pub_WebDomain = mdr["WebDomain"].ToString();
                mdr.Close();
            }
        }

        /// <summary>
        /// 显示该对象自身数据
        /// </summary>
        private void Show_This()
        {
            // Redirect ends the request, so the Session reads below run only when both keys exist.
            if(Session["Traid"] == null || Session["traUsername"]==null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath);

            string str_Sql;
            string strTraid = Session["Traid"].ToString();
            string strUsername = Session["traUsername"].ToString();
            //用户有效性验证
            str_Sql = "Select Email From [bst_Train_Account] Where Traid=" + strTraid + " And Username='" + strUsername + "'";
            // The account must match both the session's id and its username. The stored email
            // prefills the form, and no match sends the visitor to the error page with Param=6001.
            SqlDataReader mdr = doSql.ReaderRow(str_Sql);
            if(mdr != null)
            {
                txt_Email.Text = mdr["Email"].ToString();
            }
            else
            {
                Response.Redirect("../c_Public/Error.aspx?Param=6001&PrevUrl=../c_Train/");
                return;
            }
            mdr.Close();
        }

        /// <summary>
        /// 成立年份、月份数据生成
        /// </summary>
        private void Data_AgeFolk()
        {
            //存在年份数据生成
            int MinYear = 1900;
            int MaxYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;
            int NowYear = System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
            // Years run from next year down to 1900, newest first; if the current year is Y, the
            // list holds Y - 1898 entries.
            for (int i=MaxYear;i>=MinYear;i--)
            {
                ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }
            
            //存在月份数据生成
            for (int i=1;i<=12;i++)
            {
                // Months 1 to 12 use the number as both text and value, without zero padding.
                ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }
            //end
        }

        /// <summary>
        /// 地点数据列表
        /// </summary>
        private void Data_LocusArea()
        {
            string str_Sql;
            // Top-level places (Parentid=0) fill the area list, with Pid as the value sent on
            // submit.
            str_Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView dataList = new DataView();
            dataList = doSql.ReaderDataView(str_Sql);
            ddl_LocusArea.DataSource = dataList;
            ddl_LocusArea.DataValueField = "Pid";
            ddl_LocusArea.DataTextField = "cnPlaceName";
            ddl_LocusArea.DataBind();
            dataList.Dispose();
        }

        /// <summary>
        /// 异步获取城市XML数据集
        /// </summary>
        /// <param name="p0">省份编号</param>
        private void Data_LocusCityXML(string p0)
        {
            string strOption="";
            string strSql;
            int nProvinceid;
            // A provinceid that does not parse as an int skips the query, and an empty body is
            // written.
            if(int.TryParse(p0, out nProvinceid))
            {
                // Fetches the province row itself plus its children. Sorting by Parentid ascending
                // puts the province first when its own Parentid is lower than its id, as for
                // top-level places, whose Parentid is 0.
                strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + nProvinceid + " or Parentid=" + nProvinceid + " Order By Parentid Asc,Orderid Asc";
                DataSet dateD = new DataSet();

                dateD = doSql.ReaderDataSet(strSql);

                // The first table of the result is read; a query with no rows leaves strOption
                // empty.
                if(dateD.Tables[0].Rows.Count!=0)
                {
                    //为了兼容IE6和MOZ双浏览器对XMLHttp.responseText的解析方式所以借用数据库进行选项再分离
                    strOption =  "," + dateD.Tables[0].Rows[0][0].ToString() + "|" + dateD.Tables[0].Rows[0][1].ToString();    //栏目主
                    // The first row is written as "id|name" and each further row as "id|- name",
                    // every entry preceded by a comma. For rows (5, A), (51, B), (52, C) the text
                    // is ",5|A,51|- B,52|- C", and Substring(1) trims it to "5|A,51|- B,52|- C".
                    for(int i=1;i<dateD.Tables[0].Rows.Count;i++)
                    {
                        strOption = strOption + "," + dateD.Tables[0].Rows[i][0].ToString() + "|- " + dateD.Tables[0].Rows[i][1].ToString();
                    }
                    strOption = strOption.Substring(1);
                    //end
                }
            }
            Response.Write(strOption);
            // Response.End stops the page here, so nothing else from Page_Load, including
            // Show_This, is rendered after the list.
            Response.End();
        }

        /// <summary>
        /// 提交修改培训机构基本资料处理
        /// </summary>
        protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Same session check as Check_Traid, since a postback skips the first-display setup;
            // Redirect ends the request when either key is missing.
            if(Session["Traid"] == null || Session["traUsername"]==null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath);

            String str_Sql;
            string strTraid = Session["Traid"].ToString();
            string strUsername = Session["traUsername"].ToString();

            string strTrainName,strEmail,strProperty,strLocusArea,strLocusCity,strExistDate,strTrainDesc,strLinkman,strPhone;
            string strFax,strPostcode,strWebsite,strAddress,strIP,strPass;

            strTrainName = bll.ReplaceString(txt_TrainName.Text.ToString());    //机构名称
            strEmail = bll.ReplaceString(txt_Email.Text.ToString());            //联系人邮箱
            strProperty = bll.ReplaceString(ddl_Property.SelectedValue.ToString());         //机构类型
            strLocusArea = bll.ReplaceString(ddl_LocusArea.SelectedValue.ToString());       //所在地区    
            strLocusCity = bll.ReplaceString(hid_LocusCity.Value.ToString());       //所在城市    
            // The founding date joins year and month with a dash, for example "2005-3".
            strExistDate = bll.ReplaceString(ddl_ExistYear.SelectedValue.ToString() + "-" + ddl_ExistMonth.SelectedValue.ToString());       //成立时间
            // The description goes through ReplaceRichString rather than ReplaceString, unlike
            // every other field here.
            strTrainDesc = bll.ReplaceRichString(txt_TrainDesc.Text.ToString());    //培训机构简介
            strLinkman = bll.ReplaceString(txt_Linkman.Text.ToString());            //联系人姓名
            strPhone = bll.ReplaceString(txt_Phone.Text.ToString());            //电话
            strFax = bll.ReplaceString(txt_Fax.Text.ToString());            //传真
            strPostcode = bll.ReplaceString(txt_Postcode.Text.ToString());           //邮编
            strWebsite = bll.ReplaceString(txt_Website.Text.ToString());           //企业网址
            strAddress = bll.ReplaceString(txt_Address.Text.ToString());           //地址

            // The email may repeat the account's own address. Only a match held by a different
            // username blocks the save, with an alert that steps back.
            str_Sql = "Select Email From [bst_Train_Account] Where Username<>'" + strUsername.ToString() + "' And Email='" + strEmail.ToString() +"'";
            if(doSql.ReaderFlag(str_Sql))
            {
                Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
                return;
            }

            //修改指定用户
            strPass = doTrain.Train_Account_BasicUpdate(strTraid,strUsername,strTrainName,strEmail,strProperty,strLocusArea,strLocusCity,strExistDate,strTrainDesc,strLinkman,strPhone,strFax,strPostcode,strWebsite,strAddress);
            // Train_Account_BasicUpdate reports success with "1"; any other value keeps the form
            // open and shows the error label.
            if(strPass=="1")
            {
                Response.Redirect("UserCenter.aspx");
            }
            else
            {
                lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
            }
        }
        #endregion

    }
}
