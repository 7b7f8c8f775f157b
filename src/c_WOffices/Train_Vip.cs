/*
 * Lists the training accounts that offices.Offices_Train_Vip returns for the session Subid,
 * fifteen per page, and runs bulk actions on the rows ticked in the grid. The grid is bound only
 * on first load. Page changes go through a PageNo query parameter, which Train_Dataload checks and
 * copies into txt_PageNo. TrainList_ItemDataBound fills in each row's running number, lesson count
 * and status. The action buttons read the grid restored from ViewState, walking Items and DataKeys
 * by the same index. They then either update or delete the ticked accounts and reload the same
 * page, or pass the ticked ids to Train_Password.aspx or Train_SendMail.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;

namespace DranoVio.c_WOffices
{
	public class Train_Vip : System.Web.UI.Page
	{
        protected Label                          lbl_Page;
        protected HyperLink                      hyl_First;
        protected HyperLink                      hyl_Prev;
        protected HyperLink                      hyl_Next;
        protected HyperLink                      hyl_Last;
        protected TextBox                        txt_PageNo;
        protected Button                         btn_GoPage;
        protected Button                         btn_Delete;
        protected Button                         btn_SendMail;
        protected Button                         btn_NoVip;
        protected Button                         btn_Password;
        /// <summary>
        /// Bound on first load only; on postback its rows, checkboxes and DataKeys come back from
        /// ViewState, and the handlers treat each DataKey as that row's Traid.
        /// </summary>
        protected DataGrid                       grd_TrainList;

        DranoVio.Components.Publics             publics = new DranoVio.Components.Publics();
        DranoVio.Components.Offices             offices = new DranoVio.Components.Offices();		
        DranoVio.Components.Systems             systems = new DranoVio.Components.Systems();
        DranoVio.Components.Database            database = new DranoVio.Components.Database();
        DranoVio.Components.TrainDB             trainDB = new DranoVio.Components.TrainDB();

        /// <summary>
        /// Session Subid, passed to Offices_Train_Vip to choose the listed rows.
        /// </summary>
        public string pub_Subid;

		/// <summary>
		/// A postback skips Train_Dataload, so the button handlers work on the grid as it was
		/// restored, not on a fresh query.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 验证是否正确登录
            if ( Session["Subid"] == null ) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            // 验证是否正确登录
            CheckLogin();
            if ( Page.IsPostBack == false )
            {
                // 加载培训机构信息
                Train_Dataload();

                // 取消确认
                btn_NoVip.Attributes.Add("onclick","return confirm('确认取消选中会员的收费资格？');");
                // A false answer to the browser confirm cancels the postback, so these two bulk
                // actions need a yes before they reach the server.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
		}

        private void CheckLogin()
        {
            // Needs both SuperName and Subid in session and a yes from
            // offices.System_Subweb_Valid; otherwise it redirects to Login.aspx.
            if ( Session["SuperName"] != null && Session["Subid"] != null )
            {
                // 取出服务中心登录用户
                string pub_Admin_Super = Session["SuperName"].ToString();
                string pub_Subweb_Admin = Session["Subid"].ToString();

                // 验证登录用户身份是否合法
                if ( !offices.System_Subweb_Valid(pub_Admin_Super,pub_Subweb_Admin) )
                {
		            Response.Redirect("Login.aspx");
                }
            }
            else Response.Redirect("Login.aspx");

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

        #region 加载会员信息
        /********************************************************/
        //　作　用：加载会员信息
        /********************************************************/
        private void Train_Dataload()
        {
            string pub_Admin = pub_Subid;
            DataView objDataView;

            objDataView = offices.Offices_Train_Vip(pub_Admin);
            PagedDataSource mypagedDs = new PagedDataSource();
            mypagedDs.DataSource = objDataView;
            mypagedDs.AllowPaging=true;
            // The page size of 15 has to equal the 15 used for row numbers in
            // TrainList_ItemDataBound.
            mypagedDs.PageSize=15;
            int intPageNo=1;

            if ( Request.Params["PageNo"] != null ) 
            { 
                string ls_Tmp = publics.ReplaceString(Request.Params["PageNo"].ToString());
                // PageNo is accepted only if it is numeric and within 1..PageCount; otherwise page
                // 1 is shown. For example, 31 rows give 3 pages, so PageNo=4 or PageNo=x both show
                // page 1.
                if (publics.IsNumeric(ls_Tmp) == true && System.Convert.ToInt32(ls_Tmp) >=1 && System.Convert.ToInt32(ls_Tmp) <= mypagedDs.PageCount) 
                { intPageNo = System.Convert.ToInt32(ls_Tmp); } 
            }
            // CurrentPageIndex is zero-based, so page n sets index n-1.
            mypagedDs.CurrentPageIndex = intPageNo - 1;
            lbl_Page.Text = "共<font color=#ff0000>" + objDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + mypagedDs.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPageNo + "</font>页";
            // txt_PageNo carries the current page to ItemDataBound and to the redirects after each
            // action.
            txt_PageNo.Text=intPageNo.ToString();

            // On the first page, First and Prev get no URL and are greyed; otherwise they point to
            // page 1 and page n-1 of this same path.
            if ( ! mypagedDs.IsFirstPage )
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPageNo - 1);
            }
            else
            { 
                hyl_First.ForeColor = Color.Gray ; 
                hyl_Prev.ForeColor = Color.Gray ; 
            }
            
            // On the last page, Next and Last are greyed without a URL; otherwise they point to
            // page n+1 and to PageCount.
            if ( ! mypagedDs.IsLastPage )
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPageNo + 1);

                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + mypagedDs.PageCount;
            }
            else
            { 
                hyl_Next.ForeColor = Color.Gray ; 
                hyl_Last.ForeColor = Color.Gray ; 
            }

            grd_TrainList.DataSource = mypagedDs;
            grd_TrainList.DataBind();
            
            objDataView.Dispose(); 
        }
        #endregion

        #region 加载机构列表

        protected void TrainList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer rows, so only data rows are filled.
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl_LessonCount = (Label)e.Item.FindControl("lbl_LessonCount");
				// Values are read by column position: 0 is used as Traid, 5 as ls_EndDate and 6 as
				// ls_BeginDate, so the column order of Offices_Train_Vip's result must stay fixed.
				string ls_Traid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string ls_EndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string ls_BeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				string ls_Qty;
				int tmpi=1;

				if (publics.IsNumeric(txt_PageNo.Text.ToString()))
				{ 
					tmpi = System.Convert.ToInt32(txt_PageNo.Text.ToString()); 
				} 

				// Running number across pages: page 3, row index 4 gives (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = System.Convert.ToString((tmpi-1) * 15 + e.Item.ItemIndex + 1);

                // Counts the account's lessons. A count of zero is shown as plain text; any other
                // count becomes a link to Train_Lesson_User.aspx for that Traid.
                string strsql = "Select Count(*) From [bst_Train_Lesson] Where Traid=" + ls_Traid.ToString();

                SqlDataReader objReader_Tmp = database.ReaderRow(strsql);
                if ( objReader_Tmp != null ) 
                { 
                    ls_Qty = objReader_Tmp.GetValue(0).ToString(); 

                    if (ls_Qty == "0")
                    {
                        lbl_LessonCount.Text=ls_Qty ;
                    }
                    else 
                    {
                        lbl_LessonCount.Text="<a href=Train_Lesson_User.aspx?Traid=" + ls_Traid + " class=uline>" + ls_Qty + "</a>";
                    }
                }
                objReader_Tmp.Close();

				// Cell 7 shows the normal status only when the column-5 date is on or before today
				// and the column-6 date is on or after today. Every other case shows the expired
				// status in red.
				if (System.Convert.ToDateTime(ls_EndDate).Date <= System.DateTime.Now.Date )
				{
					if (System.Convert.ToDateTime(ls_BeginDate).Date >= System.DateTime.Now.Date )
					{
						e.Item.Cells[7].Text="正常";
						return;
					}
					else
					{
						e.Item.Cells[7].Text="过期";
						e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
					}				
				}
				else
				{
					e.Item.Cells[7].Text="过期";
					e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
				}

			}
		}

        #endregion

        #region 转到页面
        /********************************************************/
        //　作　用：转到页面
        /********************************************************/
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
            // The typed page is passed on unchecked here; on the next request Train_Dataload falls
            // back to page 1 for anything non-numeric or out of range.
            string ls_PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ls_PageNo.ToString());
		}
        #endregion

        #region 取消选中的会员的收费资格
        /********************************************************/
        //　作　用：取消选中的会员的收费资格
        /********************************************************/
		protected void btn_NoVip_Click(object sender, System.EventArgs e)
		{
            // These defaults apply when Train_Service_Read returns no row for level 1: unit month,
            // 2 terms, no lessons and an empty setting. A row that is read replaces all four.
            string s_TermUnit = "month";
            string myUserSetting = "";
            int myUserLevel = 1;
            int myTerms = 2;
            int myLessonNum=0;
			string ls_Tsql;

            // 取出!vip的配置参数
            SqlDataReader objReader_Tmp = trainDB.Train_Service_Read(myUserLevel.ToString());
            if ( objReader_Tmp.Read() )
            {
                myUserSetting = objReader_Tmp["Setting"].ToString();
                myTerms = System.Convert.ToInt32(objReader_Tmp["Terms"].ToString());
                s_TermUnit = objReader_Tmp["TermUnit"].ToString();
                myLessonNum = System.Convert.ToInt32(objReader_Tmp["LessonNum"].ToString());
            }
            objReader_Tmp.Close();
			
            // Grid rows and DataKeys share an index, and both come from ViewState, so the ticks
            // refer to the page the user saw.
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
			{
                int ls_Userid = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");

				if (chk_Traid.Checked == true)
				{
					ls_Tsql = "Select UserLevel From [bst_Train_Account] Where Traid=" + ls_Userid.ToString();

					objReader_Tmp = database.ReaderRow(ls_Tsql);
					// The update runs only when ReaderRow finds the account. It sets level 1 and
					// restarts the term from now: with the defaults, EndDate becomes
					// DateAdd(month,2,Getdate()), two months ahead. s_TermUnit is placed in the
					// query as the DateAdd datepart, so the stored unit must be one SQL Server
					// accepts.
					if ( objReader_Tmp != null ) 
					{
						ls_Tsql = "Update [bst_Train_Account] Set UserLevel=" + myUserLevel.ToString() + ",UserSetting='" + myUserSetting + "',BeginDate=Getdate(),EndDate=DateAdd(" + s_TermUnit + "," + myTerms.ToString() + ",Getdate()),LessonNum=" + myLessonNum.ToString() + " Where Traid=" + ls_Userid.ToString();
						database.UpdateData(ls_Tsql);
					}
					if (objReader_Tmp != null) objReader_Tmp.Close();
				}
			}

            // Reloads the list on the page the user was viewing.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

        #region 设置密码
        /********************************************************/
        //　作　用：设置密码
        /********************************************************/
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			// Joins the ticked Traids: keys 5 and 9 give ",5,9", which is trimmed to "5,9". With
			// none ticked, an alert goes back a page and no redirect happens.
			string ls_Param = "";
            int i,vTraid;

			for (i = 0; i < grd_TrainList.Items.Count; i++)
			{
                vTraid = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_Traid.Checked == true) ls_Param = ls_Param + "," + vTraid.ToString();
            }
			if (ls_Param.Length > 0) ls_Param = ls_Param.Substring(1);
            else 
            {
                Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
                return;
            }

			// The PrevUrl value is not encoded, so its own "?PageNo=" stays inside it while
			// "&Param=" starts a separate parameter. For page 3, the target therefore reads
			// PrevUrl=<path>?PageNo=3 and Param=5,9.
			Response.Redirect("Train_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + ls_Param);	
		}
        #endregion

        #region 发送邮件
        /********************************************************/
        //　作　用：发送邮件
        /********************************************************/
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			// Builds the same comma list as btn_Password_Click and hands it to Train_SendMail.aspx
			// with the same PrevUrl layout.
			string ls_Param = "";
            int i,ls_Userid;

			for (i = 0; i < grd_TrainList.Items.Count; i++)
			{
                ls_Userid = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_Traid.Checked == true) ls_Param = ls_Param + "," + ls_Userid.ToString();
            }
			if (ls_Param.Length > 0) ls_Param = ls_Param.Substring(1);
            else 
            {
                Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
                return;
            }

			Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + ls_Param);	
		}
        #endregion

        #region 删除用户
        /********************************************************/
        //　作　用：删除记录
        /********************************************************/
        protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
            // Each ticked row's key goes to offices.Offices_Train_Delete one at a time, and then
            // the same page number is reloaded. The request only arrives after the browser confirm
            // added in Page_Load was accepted.
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
			{
                int ls_Subid = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");

				if (chk_Traid.Checked == true)
				{
                    offices.Offices_Train_Delete(ls_Subid.ToString());
                }
            }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

  }
}
