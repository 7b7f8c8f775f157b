/*
 * Lists the saved searchers of the logged-in person and lets them delete one. On first load,
 * Page_Load checks the session login, runs the site-state check in Web_Load and binds the list
 * through Grid_data. Searcher_ItemCommand handles Delete by removing the row, recounting
 * SearcherNum on the account and rebinding. Both Perid and perUsername must be in session, or each
 * entry point redirects to the login page with this page's path as Prevurl.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Config;

namespace DranoVio.Person
{
	public class Per_Searcher : System.Web.UI.Page
	{

		#region 页面加载事件
		/// <summary>
		/// The login check comes first; Response.Redirect ends the request, so an anonymous visitor
		/// never reaches the data access.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!Page.IsPostBack)
            {
                //判断用户是否已经登录系统
                CheckUserLogin();
                Web_Load();
                Grid_data();
            }
		}
		#endregion   

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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

        #region 网站参数
        public string pub_WebName ; 
        /// <summary>
        /// When WebState reads "False", the close message is written and Response.End stops the
        /// request before the list is bound.
        /// </summary>
        public void Web_Load()
        {
            int _Paraid = 0;
            Systems bc_system = new Systems();
            SqlDataReader dr;
            dr = bc_system.System_Parameter_Title(_Paraid.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False") { Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End(); }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }          
        }
        #endregion


        #region 公共函数
        Database bcdatabase = new Database();
        PersonDB bcperson = new PersonDB();

        #endregion

        #region 会员登录验证
        public void CheckUserLogin()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }
        #endregion


        #region 搜索器列表
        protected System.Web.UI.WebControls.DataList lit_Searcher;

        /// <summary>
        /// 获取列表数据
        /// </summary>
        public void Grid_data()
        {
            // The check is repeated here because Grid_data is also called from
            // Searcher_ItemCommand. The redirect ends the request before Session values are
            // dereferenced.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string _Perid = Session["Perid"].ToString();
            string _Perusername = Session["perUsername"].ToString();
            DataView data = bcperson.Person_Searcher_List(_Perid, _Perusername);
            lit_Searcher.DataSource = data;
            lit_Searcher.DataBind();
            data.Dispose();
        }

        /// <summary>
        /// Numbers rows from ItemIndex+1 and adds a confirm prompt to each delete button. Column 4
        /// equal to "1" shows a green tick; any other value shows a grey dash.
        /// </summary>
        protected void Searcher_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");//序号
                Label lbl_Agent = (Label)e.Item.FindControl("lbl_Agent");//邮件订阅
                LinkButton lbt_Delete = (LinkButton)e.Item.FindControl("btn_Delete");//确认删除
                lbt_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？')");
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);

                string _Agent = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                if (_Agent == "1")
                {
                    lbl_Agent.Text = "√";
                    lbl_Agent.ForeColor = System.Drawing.Color.Green;
                }
                else  
                {
                    lbl_Agent.Text = "-";
                    lbl_Agent.ForeColor = System.Drawing.Color.Gray;
                }
            }
        }
        #endregion
        
        
        #region 绑定搜索器列表删除事件
        protected void Searcher_ItemCommand(object sender, DataListCommandEventArgs e)
        {
            //判断用户是否已经登录系统
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string _Sql;
            string _Perid = Session["Perid"].ToString();
            // Single quotes are doubled because the username is placed inside SQL string literals
            // below.
            string _Perusername = Session["perUsername"].ToString().Replace("'", "''");
            // The row's key comes from the DataList's DataKeys at the clicked item's index.
            string _Mid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);
            switch (e.CommandName.ToString())
            {
                case "Delete":
                    // Perid and Username are matched as well as Mid, so the delete only hits the
                    // current person's row.
                    _Sql = "Delete [bst_Person_Searcher] Where Perid=" + _Perid + " And Username='" + _Perusername + "' And Mid=" + _Mid;
                    bcdatabase.UpdateData(_Sql);
                    // The delete runs first, then SearcherNum is recomputed from the rows that
                    // remain, so the stored count matches the table.
                    _Sql = "Update [bst_Person_Account] Set SearcherNum=(Select Count(Mid) From [bst_Person_Searcher] Where Perid=" + _Perid + " And Username='" + _Perusername.ToString() + "') Where Perid=" + _Perid + " And Username='" + _Perusername + "'";
                    bcdatabase.UpdateData(_Sql);
                    break;
            }
            // The list is rebound after every command so the deleted row disappears.
            Grid_data();
        }
        #endregion

	}
}
