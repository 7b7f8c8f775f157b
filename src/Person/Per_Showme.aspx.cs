/*
 * Shows the logged-in person's self-recommendation status from bst_Person_Basic and lets them
 * clear it. On the first load, the page checks the session and the site state, then shows one of
 * three panels: full details when ShowmeFlag is "1", pan_ShowmeNoFlag when the flag is anything
 * else but ShowmeId is non-empty, and otherwise pan_NoShowme. The delete button asks for
 * confirmation in the browser, resets the flag and nulls the related columns, then redirects to
 * this page so that Page_Show runs again on a fresh request.
 */
using System;
using System.Data.SqlClient;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Person
{
	public class Per_Showme : System.Web.UI.Page
	{
		/// <summary>
		/// Set by System_Title from the WebName column. It stays null when no parameter row is
		/// returned.
		/// </summary>
		public string pub_WebName;

		private Database          mydb = new Database();
		private PersonDB mydb_Person   = new PersonDB();
		private Publics           mypub= new Publics();

		protected System.Web.UI.WebControls.Panel pan_NoShowme;
		protected System.Web.UI.WebControls.Panel pan_Showme;
		protected System.Web.UI.WebControls.Panel pan_ShowmeNoFlag;

		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.Label lbl_ShowmeAds;
		protected System.Web.UI.WebControls.Label lbl_ShowmeName;
		protected System.Web.UI.WebControls.Label lbl_BeginDate;
		protected System.Web.UI.WebControls.Label lbl_EndDate;

		protected System.Web.UI.WebControls.Button btn_Delete;


		#region OnLoad
		/// <summary>
		/// Check_Users comes first because its redirect ends the response before any database read
		/// happens.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Check_Users();

				System_Title();

				Page_Show();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的自推荐信息？');");
			}
		}
		#endregion

		#region Check_Users
		private void Check_Users()
		{
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region System_Title
		/// <summary>
		/// Reads parameter row 0. When WebState is "False", the page writes CloseInfo and ends the
		/// response.
		/// </summary>
		private void System_Title()
		{
			int Sid=0;
			Systems mysys=new Systems();
			SqlDataReader myReader=mysys.System_Parameter_Title(Sid.ToString());
			if (myReader!=null)
			{
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName=myReader["WebName"].ToString();
				myReader.Close();
			}
		}
		#endregion

		#region OnInit(EventArgs e)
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

		#region Page_Show
		/// <summary>
		/// ShowmeId is compared with DBNull.Value.ToString(), which is an empty string. For
		/// example, a flag of 0 with ShowmeId 3 shows pan_ShowmeNoFlag, while a flag of 0 with a
		/// null ShowmeId shows pan_NoShowme.
		/// </summary>
		private void Page_Show()
		{
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}

			string myTable;
			string Perid=Session["Perid"].ToString();
			myTable="Select Perid,Username,ShowmeFlag,ShowmeId,ShowmeAds,ShowmeDate,ShowmeEndDate From [bst_Person_Basic] Where Perid="+Perid.ToString();
			SqlDataReader myReader=mydb.ReaderRow(myTable);
			// When no row is read, all three panels keep the visibility set in the markup.
			if (myReader!=null)
			{
				string ShowmeFlag=myReader["ShowmeFlag"].ToString();
				string ShowmeId=myReader["ShowmeId"].ToString();

				if (ShowmeFlag=="1")
				{
					pan_Showme.Visible=true;
					pan_NoShowme.Visible=false;
					pan_ShowmeNoFlag.Visible=false;

					lbl_Username.Text=myReader["Username"].ToString();
					lbl_ShowmeAds.Text=myReader["ShowmeAds"].ToString();
					lbl_ShowmeName.Text=mydb_Person.Person_Showme_Name(myReader["Showmeid"].ToString());
					// The dates are parsed from their text form and rendered as short dates in the
					// server's culture. A null date with a flag of 1 would make DateTime.Parse
					// throw.
					lbl_BeginDate.Text=System.DateTime.Parse(myReader["ShowmeDate"].ToString()).ToShortDateString();
					lbl_EndDate.Text=System.DateTime.Parse(myReader["ShowmeEndDate"].ToString()).ToShortDateString();
				}
				else if (ShowmeId != System.DBNull.Value.ToString())
				{
					pan_Showme.Visible=false;
					pan_NoShowme.Visible=false;
					pan_ShowmeNoFlag.Visible=true;
				}
				else
				{
					pan_Showme.Visible=false;
					pan_NoShowme.Visible=true;
					pan_ShowmeNoFlag.Visible=false;
				}

				myReader.Close();
			}
		}
		#endregion

		#region btn_Delete_Click
		/// <summary>
		/// Clears the self-recommendation only for the row matching both Perid and Username, with
		/// single quotes in the name doubled. The redirect reloads the page as a normal request, so
		/// the panels reflect the cleared state.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			
			string myTable;
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();
			myTable="Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid=Null,ShowmeAds=Null,ShowmeDate=Null,ShowmeEndDate=Null Where Perid="+Perid.ToString()+" And Username='"+perUsername.Replace("'","''")+"'";
			mydb.UpdateData(myTable);
			Response.Redirect("Per_Showme.aspx");
		}
		#endregion
	}
}
