/*
 * Shows one headhunt job, picked by the Heaid request value, next to the trade and place
 * drop-downs and the eight newest job titles for the session's site. Page_Load runs the site-title
 * check first and then Job_Detail_Init, which counts a visit and binds the job from
 * bll_HDB.Headhunt_Job_Detail. HeadhuntJob_ItemDataBound turns stored codes into names and turns
 * the free-text fields into HTML with line breaks. A missing session Subid sends the visitor to
 * the root Index.aspx, and an unknown job sends them to the error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// Job_Detail 的摘要说明。
	/// </summary>
	public class Job_Detail : System.Web.UI.Page
	{
		public string pub_WebName,pub_WebDomain,pub_JobName;
		public string pub_Subid;

		Publics bll_Pub = new Publics();
		Systems bll_System = new Systems();
		Database bll_DB = new Database();
		HeadhuntDB bll_HDB = new HeadhuntDB();

		protected System.Web.UI.WebControls.DataList lit_HeadhuntJob;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null) 
				Response.Redirect ("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// 在此处放置用户代码以初始化页面
				if(!Page.IsPostBack)
				{
					// Coming before Job_Detail_Init, this lets a closed site end the response
					// before the job's VisitNum is raised.
					get_System_Parameter_Title();

					Job_Detail_Init();

					ddl_Trade_Init();
					ddl_WorkPlace_Init();

					lit_Job_New_Init();
				}
			}
		}

		#region Private Function section

		private void get_System_Parameter_Title()
		{
			Systems bll_System = new Systems();
			SqlDataReader dr = bll_System.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				if (dr["WebState"].ToString()=="False") 
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End ();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		private void Job_Detail_Init()
		{
			string strHeaid;
			strHeaid="0";
			// A missing or non-numeric Heaid keeps "0", which finds no job unless a row with Heaid
			// 0 exists, and so leads to the error page.
			if(Request.Params["Heaid"]!=null && bll_Pub.IsNumeric (Request.Params["Heaid"].ToString()))
				strHeaid = bll_Pub.ReplaceString (Request.Params["Heaid"].ToString());

			//初始化职位信息
			string strSql = "Select Heaid,JobName From [bst_Headhunt_Job] Where Heaid=" + strHeaid.ToString();
			SqlDataReader dr = bll_DB.ReaderRow(strSql);
			if(dr!=null)
			{
				pub_JobName = dr["JobName"].ToString();
				// VisitNum goes up on each first load but not on postbacks, because this method
				// runs only when IsPostBack is false.
				strSql = "Update [bst_Headhunt_Job] Set VisitNum=VisitNum+1 Where Heaid=" + strHeaid.ToString();
				bll_DB.UpdateData(strSql);

				DataView dv = bll_HDB.Headhunt_Job_Detail(strHeaid);
				lit_HeadhuntJob.DataSource = dv;
				lit_HeadhuntJob.DataBind();
				dv.Dispose();

				dr.Close();
			}
			else
			{
				// Sent with Param 4001 and a PrevUrl that points back to this section.
				Response.Redirect("../c_Public/Error.aspx?Param=4001&PrevUrl=../c_Headhunt/");
			}
		}

		/// <summary>
		/// Reads fields by position from the Headhunt_Job_Detail view, so positions 3, 4, 5, 7, 8
		/// and 12 must stay WorkPlace, Trade, Mans, JobDesc, Require and OtherContact.
		/// </summary>
		protected void HeadhuntJob_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_Trade = (Label)e.Item.FindControl("lbl_Trade");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
				Label lbl_Require = (Label)e.Item.FindControl("lbl_Require");
				Label lbl_OtherContact = (Label)e.Item.FindControl("lbl_OtherContact");

				string WorkPlace,Trade,Mans,JobDesc,Require,OtherContact;
				WorkPlace = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[3].ToString();
				Trade = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[4].ToString();
				Mans = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[5].ToString();
				JobDesc = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[7].ToString();
				Require = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[8].ToString();
				OtherContact = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[12].ToString();

				lbl_Trade.Text = bll_System.System_Trade_Read(Trade,"1");
				// A head count of "0" is shown as "若干" rather than as the number.
				if(Mans=="0") lbl_Mans.Text="若干";else lbl_Mans.Text=Mans;
				if(WorkPlace.Length>0)
				{
					string[] arrWorkPlace;
					arrWorkPlace = WorkPlace.Split('-');
					lbl_WorkPlace.Text = bll_System.System_Place_Read(arrWorkPlace[0].Trim(),arrWorkPlace[1].Trim(),"1");
				}

				if(JobDesc.Length>0)
				{
					// Encoding comes before the two replacements so that stored markup shows as
					// text while the inserted <br> and &nbsp; stay live; "a b\nc" becomes
					// "a&nbsp;b<br>c". An empty field leaves its label as declared.
					JobDesc = Server.HtmlEncode (JobDesc);
					JobDesc = JobDesc.Replace ("\n","<br>");
					JobDesc = JobDesc.Replace (" ","&nbsp;");
					lbl_JobDesc.Text = JobDesc;
				}

				if(Require.Length>0)
				{
					Require = Server.HtmlEncode (Require);
					Require = Require.Replace ("\n","<br>");
					Require = Require.Replace (" ","&nbsp;");
					lbl_Require.Text = Require;
				}

				if(OtherContact.Length>0)
				{
					OtherContact = Server.HtmlEncode (OtherContact);
					OtherContact = OtherContact.Replace ("\n","<br>");
					OtherContact = OtherContact.Replace (" ","&nbsp;");
					lbl_OtherContact.Text = OtherContact;
				}
			}
		}

		private void ddl_Trade_Init()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = bll_DB.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_Trade.Items.Add (new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		private void ddl_WorkPlace_Init()
		{
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = bll_DB.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add (new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		private void lit_Job_New_Init()
		{
			string strSql;
			// Selects only the id, a 15-character title and the date, for the eight newest jobs of
			// this site.
			strSql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Where Subid=" + pub_Subid + " Order By UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Job_New.DataSource = dv;
			lit_Job_New.DataBind();
			dv.Dispose();
		}
		#endregion

		#region Web Form Designer generated code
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
	}
}
