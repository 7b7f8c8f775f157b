/*
 * Lists information records found by type, publish date and keyword for the signed-in user's
 * Subid, fifteen rows per page, and applies batch actions to the rows the user ticks. Page_Load
 * checks the session through TestLogin on every request, including postbacks, and binds the grid
 * only on the first GET. Filters and page number travel in the query string. Each button handler
 * rereads them from the request, acts on checked rows, then redirects to the same path with the
 * same filters and page, so the grid is rebuilt by a fresh GET rather than rebound on the
 * postback.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using DranoVio.Components;

    public class Info_Search_Result : Page 
    {
        protected DataGrid grd_Information;
        protected Label lbl_Page;
        protected HyperLink hyl_First,hyl_Prev,hyl_Next,hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Flag,btn_NoFlag;
        protected Button btn_Commend,btn_Hot;
        protected Button btn_Delete;

        /// <summary>
        /// Set from Session["Subid"] on every load and passed to the search as its last argument,
        /// so results depend on the session, not the URL.
        /// </summary>
        public string pub_Subid;
        Publics myPub = new Publics(); 
        Offices offices = new Offices(); 
        Database ReaderSql = new Database(); 
        InfoDB myInfoDB = new InfoDB(); 

        #region 系统生成代码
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the ToString on the next
            // line is not reached when Subid is missing.
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString(); //当前用户类别

            // Runs before any button handler, because Page_Load fires before postback events; a
            // failed check redirects and the handler never runs.
            TestLogin();
            // On postback the grid items, checkboxes and DataKeys come back from view state, which
            // the batch handlers read before they redirect.
            if (!Page.IsPostBack)
            {
                Banding_Information();

                // Returning false from the confirm dialog cancels the postback, so no delete
                // handler runs.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');"); 
            }
        }

        private void TestLogin()
        {
            // Both session values must be present, and offices.System_Subweb_Valid must accept the
            // pair; anything else goes to Login.aspx.
            if(Session["SuperName"]!=null && Session["Subid"]!=null)
            {
                string v_SuperName = Session["SuperName"].ToString();
                string v_Subid = Session["Subid"].ToString();
                
                if (offices.System_Subweb_Valid(v_SuperName,v_Subid)==false) 
                {
                    Response.Redirect("Login.aspx");
                }
                else
                {	
                }
            }
            else
            {
                Response.Redirect("Login.aspx"); 
            }
        }

		
		#region 资讯列表
        private void Banding_Information()
        {
            string v_Subid = pub_Subid;
			// Defaults are used when a parameter is absent or, for Typeid and PublishDate, not
			// numeric.
			string v_Typeid = "1000";
			string v_PublishDate = "0";
            string v_Key = "";
			
            if( Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()) )
                    v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if( Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()) )
                    v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            // Key gets no numeric check, only ReplaceString, and is URL-encoded wherever it is put
            // back into a link.
            if( Request.Params["Key"] != null) 
                    v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

            DataView myDataView =  myInfoDB.Information_Base_Search(v_Typeid,v_PublishDate,v_Key,v_Subid); 

            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = myDataView;
            objPds.AllowPaging = true;
            // This 15 must match the 15 in Information_ItemDataBound, or row numbers will drift
            // from the real positions.
            objPds.PageSize = 15;
									
			// Despite its name this holds the current 1-based page. A PageNo that is not numeric
			// or lies outside 1..PageCount leaves it at 1. For example, 40 rows give PageCount 3,
			// so PageNo=2 is kept and PageNo=5 shows page 1.
			int v_TotalPage = 1;
			if( Request.Params["PageNo"] != null)
			{
				string v_PageNo = myPub.ReplaceString(Request.Params["PageNo"].ToString());
				if( myPub.IsNumeric(v_PageNo)==true && Convert.ToInt32(v_PageNo)>=1 && Convert.ToInt32(v_PageNo)<=objPds.PageCount )
                    v_TotalPage = Convert.ToInt32(v_PageNo);
			}
			// PagedDataSource pages are zero-based, hence the minus one.
			objPds.CurrentPageIndex = v_TotalPage-1;

            lbl_Page.Text = "共<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + v_TotalPage + "</font>页";
            // Written before DataBind below, because Information_ItemDataBound reads this box to
            // number rows; the batch handlers also reuse it as the page to return to.
            txt_PageNo.Text = v_TotalPage.ToString();
            // On the first page, First and Prev get no NavigateUrl and turn gray, so they render
            // without a target. Otherwise each link rebuilds the full filter query with a new
            // PageNo.
            if (objPds.IsFirstPage==false)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo=1";
                hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+Convert.ToString(v_TotalPage-1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor = Color.Gray;
            }

            // Same rule for the last page. A single page is both first and last, so all four links
            // are grayed.
            if (objPds.IsLastPage==false)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+Convert.ToString(v_TotalPage+1);
                hyl_Last.NavigateUrl  = Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+objPds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = Color.Gray;
                hyl_Last.ForeColor = Color.Gray;
            }

            // Binding the paged source puts only the current page's rows in the grid. DataKeys and
            // Items therefore cover that page alone.
            grd_Information.DataSource = objPds;
            grd_Information.DataBind();

            // The view is disposed once binding has copied its rows into the grid.
            myDataView.Dispose();
        
        }
		
		//资讯绑定
		protected void Information_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are changed.
			if (e.Item.ItemIndex >= 0)
			{
				int v_PageNo = 1;
				// Falls back to page 1 if the box is not numeric. Example: page 3 and ItemIndex 4
				// give (3-1)*15+4+1 = 35.
				if( myPub.IsNumeric(txt_PageNo.Text.ToString())==true )
					v_PageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

				e.Item.Cells[0].Text = Convert.ToString((v_PageNo-1) * 15 + e.Item.ItemIndex + 1) ;
				
				// Columns 4 and 5 show a check mark for "1" and nothing otherwise. Column 6 shows
				// a check mark for "1" and a red cross for any other value.
				if( e.Item.Cells[4].Text == "1")
					e.Item.Cells[4].Text = "√";
				else
					e.Item.Cells[4].Text = "";

				if( e.Item.Cells[5].Text == "1")
					e.Item.Cells[5].Text = "√";
				else
					e.Item.Cells[5].Text = "";

				if( e.Item.Cells[6].Text == "1")
					e.Item.Cells[6].Text = "√";
				else
				{
					e.Item.Cells[6].Text = "×";
					e.Item.Cells[6].ForeColor = Color.Red;
				}
			}
		}
		
		//跳转至指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The filters are rebuilt from the current request, so the jump keeps the type, date
			// and keyword in effect.
			string v_Typeid = "1000";
			string v_PublishDate = "0";
			string v_Key = "";
		
			if( Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()) )
				v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

			if( Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()) )
				v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

			if( Request.Params["Key"] != null) 
				v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());
				
			// The typed page is not range-checked here. Banding_Information falls back to page 1
			// after the redirect if it is invalid.
			string v_PageNo = myPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+v_PageNo.ToString());
		}
		
		//批量删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
            string v_Typeid = "1000";
			string v_PublishDate = "0";
			string v_Key = "";
		
            if( Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()) )
                    v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if( Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()) )
                    v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            if( Request.Params["Key"] != null) 
                    v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

			// DataKeys[i] and Items[i] refer to the same row, so each key belongs to the checkbox
			// read beside it. Only rows on the displayed page can be acted on.
			int i,v_Nid;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				v_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);
				
				// The cast expects every data row to contain a CheckBox with ID chk_Nid.
				chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
                if (chk_Nid.Checked==true)
                    myInfoDB.Information_Base_Delete(v_Nid.ToString());

			}

			// Returns to the same page number. If deletions leave fewer pages than that, the range
			// check in Banding_Information shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+txt_PageNo.Text.ToString());		
		}

		//批量设定头条
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
            string v_Typeid = "1000";
			string v_PublishDate = "0";
			string v_Key = "";
		
			if( Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()) )
                    v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if( Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()) )
                    v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            if( Request.Params["Key"] != null) 
                    v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

			int i,v_Nid;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				v_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);
				
				chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
                if (chk_Nid.Checked==true)
                    myInfoDB.Information_Base_Flag(v_Nid.ToString(),"1");
			}

            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+txt_PageNo.Text.ToString());		
		}
		
        //批量取消头条
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            string v_Typeid = "1000";
			string v_PublishDate = "0";
			string v_Key = "";
		
			if( Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()) )
                    v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if( Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()) )
                    v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            if( Request.Params["Key"] != null) 
                    v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

			int i,v_Nid;
			CheckBox chk_Nid;
			for (i=0;i<grd_Information.Items.Count;i++)
			{
				v_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);
				
				chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
                if(chk_Nid.Checked==true)
                    myInfoDB.Information_Base_Flag(v_Nid.ToString(),"0");
            }

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Typeid="+v_Typeid+"&PublishDate="+v_PublishDate+"&Key="+Server.UrlEncode(v_Key)+"&PageNo="+txt_PageNo.Text.ToString());		
        }

        //批量设定推荐
        protected void btn_Commend_Click(object sender, System.EventArgs e)
        {
            string v_Typeid = "1000";
            string v_PublishDate = "0";
            string v_Key = "";

            if (Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()))
                v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if (Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()))
                v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            if (Request.Params["Key"] != null)
                v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

            int i, v_Nid;
            CheckBox chk_Nid;
            for (i = 0; i < grd_Information.Items.Count; i++)
            {
                v_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);

                chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
                if (chk_Nid.Checked == true)
                    myInfoDB.Information_Base_CommendUpdate(v_Nid.ToString(), "1");
            }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Typeid=" + v_Typeid + "&PublishDate=" + v_PublishDate + "&Key=" + Server.UrlEncode(v_Key) + "&PageNo=" + txt_PageNo.Text.ToString());
        }

        //批量设定点击率最高
        protected void btn_Hot_Click(object sender, System.EventArgs e)
        {
            string v_Typeid = "1000";
            string v_PublishDate = "0";
            string v_Key = "";

            if (Request.Params["Typeid"] != null && myPub.IsNumeric(Request.Params["Typeid"].ToString()))
                v_Typeid = myPub.ReplaceString(Request.Params["Typeid"].ToString());

            if (Request.Params["PublishDate"] != null && myPub.IsNumeric(Request.Params["PublishDate"].ToString()))
                v_PublishDate = myPub.ReplaceString(Request.Params["PublishDate"].ToString());

            if (Request.Params["Key"] != null)
                v_Key = myPub.ReplaceString(Request.Params["Key"].ToString());

            int i, v_Nid;
            CheckBox chk_Nid;
            for (i = 0; i < grd_Information.Items.Count; i++)
            {
                v_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);

                chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
                if (chk_Nid.Checked==true)
                    myInfoDB.Information_Base_HotUpdate(v_Nid.ToString(), "1");
            }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Typeid=" + v_Typeid + "&PublishDate=" + v_PublishDate + "&Key=" + Server.UrlEncode(v_Key) + "&PageNo=" + txt_PageNo.Text.ToString());
        }
		#endregion
		
	}
}
