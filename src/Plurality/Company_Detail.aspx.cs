/*
 * Builds the detail page for one record of bst_Person_Plurality, chosen by the Pluid query
 * parameter. On the first request it reads the site settings, loads the record and binds its
 * detail view, fills the job-type and place dropdowns, and lists the newest active records. The
 * site-settings step runs first so that a closed site ends the response before any other query
 * runs. Plurality_ItemDataBound then turns the raw columns of each bound detail row into display
 * text through the shared helper objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;  
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;  
using DranoVio.Components;

namespace DranoVio.Plurality
{
	public class Company_Detail : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		
		// 定义公用类
		Publics       cls_Pub = new Publics();
		Systems       cls_Sys = new Systems();
		Database      cls_DB  = new Database();
		PluralityDB   cls_Pld = new PluralityDB();

		protected DropDownList   ddl_PublishDate;
		protected TextBox        txt_Key;

		private void Page_Load(object sender, EventArgs e)
		{
			// All loading happens only on the first request; a postback reruns none of it, so the
			// dropdowns are filled once and never appended to twice.
			if (! Page.IsPostBack)
			{
				Get_DetailBasic_Parameter();
				Get_DetailInfo();
				
				Get_Mid_All();
				Get_Pid_All();
				
				Get_NewPluralityInfo();
			}
		}
		
		#region 获取详细信息
		/// <summary>
		/// Reads the site settings row; when WebState reads "False" the closing message is written
		/// and the request ends, otherwise the site name and domain are copied into public fields
		/// for the markup to use. A null reader leaves both fields null and the page carries on.
		/// </summary>
		private void Get_DetailBasic_Parameter()
		{
			int		i = 0;
			
			SqlDataReader	dr = cls_Sys.System_Parameter_Title(i.ToString());
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					// The reader is closed before Response.End because End stops the request by
					// throwing, so nothing after it runs.
					dr.Close();
					Response.End();
				}
				
				pub_WebName   = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		public  string       pub_JobName;
		protected DataList   lit_Plurality;
		/// <summary>
		/// Falls back to Pluid "0" when the parameter is missing or fails IsNumeric. Fields are
		/// read without calling Read, so this relies on ReaderRow returning a reader already on the
		/// matched row, or null when no row matches.
		/// </summary>
		private void Get_DetailInfo()
		{
			// 获取页面传递参数
			string	v_SQLStr;
			string	str_Pluid = "0";
			if ((Request.Params["Pluid"]!=null) && cls_Pub.IsNumeric(Request.Params["Pluid"].ToString()))
				str_Pluid = cls_Pub.ReplaceString(Request.Params["Pluid"].ToString());
			
			// 显示详细信息
			v_SQLStr = "Select p.JobName From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Where p.Flag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) And Pluid=" + str_Pluid;
			// Only records with Flag=1 match, and only if they have no expiry (ValidityDays=0) or
			// are still within ValidityDays days of CreateDate. For example, a record created 10
			// days ago with ValidityDays 7 gives DateDiff 10 > 7, so no row comes back and the
			// request is redirected to the error page.
			SqlDataReader	dr = cls_DB.ReaderRow(v_SQLStr);
			if (dr != null)
			{
				pub_JobName = dr["JobName"].ToString();
				
				// 更新浏览数
				v_SQLStr = "Update [bst_Person_Plurality] Set VisitNum=VisitNum+1 Where Pluid=" + str_Pluid;
				// The visit count is raised only when the record was found and still valid, and it
				// rises on every first-request view.
				cls_DB.UpdateData(v_SQLStr);

				// 显示基本信息
				DataView dv = cls_Pld.Plurality_Person_Detail(str_Pluid);
				lit_Plurality.DataSource = dv;
				lit_Plurality.DataBind();
				dv.Dispose();

				//关闭reader
				dr.Close();
			}
			else
				Response.Redirect("../Public/Error.aspx?Param=1002&PrevUrl=../Person/");
		}
		
		protected void Plurality_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only normal and alternating
			// items are filled in.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex	= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree	= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_JobProperty	= (Label)e.Item.FindControl("lbl_JobProperty");
				Label lbl_EndDate	= (Label)e.Item.FindControl("lbl_EndDate");
				Label lbl_WorkPlace	= (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MyDesc	= (Label)e.Item.FindControl("lbl_MyDesc");
				
				// Columns are read by position, so the column order returned by
				// Plurality_Person_Detail must keep these indexes (4, 5, 16, 17, 8, 15, 13) in
				// place.
				string	str_Sex		= ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string	str_Degree	= ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string	str_JobProperty	= ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string	str_CreateTime	= ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string	str_ValidityDays= ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string	str_WorkPlace	= ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string	str_MyDesc		= ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				lbl_Sex.Text			= cls_Pub.Person_Sex(str_Sex);
				lbl_Degree.Text			= cls_Sys.System_Degree_Read(str_Degree, "1");
				lbl_JobProperty.Text	= cls_Pub.Plurality_JobProperty(str_JobProperty);
				// ValidityDays "0" means no expiry. Otherwise the end date is CreateTime plus that
				// many days; for example, 30 gives the date 30 days after creation, formatted as a
				// short date in the server's culture.
				if (str_ValidityDays == "0")
					lbl_EndDate.Text	= "长期有效";
				else
					lbl_EndDate.Text	= Convert.ToDateTime(str_CreateTime).AddDays(Convert.ToInt32(str_ValidityDays)).ToShortDateString();
					
				if (str_WorkPlace.Length > 0)
				{
					// The place is stored as two codes joined by '-', so "A - B" is passed on as
					// "A" and "B" once the spaces are trimmed.
					string[]	str_Place = str_WorkPlace.Split('-');
					lbl_WorkPlace.Text	= cls_Sys.System_Place_Read(str_Place[0].Trim(), str_Place[1].Trim(), "1");
				}
				
				if (str_MyDesc.Length > 0)
				{
					// Encoding has to come before the replacements; if it came after, the inserted
					// <br> and &nbsp; would be escaped and shown as text.
					str_MyDesc = HttpUtility.HtmlEncode(str_MyDesc);
					str_MyDesc = str_MyDesc.Replace("\n", "<br>");
					str_MyDesc = str_MyDesc.Replace(" ", "&nbsp;");
					lbl_MyDesc.Text	= str_MyDesc;
				}
			}
		}
		#endregion

		#region 职位类别、工作地点
		protected DropDownList   ddl_JobType;
		/// <summary>
		/// Appends one item per job category, with cnName as the text and Mid as the value, in
		/// Orderid order.
		/// </summary>
		private void Get_Mid_All()
		{
			string v_SQLStr = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
			SqlDataReader dr = cls_DB.ReaderRows(v_SQLStr);
			while (dr.Read())
				ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
			dr.Close();
		}
		protected DropDownList   ddl_WorkPlace;
		private void Get_Pid_All()
		{
			// Only top-level places (Parentid=0) with a Pid above 1000 are listed.
			string v_SQLStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = cls_DB.ReaderRows(v_SQLStr);
			while (dr.Read())
				ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),  dr["Pid"].ToString()));
			dr.Close();
		}
		#endregion
		
		#region 最新职业详细信息
		protected DataList   lit_Plurality_New;
		private void Get_NewPluralityInfo()
		{
			// Up to eight records are shown, newest UpdateDate first, using the same validity rule
			// as the detail query. Job names are cut to 15 characters by SQL Left, and the inner
			// joins leave out records that have no matching account or basic row.
			string	v_SQLStr = "Select Top 8 p.Pluid,Left(p.JobName,15) As JobName,p.UpdateDate" +
							   " From [bst_Person_Plurality] As p" +
							   " Inner Join [bst_Person_Account] As a On p.Perid=a.Perid" +
							   " Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid" +
							   " Where p.Flag=1 And (p.ValidityDays=0 or DateDiff(d,p.CreateDate,Getdate())<=p.ValidityDays)" +
							   " Order By p.UpdateDate Desc";
			DataView dv = cls_DB.ReaderDataView(v_SQLStr);
			lit_Plurality_New.DataSource = dv;
			lit_Plurality_New.DataBind();
			dv.Dispose();
		}
		#endregion

		override protected void OnInit(EventArgs e)
		{
			
			// Page_Load is attached to Load here, before the base class raises its own init work.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
