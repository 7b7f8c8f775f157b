/*
 * Lists the current sub-site's campus accounts that are still at user level 0, newest
 * registrations first, in a 15-row paged grid. An administrator can approve, mail, reset passwords
 * for or delete the checked accounts. Each request needs a Subid session value and must pass
 * Check_Manager. The grid is bound only on the first load, and the postback handlers read the
 * checkboxes and DataKeys restored from view state. Approval raises accounts to level 1; because
 * the list query keeps only level 0, approved accounts disappear after the redirect back to the
 * same page number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Campus_Auditing 的摘要说明。
	/// </summary>
	public class Campus_Auditing : System.Web.UI.Page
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

		protected System.Web.UI.WebControls.DataGrid grd_CampusList;

		protected Publics WebPublic=new Publics();
		protected Offices WebOffices=new Offices();
		protected Systems WebSystems=new Systems();
		protected Database WebData=new Database();
		protected CampusDB WebCampus=new CampusDB();
		/// <summary>
		/// Session sub-site id; the listing query keeps only accounts with this Subid.
		/// </summary>
		public string pub_Subid;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null){Response.Redirect("Login.aspx");}
			else{pub_Subid=Session["Subid"].ToString();}
			
			// Also runs for button postbacks, so each action is validated again.
			Check_Manager();
			if(!this.Page.IsPostBack)
			{
				WebResult();
				
				// Set once, on the first load; it persists through view state across postbacks.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}



		private void Check_Manager()
		{
			// Redirects to Login.aspx unless SuperName and Subid both exist and
			// System_Subweb_Valid accepts them.
			if ((Session["SuperName"]!=null) &&(Session["Subid"]!=null))
			{
				string pubUserName=Session["SuperName"].ToString();
				string pubsubid=Session["Subid"].ToString();
				if (!WebOffices.System_Subweb_Valid(pubUserName,pubsubid))
				{
					Response.Redirect("Login.aspx");
				}
				else{}
			}
			else
			{
				Response.Redirect("Login.aspx");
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
		
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void WebResult()
		{
			string sSql;
			string ConnStr=pub_Subid;
			// The inner join on UserLevel = Levelid leaves out any account whose level has no
			// service row. Camid is the first column, which CampusList_ItemDataBound relies on,
			// and Linkman is cut to six characters.
			sSql="Select Camid,Username,SchoolName,Left(Linkman,6) As Linkman,Phone,RegDate,ServiceName From [bst_Campus_Account] As a Inner Join [bst_Campus_Service] As s On a.UserLevel=s.Levelid Where a.UserLevel=0 And Subid='"+ConnStr.Replace("'","''")+"' Order By RegDate Desc";
			DataView History=WebData.ReaderDataView(sSql);
			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=History;
			objPds.AllowPaging=true;
			objPds.PageSize=15;

			int ipageno=1;
			if(Request.Params["PageNo"]!=null)
			{
				string pageno=WebPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// Accepts PageNo only as a number from 1 to PageCount and otherwise shows page 1;
				// for example, 20 pending accounts give 2 pages, so PageNo=0 or PageNo=3 shows
				// page 1.
				if(WebPublic.IsNumeric(pageno) && Convert.ToInt32(pageno)>=1 && Convert.ToInt32(pageno)<=objPds.PageCount)
					ipageno=Convert.ToInt32(pageno);
			}
			objPds.CurrentPageIndex = ipageno - 1;
			lbl_Page.Text="共<font color=#ff0000>"+History.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+ipageno+"</font>页";
			// Written before DataBind because the row numbering in CampusList_ItemDataBound reads
			// it.
			txt_PageNo.Text=ipageno.ToString();
			
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(ipageno - 1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
            
			// On the last page, Next and Last stay without URLs and are greyed out; First and Prev
			// above behave the same way on page 1.
			if(!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(ipageno + 1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}			

			grd_CampusList.DataSource=objPds;
			grd_CampusList.DataBind();

			History.Dispose();
			
		}

		protected void CampusList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Skips the header and footer, whose ItemIndex is negative.
			if(e.Item.ItemIndex>=0)
			{
				Label lbl_StudentCount=(Label)e.Item.FindControl("lbl_StudentCount");
				string Camid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				int CurrPage=1;
				if(WebPublic.IsNumeric(txt_PageNo.Text.ToString()))
					CurrPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbers rows across pages: page 2, index 4 gives 15+4+1 = 20.
				e.Item.Cells[0].Text=System.Convert.ToString((CurrPage-1)*15+e.Item.ItemIndex+1);
				
				SqlDataReader objDR;
				string StudentCount;
				string sSql="Select Count(*) From [bst_Campus_Student] Where Camid="+Camid.ToString();
				objDR=WebData.ReaderRow(sSql);
				// Shows a zero count as text and any other count as a link to that campus's
				// students.
				if(objDR!=null)
				{
					StudentCount=objDR.GetValue(0).ToString();
					if(StudentCount=="0")
						lbl_StudentCount.Text=StudentCount;
					else
					    lbl_StudentCount.Text="<a href=Campus_Student_User.aspx?Camid="+Camid+" class=uline>"+StudentCount+"</a>";
				}
				objDR.Close();
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page is sent as it is; WebResult validates it after the redirect.
			string pageno=WebPublic.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pageno.ToString());
		}

		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string sSql;
			//定义
			string v_TermUnit="month";
			// Fallback values used if no service row exists for level 1: a two-month term, an
			// empty setting and zero students.
			string v_Setting="";
			int v_Userlevel=1;
			int v_Terms=2;
			int v_StudentNum=0;

			SqlDataReader objDR;
			//查询
			objDR=WebCampus.Campus_Service_Read(v_Userlevel.ToString());
			if(objDR.Read())
			{
				v_Setting=objDR["Setting"].ToString();
				v_Terms=Convert.ToInt32(objDR["Terms"].ToString());
				v_TermUnit=objDR["TermUnit"].ToString();
				v_StudentNum=Convert.ToInt32(objDR["StudentNum"].ToString());
			}
			objDR.Close();
			

			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
				{				
					sSql="Select UserLevel From [bst_Campus_Account] Where Camid="+Camid.ToString();
					objDR=WebData.ReaderRow(sSql);
					// Reads UserLevel again so that only rows still at 0 are promoted; an account
					// already approved by another request is skipped.
					if(objDR!=null && objDR["UserLevel"].ToString()=="0")
					{
						// Applies the level-1 service terms: with TermUnit month and Terms 2,
						// BeginDate is now and EndDate is two months later.
						sSql="Update [bst_Campus_Account] Set UserLevel="+v_Userlevel.ToString()+",UserSetting='"+v_Setting.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+v_TermUnit+","+v_Terms.ToString()+",Getdate()),StudentNum="+v_StudentNum+" Where Camid="+Camid.ToString();
						WebData.UpdateData(sSql);
					
					}
					if(objDR!=null)
						objDR.Close();
				}
			}
			// The redirect rebinds the list, so approved accounts no longer appear in it.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string Param="";
			int i;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
				{
					// Collects the checked ids as ",id,id"; the Substring below drops the leading
					// comma, so ids 3 and 9 give "3,9".
					Param=Param+","+Camid.ToString();
				}
			}
			if(Param.Length>0)
			{Param=Param.Substring(1);}
			else
			{
				// When nothing is checked, an alert is shown, the browser goes back, and the
				// method returns without redirecting.
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;				
			}

			Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string Param="";
			int i;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
				{
					Param=Param+","+Camid.ToString();
				}
			}
			if(Param.Length>0)
			{Param=Param.Substring(1);}
			else
			{
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;				
			}

			// Sends the ids, plus a PrevUrl built from this path and page number, to
			// Campus_SendMail.aspx.
			Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				// Deletes each checked account by id through Offices_Campus_Delete.
				if(chk_Camid.Checked)
					WebOffices.Offices_Campus_Delete(Camid.ToString());
			}
			// Returns to the same page number; WebResult falls back to page 1 if that page no
			// longer exists after the deletions.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
