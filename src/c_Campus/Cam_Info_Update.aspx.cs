/*
 * Lets a signed-in campus account edit one of its own information entries, chosen by the Mid query
 * parameter. Page_Load checks the Subid session value. On first load it then runs the login check,
 * loads site settings and fills the form from the stored entry. The submit handler cleans the
 * fields, checks the picture name and saves. Both the read and the update pass Mid together with
 * the session Camid and camUsername to CampusDB, so the same three values pick the entry each
 * time.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Campus
{
    public class Cam_Info_Update : System.Web.UI.Page
    {
        /// <summary>
        /// Site name and domain are filled by SystemInfo_Get from the settings row for pub_Subid,
        /// which Page_Load copies from session.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        private DranoVio.Components.Publics      xPublic    = new DranoVio.Components.Publics();
        private DranoVio.Components.Database     xDatabase  = new DranoVio.Components.Database();
        private DranoVio.Components.CampusDB     xCampus    = new DranoVio.Components.CampusDB();

        protected System.Web.UI.WebControls.TextBox txt_Title;
        protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
        protected System.Web.UI.WebControls.TextBox txt_Content;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
        protected System.Web.UI.WebControls.TextBox txt_PictureUrl;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid in session the page cannot look up its site settings, so it sends
            // the visitor to the index. Response.Redirect with one argument ends the response, so
            // nothing below it runs.
            if (Session["Subid"]==null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                // Loading runs only on the first request. On a postback the text boxes keep their
                // posted values, and skipping Read_Update keeps the user's edits from being
                // overwritten.
                if (! Page.IsPostBack)
                {
                    Power_Check ();
                    SystemInfo_Get ();
                    Read_Update ();
                }
            }
        }


        #region 权限验证

        private void Power_Check ()
        {
            string xMid="0";
            
            // Mid is used only when IsNumeric accepts it; otherwise the login return address
            // carries Mid=0.
            if (Request.Params["Mid"]!=null && xPublic.IsNumeric(Request.Params["Mid"].ToString()))
            {
                xMid = xPublic.ReplaceString(Request.Params["Mid"].ToString());
            }

            if (Session["Camid"]==null || Session["camUsername"]==null)
            {
                Response.Redirect ("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+xMid);
            }
        }


        #endregion

        //系统配置信息<取标题>
        private void SystemInfo_Get()
        {
            Components.Systems xSystem = new Components.Systems ();
            SqlDataReader reader = xSystem.System_Parameter_Title (pub_Subid);

            if(reader != null) 
            {
                // When WebState reads "False", the closing message is written and Response.End
                // stops the page, so the form is never filled. The reader is closed first because
                // End does not return.
                if (reader["WebState"].ToString()=="False")
                {
                    Response.Write (reader["CloseInfo"].ToString());
                    reader.Close();
                    Response.End ();
                }

                pub_WebName   = reader["WebName"].ToString();
                pub_WebDomain = reader["WebDomain"].ToString();

                reader.Close ();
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
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Read_Update()
        {
            string xMid="0";

            // A missing or non-numeric Mid becomes "0" and is still passed to the read below.
            if(Request.Params["Mid"]!=null && xPublic.IsNumeric(Request.Params["Mid"].ToString()))
            {
                xMid = xPublic.ReplaceString(Request.Params["Mid"].ToString());
            }

            if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect ("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+xMid);

            
            string xCamid       = Session["Camid"].ToString();
            string xCamUserName = Session["camUsername"].ToString();

            SqlDataReader reader=xCampus.Campus_Information_Read(xMid,xCamid,xCamUserName);

            // The reader is advanced once. If no row matches this Mid, Camid and user, the visitor
            // goes to the shared error page with code 5003.
            if (reader.Read ())
            {
                txt_Title.Text      = reader["Title"].ToString ();
                txt_Content.Text    = reader["Content"].ToString ();
                txt_PictureUrl.Text = reader["PictureUrl"].ToString();

                string xTitleColor = reader["TitleColor"].ToString ();

                // A NULL TitleColor column converts to the same text as DBNull.Value, so in that
                // case the dropdown keeps its default item.
                if (xTitleColor!=System.DBNull.Value.ToString())
                {
                    ddl_TitleColor.SelectedValue = xTitleColor;
                }

                reader.Close ();
            }
            else
            {
                Response.Redirect ("../c_Public/Error.aspx?Param=5003&PrevUrl=../c_Campus/");
            }

        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string xMid="0";
            
            if (Request.Params["Mid"]!=null && xPublic.IsNumeric(Request.Params["Mid"].ToString()))
            {
                xMid = xPublic.ReplaceString(Request.Params["Mid"].ToString());
            }

            // The session can expire between page load and submit, so the login check is repeated
            // before Camid is read.
            if (Session["Camid"]==null || Session["camUsername"]==null)
            {
                Response.Redirect ("Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+xMid);
            }

            string xResult;
            string xCamid       = Session["Camid"].ToString ();
            string xCamUserName = Session["camUsername"].ToString ();
            // Title, colour and picture URL go through ReplaceString, while the content uses
            // ReplaceRichString, so the body is cleaned by a separate rule.
            string xTitle       = xPublic.ReplaceString(txt_Title.Text.ToString());
            string xContent     = xPublic.ReplaceRichString(txt_Content.Text.ToString());
            string xTitleColor  = xPublic.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
            string xPictureUrl  = xPublic.ReplaceString(txt_PictureUrl.Text.ToString());
            // UpFileTaken gets the table, picture column, owner column, the new picture name and
            // Camid. A true result stops the save and shows an invalid picture name message.
            if (xPublic.UpFileTaken("bst_Campus_Information", "PictureUrl", "Camid", xPictureUrl, xCamid))
            {
                lbl_Error.Text = "<br><br>图片文件名无效！";
                return;
            }

            xResult = xCampus.Campus_Information_Update (xMid,xCamid,xCamUserName,xTitle,xContent,xTitleColor,xPictureUrl);
            
            // Only the string "1" counts as success; the page then writes an alert and moves the
            // browser to Cam_Info.aspx. Any other result leaves the form in place with a
            // save-failed message.
            if (xResult=="1")
            {
                Response.Write ("<script>alert('操作成功！');location.href='Cam_Info.aspx';</script>");	
            }
            else
            {
                lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
            }

        }
    }
}
