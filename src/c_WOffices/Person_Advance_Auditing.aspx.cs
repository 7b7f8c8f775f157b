/*
 * Lists the session Subid's bst_Person_Advance rows whose Flag is 0, newest UpdateDate first and
 * 15 per page, and lets the user set Flag to 1 on the ticked rows or delete them. Page_Load checks
 * the session and binds on the first request only. PersonList_Bind builds its own query and stores
 * the chosen page in txt_PageNo. That value is used for row numbering and for the redirect each
 * button makes after its change. Because the query keeps only Flag=0 rows, a row flagged here
 * drops out of the list on the reload.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Person_Advance_Auditing : System.Web.UI.Page
	{
		//引用***公共类***
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Systems mySystem = new Systems();
		Database	myData	= new Database();

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_PersonList;
		public string pub_Subid;

		/// <summary>
		/// Without a Subid the request is redirected to Login.aspx and ends, so the ToString below
		/// always has a value.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");

			pub_Subid = Session["Subid"].ToString();
			SubwebIsValid();
			if(!Page.IsPostBack)
			{
				// Binding and the delete prompt happen only on the first GET; on a postback the
				// grid items come back from view state for the handlers to loop over.
				PersonList_Bind();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// SuperName and Subid must both be in session and pass myOff.System_Subweb_Valid together;
		/// otherwise the user is sent to Login.aspx.
		/// </summary>
		private void SubwebIsValid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_Superid = Session["SuperName"].ToString();
				string pub_SubidTemp = Session["Subid"].ToString();
				if(!myOff.System_Subweb_Valid(pub_Superid,pub_SubidTemp))
					Response.Redirect("Login.aspx");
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 简历库列表
		/// </summary>
		private void PersonList_Bind()
		{
			//读取参数
			string pub_Subid = this.pub_Subid;

			string strSql;
			// PersonList_ItemDataBound reads this column order by index (4 Sex, 5 Degree, 7
			// WorkPlaceArea, 8 WorkPlaceCity, 9 WorkYears, 10 Flag), so inserting or moving a
			// column breaks that mapping.
			strSql  = "Select d.Advid,a.Perid,a.Username,b.Realname,b.Sex,b.Degree,b.Contactway1,b.WorkPlaceArea,b.WorkPlaceCity,d.WorkYears,d.Flag,d.UpdateDate From [bst_Person_Advance] As d ";
			strSql += "Inner Join [bst_Person_Account] As a On d.Perid=a.Perid ";
			strSql += "Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid ";
			// The session Subid is matched on the account table, so only persons of this Subid
			// appear, and only their rows still at Flag 0.
			strSql += "Where d.Flag=0 And a.Subid="+pub_Subid+" ";
			strSql += "Order By d.UpdateDate Desc";

			DataView myView = myData.ReaderDataView(strSql);
			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource = myView;
			myPage.AllowPaging = true;
			myPage.PageSize = 15;
			int intPageNo = 1;
			// PageNo outside 1..PageCount falls back to page 1: with 16 rows on 2 pages, flagging
			// the one row on page 2 leaves 15 rows and one page, so the redirect's PageNo=2 shows
			// page 1.
			if(Request.Params["PageNo"]!=null)
			{
				string strPage = myPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(myPub.IsNumeric(strPage) && Convert.ToInt32(strPage)>=1 && Convert.ToInt32(strPage)<=myPage.PageCount)
					intPageNo = Convert.ToInt32(strPage);
			}
			myPage.CurrentPageIndex = intPageNo-1;
			lbl_Page.Text = "共<font color=#ff0000>"+myView.Count.ToString()+"</font>条 分<font color=#ff0000>"+myPage.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intPageNo+"</font>页";
			txt_PageNo.Text = intPageNo.ToString();
			// First and Prev link to page 1 and the previous page unless this is the first page,
			// where they are greyed; Next and Last do the same at the end.
			if(!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}

			if(!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_PersonList.DataSource = myPage;
			grd_PersonList.DataBind();
			myView.Dispose();
		}

		protected void PersonList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped.
			if(e.Item.ItemIndex >= 0)
			{
				string Sex		= ((DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
				string Degree	= ((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string Area		= ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string City		= ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
				string WorkYears= ((DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();
				string Flag	= ((DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString();

				int intPageNo=1;
				if(myPub.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());

				// Row numbers continue across pages: page 2, item 4 gives (2-1)*15+4+1 = 20, and
				// the 15 must match PageSize above.
				e.Item.Cells[0].Text = Convert.ToString((intPageNo-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = myPub.Person_Sex(Sex);
				e.Item.Cells[4].Text = mySystem.System_Degree_Read(Degree,"1");
				e.Item.Cells[5].Text = myPub.Public_WorkYears(WorkYears);
				e.Item.Cells[6].Text = mySystem.System_Place_Read(Area,City,"1");

				// Every row this query returns has Flag 0, so freshly bound rows show the red
				// cross.
				if(Flag=="1")
					e.Item.Cells[8].Text="√";
				else
				{
					e.Item.Cells[8].Text="×";
					e.Item.Cells[8].ForeColor=Color.Red;
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page is only range-checked by PersonList_Bind on the redirected request.
			string strPage = myPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPage.ToString());
		}

		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] pairs with Items[i]; each key is converted to int before it goes into
			// the update, so a non-numeric key throws.
			for (int i=0;i<grd_PersonList.Items.Count;i++)
			{ 
				int intKey = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk_Advid = (CheckBox) grd_PersonList.Items[i].FindControl("chk_Advid");
				if(chk_Advid.Checked==true)
					myData.UpdateData("Update [bst_Person_Advance] Set Flag=1 Where Advid="+intKey.ToString());
			}
			// After the redirect, the rows just set to Flag 1 no longer match the query and leave
			// the list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Each ticked row is removed by its own call to myOff.Offices_Person_AdvanceDelete,
			// then the same page is reloaded.
			for (int i=0;i<grd_PersonList.Items.Count;i++)
			{ 
				int intKey = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				CheckBox chk_Advid = (CheckBox) grd_PersonList.Items[i].FindControl("chk_Advid");
				if(chk_Advid.Checked==true)
					myOff.Offices_Person_AdvanceDelete(intKey.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
