/*
 * Maintains a person's list of filtered companies in bst_Person_Filter. It shows the current
 * entries in lit_CompanyFilter and searches companies by name into lit_CompanySearch. It adds
 * checked search results up to a cap of 20 entries, and removes entries one at a time through the
 * item command or in bulk through checked boxes. Each handler except search re-checks the session
 * first, and the add and bulk-remove handlers redirect back to the page so the list is reloaded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Resume
{
	public class Res_Resume_CompanyFilter : System.Web.UI.Page
	{
		public string pub_WebName;
		protected System.Web.UI.WebControls.Panel pan_CompanySearch;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.Button btn_Search;
		protected System.Web.UI.WebControls.Button btn_Filter;
		protected System.Web.UI.WebControls.Button btn_NoFilter;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Key;
		protected System.Web.UI.WebControls.ValidationSummary vas_Search;
		protected System.Web.UI.WebControls.DataList lit_CompanySearch;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_CompanyFilter;

		Publics dbo=new Publics();
		Database data=new Database();
		ResumeDB res = new ResumeDB();
		
	
		/// <summary>
		/// On first load the search panel stays hidden until btn_Search_Click shows it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if(!Page.IsPostBack)
			{
				//身份验证
				Efunc_CheckUser();

				//读参数
				Efunc_Title();

				pan_CompanySearch.Visible=false;

				Evoid_View();
			}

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


		#region 用户判断
		/// <summary>
		/// 身份验证
		/// </summary>
		private void Efunc_CheckUser()
		{
			// Unlike the certificate page, the return URL here carries no query string.
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
		}
		#endregion

		#region //读取参数
		private void Efunc_Title() 
		{
			int pub_Tabid=0;
			Systems dll = new Systems();
			
			System.Data.SqlClient.SqlDataReader dr ;
			dr = dll.System_Parameter_Title(pub_Tabid.ToString());

			if(dr!=null)
			{
				//基本参数
				if(dr["WebState"].ToString()=="False") //关闭系统
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName = dr["WebName"].ToString();
				

				dr.Close();
			}
		}
		#endregion

		#region //绑定记录
		/// <summary>
		/// Lists the entries for the session's person id and user name together.
		/// </summary>
		private void Evoid_View()
		{
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
	
			string pub_Perid=Session["Perid"].ToString(); 
			string pub_Username=Session["perUsername"].ToString(); 


			DataView dv_CompanyFilter = res.Person_Filter_List(pub_Perid,pub_Username);
			lit_CompanyFilter.DataSource = dv_CompanyFilter;
			lit_CompanyFilter.DataBind();
			dv_CompanyFilter.Dispose();

		}
		#endregion

		#region //筛选列表中的操作
		/// <summary>
		/// DataKeys supplies the Mid of the clicked row. Only the "Delete" command acts; any other
		/// command just rebinds the list.
		/// </summary>
		protected void CompanyFilter_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
	
			string SQLString;
			string pub_Perid=Session["Perid"].ToString(); 
			string pub_Username=Session["perUsername"].ToString(); 
			string pub_Mid = ""; //筛选记录
			pub_Mid = lit_CompanyFilter.DataKeys[e.Item.ItemIndex].ToString();


			switch(e.CommandName.ToString())
			{
					//删除
				case "Delete":
					SQLString = "Delete [bst_Person_Filter] Where Perid="+pub_Perid+" And Username='"+pub_Username+"' And Mid="+pub_Mid.ToString();
					data.UpdateData(SQLString);
					break;

			}

			Evoid_View();
		}
		#endregion


		#region //搜索企业
		/// <summary>
		/// Shows at most 100 companies whose name contains the key, most recently updated first.
		/// The key is first passed through dbo.ReplaceString.
		/// </summary>
		protected void btn_Search_Click(object sender, System.EventArgs e)
		{
			string SQLString;
			string pub_Key = dbo.ReplaceString(txt_Key.Text.ToString());

			pan_CompanySearch.Visible=true;
			SQLString = "Select Top 100 Comid,CompanyName From [bst_Company_Account] Where CompanyName Like '%"+pub_Key+"%' Order By UpdateDate Desc";
				
			DataView dv_Company = data.ReaderDataView(SQLString);
			lit_CompanySearch.DataSource = dv_Company;
			lit_CompanySearch.DataBind();
			dv_Company.Dispose();
		}

		#endregion

		#region //添加隐藏企业
		/// <summary>
		/// The entry count is queried again for each checked company, so additions made earlier in
		/// the same loop count toward the cap of 20. For example, with 18 existing entries and
		/// three companies checked, two are added (reaching 20), and the third sends the user to
		/// the error page with Param=1004. The two already added stay. A company already in the
		/// list is skipped without error.
		/// </summary>
		protected void btn_Filter_Click(object sender, System.EventArgs e)
		{
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string SQLString;
			string pub_Perid=Session["Perid"].ToString(); 
			string pub_Username=Session["perUsername"].ToString(); 
			for(int i=0;i<lit_CompanySearch.Items.Count;i++)
			{
				int pub_Comid = Convert.ToInt32(lit_CompanySearch.DataKeys[i]);
				CheckBox chk_Operate = (CheckBox) lit_CompanySearch.Items[i].FindControl("chk_Comid");

				if(chk_Operate.Checked)
				{
					int num=0;
					SQLString = "Select Count(Mid) From [bst_Person_Filter] Where Perid='"+pub_Perid+"' And Username='"+pub_Username+"'";
					SqlDataReader dr_Cunt = data.ReaderRow(SQLString);
					num = Convert.ToInt32(dr_Cunt.GetValue(0).ToString());
					dr_Cunt.Close();

					//判断数量
					if(num<20)
					{
						SQLString = "Select Mid From [bst_Person_Filter] Where  Perid='"+pub_Perid+"' And Username='"+pub_Username+"' And Comid="+pub_Comid.ToString();
						if(!data.ReaderFlag(SQLString))
						{
							string pub_Sqlstate = res.Person_Filter_Add(pub_Perid,pub_Username,pub_Comid.ToString());
						}
					}
					else
					{
						Response.Redirect("../Public/Error.aspx?Param=1004&PrevUrl=../Resume/Res_Resume_CompanyFilter.aspx");
						return;
					}

				}
			}

			//刷新列表
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()); 
		}

		#endregion

		#region //清除隐藏企业
		/// <summary>
		/// Deletes each checked entry by its Mid for this person and user name, then reloads the
		/// page.
		/// </summary>
		protected void btn_NoFilter_Click(object sender, System.EventArgs e)
		{
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string SQLString;
			string pub_Perid=Session["Perid"].ToString(); 
			string pub_Username=Session["perUsername"].ToString(); 


			for(int i=0;i<lit_CompanyFilter.Items.Count;i++)
			{
				int pub_Mid = Convert.ToInt32(lit_CompanyFilter.DataKeys[i]);
				CheckBox chk_Operate = (CheckBox) lit_CompanyFilter.Items[i].FindControl("chk_Mid");

				if(chk_Operate.Checked)
				{
					SQLString = "Delete [bst_Person_Filter] Where Perid="+pub_Perid+" And Username='"+pub_Username+"' And Mid="+pub_Mid.ToString();
					data.UpdateData(SQLString);
				}
			}


			//刷新列表
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()); 
		}
		#endregion


	}
}
