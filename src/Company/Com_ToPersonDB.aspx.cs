/*
 * Lets a logged-in company account file one or more resumes into one of its own resume-database
 * categories, from a page opened as a pop-up window. On first load, Page_Load checks the session
 * login and permission, reads the site parameters, lists the resumes passed in the Resid request
 * value as pre-checked boxes, and fills the category drop-down from the company's category table.
 * On postback, btn_Submit_Click reads the checked resumes and chosen category back from those
 * controls. For each matching active resume, it either updates the company's existing entry or
 * adds a new one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Code-behind page; the controls and both public fields are only filled by the first-load path
	/// in Page_Load.
	/// </summary>
	public class Com_ToPersonDB : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.CheckBoxList chk_Resume;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.DropDownList ddl_DbClass;

        Publics Bst_Pub = new Publics();
        Database Bst_DB = new Database();
        CompanyDB Bst_CompanyDB = new CompanyDB();
        
        /// <summary>
        /// Set only by Get_WebPara, which runs only on the first GET, so on a postback both fields
        /// stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Everything that fills the controls runs once; on postback the checkbox and drop-down
            // items come back from view state for btn_Submit_Click to read.
            if (!Page.IsPostBack)
            {

                CheckComLogged(); //检查会员是否登陆
                Get_WebPara();
                GetResInfo();
                GetDBInfo();
            }
        }

        private void CheckComLogged()
        {
            // Any of the four session keys missing means no company is logged in.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                       
                    Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
                    // Response.End stops the request here, so the ToString calls on the session
                    // values below never run on a null.
                    Response.End();
                
               
            }
            string BstSetting = Session["comSetting"].ToString();
            string BstTerm = Session["comTerm"].ToString();
            // The permission test is a substring search of the setting text for "16"; a term value
            // of "0" also blocks access.
            if (BstSetting.IndexOf("16")<0 || BstTerm=="0")
            {
                Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能进行该操作！');window.close();</script>");
                Response.End();
            }
            
        }

        //网站基本调用
        private void Get_WebPara()
        {

            int BstClassID = 0;
            DranoVio.Components.Systems myPer = new DranoVio.Components.Systems();
            // Site parameters are read for class id 0; a null reader skips the whole block and
            // leaves the public fields unset.
            SqlDataReader BstReader = myPer.System_Parameter_Title(BstClassID.ToString());
            if (BstReader != null)
            {
                // When the site is flagged closed, the stored closing message replaces the page
                // and the request ends.
                if (BstReader["WebState"].ToString() == "False")
                {
                    Response.Write(BstReader["CloseInfo"].ToString());
                    BstReader.Close();
                    Response.End();
                }
                pub_WebName = BstReader["WebName"].ToString();
                pub_WebDomain = BstReader["WebDomain"].ToString();
                BstReader.Close();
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        //查询简历信息
        private void GetResInfo()
        {
            string strSql;
            string Resid = "";

            // Repeats the session check because this method returns quietly instead of alerting.
            if (Session["Comid"] == null || Session["comUsername"] == null) return;

            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();

            int flag = 1;
            
            if (Request.Params["Resid"]!=null)
            {
                if (Request.Params["Resid"].ToString()!="")
                    Resid = Bst_Pub.ReplaceString(Request.Params["Resid"].ToString());
                else
                    flag = 0;
            }
            else
                flag = 0;
                

            // Only returns, so GetDBInfo still runs and the page still renders behind the alert.
            if (flag == 0)
            {
                Response.Write("<script>alert('请选择简历！');window.close();</script>");
                return;
            }

            // A non-numeric first id becomes "0", which keeps the "(r.Resid=" clause well-formed;
            // "abc,7" becomes "(r.Resid=0 or r.Resid=7)".
            string FirstResid = Resid.Split(',')[0].ToString();
            if (!Bst_Pub.IsNumeric(FirstResid))
                FirstResid = "0";

            strSql = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
            strSql = strSql + " And (r.Resid=" + FirstResid;
            // Later ids that are not numeric are dropped, so "12,x,15" yields "(r.Resid=12 or
            // r.Resid=15)"; only resumes with Flag=1 are returned.
            for (int i = 1; i < Resid.Split(',').Length; i++)
                if (Bst_Pub.IsNumeric(Resid.Split(',')[i].ToString()))
                    strSql = strSql + " or r.Resid=" + Resid.Split(',')[i].ToString();
            strSql = strSql + ") Order By r.UpdateDate Desc";

            SqlDataReader MyReader = Bst_DB.ReaderRows(strSql);
            while (MyReader.Read())
            {
                chk_Resume.Items.Add(new ListItem(MyReader["Realname"].ToString(), MyReader["Resid"].ToString()));
                // Every listed resume starts checked, so submitting without changes files all of
                // them.
                chk_Resume.Items[chk_Resume.Items.Count-1].Selected = true;
            }
            MyReader.Close();

        }

        //查询人才库类别
        private void GetDBInfo()
        {

            if (Session["Comid"] == null || Session["comUsername"] == null) return;

            string strSql;
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            // Lists only this company's categories, in ascending Cid order; the value is Cid,
            // which btn_Submit_Click later writes as Classid.
            strSql = "Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid=" + Comid + " Order By Cid Asc";

            SqlDataReader MyReader = Bst_DB.ReaderRows(strSql);
            while (MyReader.Read())
                ddl_DbClass.Items.Add(new ListItem(MyReader["ClassName"].ToString(), MyReader["Cid"].ToString()));
            MyReader.Close();

        }

        //提交
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string strClass;
            string strSql;
            string Comid;
            string Username;
            string Resid = "";
            string Perid;

            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Write("<script>alert('请先登录到网站在进行该操作！');window.close();</script>");
                return;
            }
            Comid = Session["Comid"].ToString();
            Username = Session["comUsername"].ToString();

            int flag = 0;
            // Builds the id list with a leading comma, e.g. checked values 5 and 9 give ",5,9",
            // trimmed to "5,9" below.
            for (int i = 0; i < chk_Resume.Items.Count; i++)
            {
                if (chk_Resume.Items[i].Selected)
                {
                    Resid = Resid + "," + chk_Resume.Items[i].Value.ToString();
                    flag = 1;
                }
            }

            if (flag == 0)
            {
                Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                return;
            }

            if (Resid.Length > 0)
                Resid = Resid.Substring(1);
            strClass = Bst_Pub.ReplaceString(ddl_DbClass.SelectedValue.ToString());
            // An empty category value passes this check; only a non-empty, non-numeric value is
            // rejected.
            if (strClass != "" && !Bst_Pub.IsNumeric(strClass))
            {
                Response.Write("<script>alert('请选择人才库类别！');history.back(-1);</script>");
                return;
            }

            // Same first-id fallback and filtering as GetResInfo, with each id trimmed first.
            string FirstResid = Resid.Split(',')[0].ToString().Trim();
            if (!Bst_Pub.IsNumeric(FirstResid))
                FirstResid = "0";
           
            strSql = "Select r.Resid,r.Perid From [bst_Person_Resume] As r Where r.Flag=1 ";
            strSql = strSql + " And (r.Resid=" + FirstResid;
            for (int i = 1; i < Resid.Split(',').Length; i++)
                if (Bst_Pub.IsNumeric(Resid.Split(',')[i].ToString().Trim()))
                    strSql = strSql + " or r.Resid=" + Resid.Split(',')[i].ToString().Trim();
            strSql = strSql + ")";

            SqlDataReader MyReader = Bst_DB.ReaderRows(strSql);
            while (MyReader.Read())
            {
                // Overwriting Resid is harmless here because the id list was already folded into
                // strSql before the loop.
                Resid = MyReader["Resid"].ToString();
                Perid = MyReader["Perid"].ToString();

                strSql = "Select Mid,UpdateDate From [bst_Company_ResumeDatabase] Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid.ToString();
                // An existing entry for this company, person and resume gets the new category and
                // a fresh date; otherwise a new entry is added with the trailing "0" argument.
                if (Bst_DB.ReaderFlag(strSql) == true)
                {
                    strSql = "Update [bst_Company_ResumeDatabase] Set Classid=" + strClass + ",UpdateDate=Getdate() Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid.ToString();
                    Bst_DB.UpdateData(strSql);
                }
                else
                    Bst_CompanyDB.Company_ResumeDatabase_Add(Comid, Username, Perid, Resid, strClass, "0");
            }

            MyReader.Close();
            // The success alert follows the loop whatever number of rows matched, including none.
            Response.Write("<script>alert('加入人才库操作成功！');window.close();</script>");
        }
    }
}
