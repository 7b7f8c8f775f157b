/*
 * Answers a popup lookup of whether a username or email is already held by a training account. On
 * first load Page_Data reads Type and Value from Request.Params and queries bst_Train_Account on
 * the matching column. It then sets lbl_Message and writes a script that alerts the outcome and
 * closes the window. A Type other than "username" or "email", or no Type at all, leaves the label
 * empty and writes nothing.
 */
using System;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.c_Train
{
    /// <summary>
    /// 类名：Register_Check
    /// 主要用于：检查用户名或邮件地址是否已被使用
    /// </summary>
    public class Register_Check : System.Web.UI.Page
    {
        ////////////////////////////////////////////////////////////
        // 定义HTML元素
        ////////////////////////////////////////////////////////////
        #region 定义HTML控件
        protected System.Web.UI.WebControls.Label lbl_Message;
        #endregion


        ////////////////////////////////////////////////////////////
        // 调用函数模块
        ////////////////////////////////////////////////////////////
        #region 调用类模块
        Publics doPublic = new Publics();
        Database doSql = new Database();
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
            // Only first loads run the check; the page does no work on a postback.
            if(!Page.IsPostBack)
            {
                Page_Data();
            }
        }

        /// <summary>
        /// 检查用户名或邮件地址是否存在模块
        /// </summary>
        private void Page_Data()
        {
            string strSQL;
            // Because of these empty defaults, a missing Type matches neither branch and a missing
            // Value is looked up as an empty string.
            string strType="",strValue="";

            // Request.Params combines the query string, form fields, cookies and server variables,
            // so Type and Value can come from any of them.
            if(Request.Params["Type"] != null)
            {
                //获取检索类型
                strType = doPublic.ReplaceString(Request.Params["Type"].ToString());
            }
            if(Request.Params["Value"] != null)
            {
                strValue = doPublic.ReplaceString(Request.Params["Value"].ToString());
            }
            //end

            if(strType == "username")
            {
                //开始验证
                strSQL = "Select Traid From [bst_Train_Account] Where Username='" + strValue.ToString() + "'";
                // A true result from ReaderFlag is reported as the username being taken, and false
                // as it being free.
                if(doSql.ReaderFlag(strSQL))
                {
                    lbl_Message.Text = "抱歉！该用户名已被其他用户使用";
                    // Both the label and the script are set; the script's window.close runs once
                    // the alert is dismissed.
                    Response.Write("<script>alert('抱歉！该用户名已被其他用户使用');window.close();</script>");
                    return;
                }
                else
                {
                    lbl_Message.Text = "恭喜！您可以使用该用户名";
                    Response.Write("<script>alert('恭喜！您可以使用该用户名');window.close();</script>");
                    return;
                }
            }
            else if(strType == "email")
            {
                //开始验证
                strSQL = "Select Traid From [bst_Train_Account] Where Email='" + strValue.ToString() + "'";
                // Same check against the Email column, with the same taken and free reporting.
                if(doSql.ReaderFlag(strSQL))
                {
                    lbl_Message.Text = "抱歉！该邮箱地址已被其他用户使用";
                    Response.Write("<script>alert('抱歉！该邮箱地址已被其他用户使用');window.close();</script>");
                    return;
                }
                else
                {
                    lbl_Message.Text = "恭喜！您可以使用该邮箱地址";
                    Response.Write("<script>alert('恭喜！您可以使用该邮箱地址');window.close();</script>");
                    return;
                }
            }
        }
        #endregion
    }
}
