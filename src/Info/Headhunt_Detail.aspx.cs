/*
 * Shows a single entry chosen by the Newid query value, with the 1005 category drop-down, hot list
 * and recommended list beside it. Page_Load calls Info_Param first, which may end the response
 * when the site is closed. Info_Title then looks up the entry. When a row is found, it raises the
 * Hits count and binds the detail. When none is found, it redirects to the error page, so the side
 * lists are not bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using DranoVio.Components;

namespace DranoVio.Info
{
    ///<summary>
    ///Headhunt_Detail 的摘要说明
    ///</summary>
    public class Headhunt_Detail : System.Web.UI.Page
    {
        protected DropDownList ddl_Classid;
        protected DataList lit_Info_Hot;
        protected DataList lit_Info_Best;
        protected DataList lit_Detail;

        public string pub_WebName;
        public string pub_Title;

        private Publics MyPage = new Publics();
        private InfoDB MyInfo = new InfoDB();
        private Database MyData = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Info_Title runs before the side lists, so a missing entry redirects before they
                // are queried.
                Info_Param();
                Info_Title();
                Classid_DataBind();
                Information_Hot();
                Information_Best();
            }
        }

        private void Info_Param()
        {
            int Rid = 0;
            // Local Systems object; it hides the Publics field MyPage only inside this method.
            Systems MyPage = new Systems();
            SqlDataReader MyRead = MyPage.System_Parameter_Title(Rid.ToString());
            if (MyRead != null)
            {
                // WebState "False" writes CloseInfo and Response.End stops all further work.
                if (MyRead["WebState"].ToString() == "False")
                {
                    Response.Write(MyRead["CloseInfo"].ToString());
                    MyRead.Close();
                    Response.End();
                }

                pub_WebName = MyRead["WebName"].ToString();
                MyRead.Close();
            }
        }

        protected override void OnInit(EventArgs e)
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

        #region (名称读取--Info_Title)

        private void Info_Title()
        {
            string StrTemp;

            string Condition = "0";
            // Newid falls back to "0" when missing or not numeric.
            if (Request.Params["Newid"] != null)
            {
                if (MyPage.IsNumeric(Request.Params["Newid"].ToString()) == true)
                {
                    Condition = MyPage.ReplaceString(Request.Params["Newid"].ToString());
                }
            }

            StrTemp = "Select Title From [bst_Information_Base] Where Nid=" + Condition.ToString();
            SqlDataReader MyRead = MyData.ReaderRow(StrTemp);
            if (MyRead != null)
            {
                // Each first-request view of a found entry adds one to Hits before its detail is
                // bound.
                pub_Title = MyRead["Title"].ToString();
                StrTemp = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + Condition.ToString();
                MyData.UpdateData(StrTemp);
                Information_Detail(Condition);
                MyRead.Close();
            }
            else
            {
                // No row for this Nid sends the user to the shared error page, with PrevUrl
                // pointing back to Headhunt.aspx.
                Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Headhunt.aspx");
                Response.End();
            }
        }

        #endregion

        #region (信息明细--Information_Detail)

        private void Information_Detail(string Condition)
        {
            DataView MyView = MyInfo.Information_Detail(Condition);
            lit_Detail.DataSource = MyView;
            lit_Detail.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (下拉列表--Classid_DataBind)

        private void Classid_DataBind()
        {
            string StrTemp;
            string Comeback = "1005";

            // The drop-down takes the children of 1005, ordered by Orderid, with Mid as value.
            StrTemp = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + Comeback + " Order By Orderid Asc";
            SqlDataReader MyRead = MyData.ReaderRows(StrTemp);
            while (MyRead.Read())
            {
                ddl_Classid.Items.Add(new ListItem(MyRead["TypeName"].ToString(), MyRead["Mid"].ToString()));
            }
            MyRead.Close();
        }

        #endregion

        #region (热点信息--Information_Hot)

        private void Information_Hot()
        {
            string Columns = "0";
            string Comeback = "1005";
            DataView MyView = MyInfo.Information_Hot(Comeback, Columns);
            lit_Info_Hot.DataSource = MyView;
            lit_Info_Hot.DataBind();
            MyView.Dispose();
        }

        #endregion

        #region (精品推荐--Information_Best)

        private void Information_Best()
        {
            string Columns = "0";
            string Comeback = "1005";
            // Recommended entries come from InfoDB.Information_Best for the same 1005 parent, and
            // the view is disposed after binding.
            DataView MyView = MyInfo.Information_Best(Comeback, Columns);
            lit_Info_Best.DataSource = MyView;
            lit_Info_Best.DataBind();
            MyView.Dispose();
        }

        #endregion
    }
}
