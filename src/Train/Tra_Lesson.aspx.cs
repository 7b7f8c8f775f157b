/*
 * Lists the signed-in training account's lessons in a paged DataList and lets the user delete the
 * ticked ones. On first load the page checks the session and reads the site settings, stopping
 * with the closure text if the site is switched off. It then binds one page of up to 20 lessons,
 * chosen by the PageNo query value, and the pager links carry that value back as plain GET links.
 * Lesson_ItemDataBound fills each data row's property text and approval mark. The delete button
 * walks the rows, deletes the checked ones by data key and reloads the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Lesson : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, filled by GetWeb_Information on first load only.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
	    protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Lesson;

		Publics publics = new Publics();
		TrainDB traindb = new TrainDB();
        Database data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
                Validate_User();
                GetWeb_Information();
				Check_Lesson();
				// Returning false from the confirm dialog cancels the postback, so nothing is
				// deleted.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
			}
		}

        #region "【验证用户是否登录】"
        /// <summary>
        /// Response.Redirect ends the response, so a visitor without both session keys never
        /// reaches the settings read or the list binding.
        /// </summary>
        private void Validate_User()
        {
            //验证用户是否已登陆
            if ((Session["Traid"] == null) || (Session["traUsername"] == null))
                Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        #region "【读取系统网站设置信息】"
        void GetWeb_Information()
        {
            DranoVio.Components.Systems aspxrs = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader rst;

            int RecordID = 0;
            // Settings come from parameter record 0; if no reader comes back, the two pub_ fields
            // stay null and the page still renders.
            rst = aspxrs.System_Parameter_Title(RecordID.ToString());
            if (rst != null)
            {
                // WebState is compared as the text "False"; Response.End stops the page after the
                // closure text, so the list is never bound.
                if (rst["WebState"].ToString() == "False")
                {
                    Response.Write(rst["CloseInfo"].ToString());
                    rst.Close();
                    Response.End();
                }
                pub_WebName = rst["WebName"].ToString();
                pub_WebDomain = rst["WebDomain"].ToString();
                rst.Close();
            }
        }
        #endregion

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

		#region "【课程列表】"
		void Check_Lesson()
		{
			if ((Session["Traid"] == null) || (Session["traUsername"] == null))
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
		    DataView rstlit = traindb.Train_Lesson_List(Traid,Username);
				
			//用PagedDataSource对象实现分页效果
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = rstlit; //将记录保存的objPd中去
			objPds.AllowPaging = true; //启用分页
			objPds.PageSize = 20; // 每页的记录数
                
			int currentPage;//当前页的ID
                
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if (Request.Params["PageNo"] != null)
			{
				if (Request.Params["PageNo"].ToString() != "" && publics.IsNumeric(Request.Params["PageNo"].ToString()))
					currentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					currentPage = 1;
			}
			else
				currentPage = 1;
			// Clamps the page. With 45 rows and 20 per page PageCount is 3, so PageNo=7 becomes 3;
			// with no rows PageCount is 0, and the next check lifts the result to 1.
			if (currentPage > objPds.PageCount)
				currentPage = objPds.PageCount;
			if (currentPage < 1)
				currentPage = 1;
			// PagedDataSource counts pages from zero while PageNo counts from one.
			objPds.CurrentPageIndex = currentPage - 1;//当前页减1

			lbl_Page.Text = "课程：" + rstlit.Count.ToString() + " 条，共 " + objPds.PageCount.ToString() + " 页";
			// Shows the page number in bold between angle brackets, for example <3>.
			lbl_CutPage.Text = "<<b>" + currentPage.ToString() + "</b>>";
			// The first and previous links only get a target away from page one; on page one they
			// keep no URL.
			if (!objPds.IsFirstPage)//判断是否为第一页
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPage - 1);
			}
			if (!objPds.IsLastPage) //判断是否为最后一页
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}

			lit_Lesson.DataSource = objPds;
			lit_Lesson.DataBind();
            rstlit.Dispose();
		}
		#endregion

		#region "【课程性质格式化】"
		protected void Lesson_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
				// Columns are read by position (4 for property, 8 for state), so this depends on
				// the column order Train_Lesson_List returns.
				string PropertyState = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[4].ToString();//课时方式
				string LessonState = ((System.Data.DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();//是否可用
				lbl_Property.Text = publics.Train_Property(PropertyState);//课程性质
				//课程是否审核
				if( LessonState == "1")
					lbl_Flag.Text = "√";
				else
				{
					// Any state other than "1", including empty, shows a red cross.
					lbl_Flag.Text = "×"; 
					lbl_Flag.ForeColor = System.Drawing.Color.Red; //禁用就改变颜色
				}
			}
		}
		#endregion

		#region "【删除课程】"
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if ((Session["Traid"] == null) || (Session["traUsername"] == null)) 
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			for (int i = 0;i < lit_Lesson.Items.Count;i++ )
			{
				// DataKeys[i] and Items[i] share the bound order, so each key matches the checkbox
				// in the same row; a non-numeric key throws.
				int PassRecordID = Convert.ToInt32(lit_Lesson.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Lesson.Items[i].FindControl("chk_Mid");	
				if (chk_Mid.Checked)
					traindb.Train_Lesson_Delete(Traid,Username,PassRecordID.ToString());
			}
			// The redirect drops PageNo, so the list reopens on page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
