/*
 * Lists the rows that Offices_Plurality_PersonAll returns for the session's sub-site, 15 per page,
 * with checkbox actions that delete, approve or unapprove the checked rows. Page_Load checks the
 * session and sub-site permission, then on first load binds the page named by the PageNo query
 * value and adds a confirm prompt to the delete button. Plurality_ItemDataBound rewrites cells as
 * each row binds. Every action handler runs one SQL statement per checked row, then redirects to
 * the same page number so the list is rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// 批量管理_求职信息 的摘要说明。
	/// </summary>
	public class Plurality_Person : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_Plurality;
		public string pub_Subid;      //二级域名id
		private DranoVio.Components.Publics myPub = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices myOff = new DranoVio.Components.Offices();
		private DranoVio.Components.Database myDB = new DranoVio.Components.Database();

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

		//----------------------------------------------
		//载入窗体
		//----------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with only a URL ends the request, so pub_Subid is read only when
			// the session value exists.
			if (Session["Subid"]==null) Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			//验证操作权限
			Valid_Action();
			// Postbacks skip rebinding; the action handlers read the grid's items, keys and
			// checkboxes as restored from view state.
			if(!Page.IsPostBack)
			{
                Plurality_PersonAll_Select();
				//附加确认删除的客户端事件
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
        }

        /// <summary>
        /// 验证管理员是否有管理该子网站的权限
        /// </summary>
        private void Valid_Action()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string Passport = Session["SuperName"].ToString();
                string Subid = Session["Subid"].ToString();
                //验证操作权限
                if (!myOff.System_Subweb_Valid(Passport, Subid))
                    Response.Redirect("Login.aspx");
                else
                {
                }
            }
            else
                Response.Redirect("Login.aspx");
        }
        #region 简历集合数据绑定
        /// <summary>
        /// The page size of 15 here is repeated in Plurality_ItemDataBound's row numbering, so the
        /// two must change together.
        /// </summary>
        private void Plurality_PersonAll_Select()
		{
            string exeSubid = pub_Subid;

            DataView myDS = myOff.Offices_Plurality_PersonAll(exeSubid);
			
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=myDS;
			objPds.AllowPaging=true;
			objPds.PageSize=15;

			int pageNo=1;
			string paraPageNo;
			if (Request.Params["PageNo"]!=null)
			{
				paraPageNo=myPub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo must be numeric and between 1 and PageCount, or page 1 is shown; with 40
				// rows there are 3 pages, so "5" or "abc" falls back to 1.
				if (myPub.IsNumeric(paraPageNo) && Convert.ToInt32(paraPageNo)>=1 && Convert.ToInt32(paraPageNo)<=objPds.PageCount) pageNo=Convert.ToInt32(paraPageNo); 
			}
			objPds.CurrentPageIndex= pageNo-1;

            lbl_Page.Text = "共<font color=#ff0000>" + myDS.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + pageNo + "</font>页";
			// Plurality_ItemDataBound reads the page number back from this box during DataBind, so
			// it must be set before binding.
			txt_PageNo.Text=pageNo.ToString();
			
			// The first and last links get a URL only when there is a page to move to; otherwise
			// they are grayed.
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageNo-1);
			}
			else
			{
                hyl_First.ForeColor=Color.Gray;
                hyl_Prev.ForeColor=Color.Gray;
			}

			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
                hyl_Next.ForeColor=Color.Gray;
                hyl_Last.ForeColor=Color.Gray;
			}

			//绑定数据
			grd_Plurality.DataSource=objPds;
			grd_Plurality.DataBind();

			//释放资源
			myDS.Dispose();
		}
        #endregion
        //-------------------------------------------------------------------
        // 数据库操作绑定
        //-------------------------------------------------------------------
        #region 绑定操作数据
        //绑定操作数据
        protected void Plurality_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have an ItemIndex below 0, so only data rows are changed.
			if (e.Item.ItemIndex>=0)
			{
                // Columns are read by position in the underlying row (6, 7 and 8), so the query's
                // column order must stay fixed.
                string JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string StartDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string ValidityDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				//指定PageNo
				int pageNo=1;
				if (myPub.IsNumeric(txt_PageNo.Text.ToString())) pageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				//列表儿 序列
                e.Item.Cells[0].Text = Convert.ToString((pageNo - 1) * 15 + e.Item.ItemIndex + 1);


                e.Item.Cells[4].Text = myPub.Plurality_JobProperty(JobProperty);
				// A validity of "0" shows as long-term in gray; otherwise the end date is
				// StartDate plus that many days, for example 10 days after a start of the 1st
				// gives the 11th.
				if (ValidityDays=="0")
				{
                    e.Item.Cells[6].Text = "(长期有效)";
                    e.Item.Cells[6].ForeColor = Color.Gray;
				}
				else
					e.Item.Cells[6].Text = Convert.ToDateTime(StartDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();

				// Cell 7's text is the value the grid itself rendered; "0" becomes a red cross and
				// any other value a check mark.
				if (e.Item.Cells[7].Text=="0")
				{
					e.Item.Cells[7].Text="×";
					e.Item.Cells[7].ForeColor=Color.Red;
				}
				else
					e.Item.Cells[7].Text="√";
			}
		}
        #endregion
		//--------------------------------------------
		//页面跳转
		//--------------------------------------------
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string exeResult=myPub.ReplaceString(txt_PageNo.Text.ToString());
			// The typed text goes into the query unchecked; Plurality_PersonAll_Select falls back
			// to page 1 when it is invalid.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+exeResult.ToString());
		}
        #region 删除操作
        //选中多个删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string Exestr;
			for (int i=0;i<grd_Plurality.Items.Count;i++)
			{
				// DataKeys and Items share an index, so key i is the record id of grid row i.
				int Finfoid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Pub_Chk_Did=(CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Pub_Chk_Did.Checked)
				{
					//删除已选数据
					Exestr="Delete [bst_Person_Plurality] Where Pluid="+Finfoid.ToString();
					// Runs one delete per checked row; rows left unchecked are kept.
					myDB.UpdateData(Exestr);
				}
			}

            // Returns to the same page number, which Plurality_PersonAll_Select rechecks; if
            // deletes made that page no longer exist, page 1 is shown.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion
		//-------------------------------------------------------------------
		// 审核简历
		//-------------------------------------------------------------------
		#region 审核简历
		//--------------------------------------------
		//通过审核 flag=1
		//--------------------------------------------
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string Exestr;
			for (int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Finfoid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Pub_Chk_Did=(CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Pub_Chk_Did.Checked)
				{
                    // Sets Flag to 1 for each checked row, one statement per row.
                    Exestr = "Update [bst_Person_Plurality] Set Flag=1 Where Pluid=" + Finfoid.ToString();
					myDB.UpdateData(Exestr);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//-------------------------------------------------------
		// 取消审核 flag=0
		//-------------------------------------------------------
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string Exestr;
			for (int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Finfoid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Pub_Chk_Did=(CheckBox)grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Pub_Chk_Did.Checked)
				{
                    // Sets Flag back to 0 for each checked row, the reverse of btn_Flag_Click.
                    Exestr = "Update [bst_Person_Plurality] Set Flag=0 Where Pluid=" + Finfoid.ToString();
					myDB.UpdateData(Exestr);
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
    }
}
