/*
 * Lets an administrator add a job category or edit an existing one, and blocks a move to another
 * parent when the category is in use. On first load the page fills the parent list with the
 * top-level categories. It then reads the query string to choose add mode or edit mode. In edit
 * mode it loads the record and keeps its original parent in a hidden field. The two submit
 * handlers pass the escaped form values to Systems, then show an alert and go to a return URL that
 * is checked and escaped first.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// System_JobType_Update 的摘要说明。
    /// </summary>
    public class System_JobType_Update : System.Web.UI.Page
    {
        #region 控件声明
            /// <summary>
            /// Shown while the page is in edit mode.
            /// </summary>
            protected Label                      lbl_Operate;
            protected TextBox                    txt_cnJobName;
            protected RequiredFieldValidator     rfv_cnJobName;
            protected TextBox                    txt_enJobName;
            protected RequiredFieldValidator     rfv_enJobName;
            protected DropDownList               ddl_ParentType;
            protected TextBox                    txt_Orderid;
            protected RequiredFieldValidator     rfv_Orderid;
            protected RegularExpressionValidator rev_Orderid;
            protected Button                     btn_Submit;
            protected Label                      lbl_Error;
            /// <summary>
            /// Holds the add button and is shown when Action is not "update". pan_Update holds the
            /// save button, and only one of the two panels is visible at a time.
            /// </summary>
            protected Panel                      pan_Add;
            protected Button                     btn_Save;
            protected Panel                      pan_Update;
            /// <summary>
            /// Holds the parent id the record had when the edit form loaded. btn_Save_Click
            /// compares it with the list selection to tell whether the category is being moved.
            /// </summary>
            protected HtmlInputHidden            hid_Parentid;
        #endregion

        #region 内部变量声明
            Publics       publics     = new Publics();
            Offices       officesB    = new Offices();
            Database      data        = new Database();
            Systems       systems     = new Systems();
        #endregion

        #region 加载页面
        /// <summary>
        /// CheckUser runs on every request, including postbacks. A failed check redirects, and
        /// Response.Redirect(url) ends the request before any handler runs.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //验证权限
            CheckUser();
            if(!Page.IsPostBack)
            {
                // The list must be filled before ParentType_Show sets SelectedValue, so that the
                // value can match a loaded item.
                Ddl_ParentType_Bind();
                ParentType_Show();
            }
        }

        //验证权限
        private void CheckUser()
        {
            // All three session values must be present. The credentials are checked again on each
            // request, and the permission string must contain "0104". A user with valid
            // credentials who lacks that code goes to the error page, while any other failure
            // clears the session and goes to the login page.
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string uName = Session["SuperName"].ToString();
                string uPwd  = Session["SuperCode"].ToString();
                string uSet  = Session["SuperSet"].ToString();
                if(officesB.Security_Manage_Valid(uName,uPwd))
                {
                    if(uSet.IndexOf("0104") < 0) {Response.Redirect("Error.aspx?Param=9001");}
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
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

        //初绑职位类别
        private void Ddl_ParentType_Bind()
        {
            string str;
            // Only top-level rows (Parentid=0) with Jid above 1000 are offered as parents, ordered
            // by Orderid.
            str = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            SqlDataReader dr = data.ReaderRows(str);
            while(dr.Read())
            {ddl_ParentType.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));}
            // Closing the reader frees its connection.
            dr.Close();
        }
        
        //判断操作类型
        private void ParentType_Show()
        {
            // The defaults are "0" for both the parent and the id. Parentid and Jid replace them
            // only when the parameter is present and IsNumeric accepts it.
            string str_P = "0";
            string str_S = "";
            string str_N = "0";

            if(Request.Params["Action"] != null)
            {str_S = Request.Params["Action"].ToString();}
            if((Request.Params["Parentid"] != null) && publics.IsNumeric(Request.Params["Parentid"].ToString()))
            {str_P = publics.ReplaceString(Request.Params["Parentid"].ToString());}
            if((Request.Params["Jid"] != null) && publics.IsNumeric(Request.Params["Jid"].ToString()))
            {str_N = publics.ReplaceString(Request.Params["Jid"].ToString());}

            // Edit mode is chosen only by the exact lowercase value "update". Any other value, or
            // no Action at all, gives add mode.
            if(str_S == "update")
            {
                //编辑
                pan_Add.Visible = false;
                pan_Update.Visible = true;

                lbl_Operate.Text = "编辑职位类别";

                string str = "Select * From [bst_System_JobType] Where Jid=" + str_N.ToString();
                // The form is filled only when ReaderRow returns a reader. With a missing or
                // non-numeric Jid the query asks for Jid=0.
                SqlDataReader dr = data.ReaderRow(str);
                if(dr != null)
                {
                    txt_cnJobName.Text = dr["cnJobName"].ToString();
                    txt_enJobName.Text = dr["enJobName"].ToString();
                    txt_Orderid.Text   = dr["Orderid"].ToString();

                    ddl_ParentType.SelectedValue = dr["Parentid"].ToString();
                    // The parent at load time is stored in the hidden field, so a save can detect
                    // a change even when the list selection moves.
                    hid_Parentid.Value = dr["Parentid"].ToString();
                    dr.Close();
                }
            }
            else
            {
                //新增
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                
                lbl_Operate.Text = "新增职位类别";

                // In add mode the Parentid parameter preselects the parent, for example
                // Parentid=1005 when the user came from that parent's list.
                ddl_ParentType.SelectedValue = str_P;
            }
        }
        #endregion

        #region 添加职位类别
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //接收变量
            string str_cnJobName = publics.ReplaceString(txt_cnJobName.Text.ToString());
            string str_enJobName = publics.ReplaceString(txt_enJobName.Text.ToString());
            string str_Parentid;
            string str_Orderid   = publics.ReplaceString(txt_Orderid.Text.ToString());
            str_Parentid = publics.ReplaceString(ddl_ParentType.SelectedValue.ToString());
            
            //执行SQL语句
            systems.System_JobType_Add(str_cnJobName,str_enJobName,str_Parentid,str_Orderid);

            //显示提示
            string sendurl = "System_JobType.aspx";
            // PrevUrl is used only if IsNavigableUrl accepts it. Otherwise the alert returns to
            // the category list.
            if(Request.Params["PrevUrl"] != null && IsNavigableUrl(Request.Params["PrevUrl"].ToString()))
            {sendurl = Request.Params["PrevUrl"].ToString();}

            Response.Write("<script>alert('操作成功！');location.href='" + JsString(sendurl) + "';</script>");
        }

        /// <summary>
        /// A URL is accepted when it has no colon, for example "System_JobType.aspx?PageNo=2". It
        /// is also accepted when a '/', '?' or '#' comes before the first colon, as in
        /// "list.aspx?t=a:b". Otherwise the text before the colon must be http or https, compared
        /// without regard to case, so "mailto:x" is rejected.
        /// </summary>
        private static bool IsNavigableUrl(string url)
        {
            string u = url.Trim();
            int colon = u.IndexOf(':');
            if(colon < 0) return true;
            int sep = u.IndexOfAny(new char[]{'/','?','#'});
            if(sep >= 0 && sep < colon) return true;
            string scheme = u.Substring(0, colon).ToLower();
            return scheme == "http" || scheme == "https";
        }

        private static string JsString(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach(char c in value)
            {
                if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                {sb.AppendFormat("\\u{0:x4}", (int)c);}
                else
                {sb.Append(c);}
            }
            return sb.ToString();
        }
        #endregion

        #region 编辑职位类别
        protected void btn_Save_Click(object sender, System.EventArgs e)
        {
            string str,str_O;
            string str_N = "0";
            // Jid comes from the query string, not from the form, so the edit link's query must
            // survive the postback.
            if((Request.Params["Jid"] != null) && publics.IsNumeric(Request.Params["Jid"].ToString()))
            {str_N = publics.ReplaceString(Request.Params["Jid"].ToString());}

            //接收变量
            string str_cnJobName = publics.ReplaceString(txt_cnJobName.Text.ToString());
            string str_enJobName = publics.ReplaceString(txt_enJobName.Text.ToString());
            string str_Parentid;
            string str_Orderid   = publics.ReplaceString(txt_Orderid.Text.ToString());
            str_Parentid = publics.ReplaceString(ddl_ParentType.SelectedValue.ToString());

            string str_Parentid_Hid = hid_Parentid.Value.ToString();

            //判断转移
            str = "Select Jid From [bst_System_JobType] Where Parentid=" + str_N.ToString();
            // A category that has children may keep its parent, but it may not be moved under
            // another one.
            if(data.ReaderFlag(str))
            {
                if(str_Parentid != str_Parentid_Hid)
                {
                    Response.Write("<script>alert('该类别存在子类别，不能被转移到其他类别！');history.back(-1);</script>");
                    // Response.End stops the request here, so the update below never runs.
                    Response.End();
                }
            }

            // The LIKE test matches the id text anywhere in JobType. The resume query checks the
            // single-value columns for equality and the wish lists with LIKE.
            str = "Select Jobid From [bst_Company_Job] Where JobType Like '%"+str_N+"%'";
            str_O = "Select Resid From [bst_Person_Resume] Where (CurrentJobType=" + str_N + " or CurrentJob=" + str_N + " or enCurrentJobType=" + str_N + " or enCurrentJob=" + str_N + " or WishJob Like '%" + str_N + "%' or enWishJob Like '%" + str_N + "%')";
            if(data.ReaderFlag(str) || data.ReaderFlag(str_O))
            {
                // As with children, a category in use can still be renamed or reordered. Only a
                // change of parent is refused.
                if(str_Parentid != str_Parentid_Hid)
                {
                    Response.Write("<script>alert('该类别已被会员使用，不能被转移到其他类别！');history.back(-1);</script>");
                    Response.End();
                }
            }
            
            //执行SQL语句            
            systems.System_JobType_Update(str_N,str_cnJobName,str_enJobName,str_Parentid,str_Orderid);

            //显示提示
            string sendurl = "System_JobType.aspx";
            if(Request.Params["PrevUrl"] != null && IsNavigableUrl(Request.Params["PrevUrl"].ToString()))
            {sendurl = Request.Params["PrevUrl"].ToString();}

            Response.Write("<script>alert('操作成功！');location.href='" + JsString(sendurl) + "';</script>");
        }
        #endregion
    }
}
