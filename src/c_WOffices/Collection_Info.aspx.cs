/*
 * Collects articles from a remote site into the information table for the logged-in subsite. The
 * user picks a category, subcategory, source site, an ID range and an optional date range and
 * keyword, and each ID in the range is fetched as a page. On first load the top-level categories
 * fill ddl_Typeid, and a request carrying a typeid is answered by TypeSubid_Type with a plain text
 * list, after which the response ends. The chosen subcategory comes back in hid_TypeSubid, and
 * btn_Submit_Click validates the inputs, cuts fields out of each page's HTML, filters them, skips
 * IDs already stored and inserts the rest before reporting the count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using System.Text;

using DranoVio.Components;
namespace DranoVio.c_WOffices
{		
	/// <summary>
	/// 左侧菜单下属收集提交的资讯- 
	/// </summary>
	public class Collection_Info : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.DropDownList ddl_SourceWeb;
		protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;
		protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
		protected System.Web.UI.WebControls.TextBox txt_IDMin;
		protected System.Web.UI.WebControls.TextBox txt_IDMax;
		protected System.Web.UI.WebControls.TextBox txt_DateMin;
		protected System.Web.UI.WebControls.TextBox txt_DateMax;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMin;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMax;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMin;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMax;
		protected System.Web.UI.WebControls.TextBox txt_Key;
	
		/// <summary>
		/// Subsite id copied from the session in Page_Load and passed as the owner of every
		/// inserted row.
		/// </summary>
		public  string pub_Subid;		
		Publics      DbTable = new Publics();	
		Offices      DbWoffices = new Offices();
		Database     SqlHelper = new Database();
		InfoDB       DbInfo = new InfoDB();
		Systems      DbSystem = new Systems();
		#region 属性
		/// <summary>
		/// Category id for the subcategory request: the ViewState value first, then the request's
		/// typeid, otherwise an empty string.
		/// </summary>
		private string pPV_typeid {
			set { ViewState["typeid"] = value; }
			get {
				if (ViewState["typeid"] != null && ViewState["typeid"].ToString() != "") return ViewState["typeid"].ToString();
				else if (Request["typeid"] != null && Request["typeid"].ToString() != "") return Request["typeid"];
				else return "";
			}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) { Response.Redirect("Login.aspx"); }
			pub_Subid = Convert.ToString(Session["Subid"]);
			//检查子站是否有效
			Subsite_IsValid();
			if (!this.Page.IsPostBack)
			{
				Information_Type();
				ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");				
				// The submit handler reads the subcategory from hid_TypeSubid, not from
				// ddl_TypeSubid, so this script keeps the hidden field in step with the choice.
				ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
			}
			// With a typeid present, TypeSubid_Type writes its list and ends the response, so the
			// page is not rendered; otherwise the list gets a single "-" entry with value 1000.
			if (pPV_typeid!="") TypeSubid_Type(pPV_typeid);
			else ddl_TypeSubid.Items.Add(new ListItem("-","1000"));
		}
		#region 已经添改 2005.04.02
		//检查子站是否有效	
		private void Subsite_IsValid()
		{
			// Both session values must be present and System_Subweb_Valid must accept the pair;
			// any other case sends the user to Login.aspx.
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string wSupername = Convert.ToString(Session["SuperName"]);
				string wSubid = Convert.ToString(Session["Subid"]);
				if (DbWoffices.System_Subweb_Valid(wSupername,wSubid)==false) 
				{Response.Redirect("Login.aspx");	}
				else
				{

				}
			}
			else {
				Response.Redirect("Login.aspx");	
				}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{			
			//
			// CODEGEN：该调用是 ASP.NET Web 窗体设计器所必需的。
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
		#endregion
	
		#region 资讯类别   
		private void Information_Type()
		{
			// Parentid=0 selects the top-level categories, in Orderid order.
			string wStrCmd= "Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
			DataView MyDataView = new DataView();
			MyDataView=SqlHelper.ReaderDataView(wStrCmd);  
			ddl_Typeid.DataSource		= MyDataView;
			ddl_Typeid.DataValueField	= "Mid";
			ddl_Typeid.DataTextField	= "TypeName";
			ddl_Typeid.DataBind();
			MyDataView.Dispose();	
		}
		#endregion
	
		#region 选择类别响应	
		private void TypeSubid_Type(string p_Parentid)
		{		
			string wResult="";	
			int wParentid;
			// A typeid that is not an integer gets an empty response, so only an integer is ever
			// placed in the query below.
			if (!int.TryParse(p_Parentid, out wParentid))
			{
				Response.Write(wResult);
				Response.End();
				return;
			}
			string wStrCmd="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+wParentid.ToString()+" Order By Orderid Asc";
			DataSet MyDataSet= new DataSet();
			MyDataSet=SqlHelper.ReaderDataSet(wStrCmd);
			if (MyDataSet.Tables[0].Rows.Count!=0)
			{
				// Rows (5,"A") and (7,"B") build ",5|- A,7|- B", and Substring(1) drops the
				// leading comma to give "5|- A,7|- B"; no rows leaves an empty string.
				for(int i=0;i<MyDataSet.Tables[0].Rows.Count; i++)
				{wResult=wResult+","+MyDataSet.Tables[0].Rows[i][0].ToString()+"|- "+MyDataSet.Tables[0].Rows[i][1].ToString();}
				wResult=wResult.Substring(1);
			}	
			Response.Write(wResult);
			Response.End();
		}	
		#endregion
		#region 提交资讯采集
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string wSubid=pub_Subid;
			string wStrURL="";
			string wContent="";
			string wSQL;
			string wSourceweb  = DbTable.ReplaceString(ddl_SourceWeb.SelectedValue.ToString());
			string wTypeid     = DbTable.ReplaceString(ddl_Typeid.SelectedValue.ToString());
			string wTypeSubid  = DbTable.ReplaceString(hid_TypeSubid.Value.ToString());
			string wIDMin      = DbTable.ReplaceString(txt_IDMin.Text.ToString());
			string wIDMax      = DbTable.ReplaceString(txt_IDMax.Text.ToString());
			string wDateTimeMin= DbTable.ReplaceString(txt_DateMin.Text.ToString());
			string wDateTimeMax= DbTable.ReplaceString(txt_DateMax.Text.ToString());
			string wKeyWord    = DbTable.ReplaceString(txt_Key.Text.ToString());	
			// The range checks run only when both IDs are numeric; 100 to 1200 (span 1100) is
			// refused, while 100 to 1100 (span 1000) passes and means 1001 pages.
			if(DbTable.IsNumeric(wIDMax) && DbTable.IsNumeric(wIDMin))
			{
				if (Convert.ToInt32(wIDMax)<Convert.ToInt32(wIDMin))
				{
					Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");	
					return;
				}
				if ((Convert.ToInt32(wIDMax)-Convert.ToInt32(wIDMin))>1000)
				{
					Response.Write("<script>alert('起止ID范围不能超过1000！');history.back(-1);</script>");	
					return;
				}				
			}	
			// A date range needs both ends or neither.
			if ( (wDateTimeMin!="" && wDateTimeMax=="") || (wDateTimeMin=="" && wDateTimeMax!="") )
			{Response.Write("<script>alert('请选择采集资讯的日期范围！');history.back(-1);</script>");	return;}					

			int iCount=0;	
			string	wID;			
			//--提取类别名称	
			string	wSTypeName;
				// Category, subcategory and source must be numeric before they are placed in the
				// query text below.
				if (!DbTable.IsNumeric(wTypeid) || !DbTable.IsNumeric(wTypeSubid))
				{
					Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
					return;
				}
				if (!DbTable.IsNumeric(wSourceweb))
				{
					Response.Write("<script>alert('请选择来源网站');history.back(-1);</script>");
					return;
				}
				// The subcategory must be a child of the chosen category; its name is stored with
				// each new row.
				wSQL="Select TypeName From [bst_Information_Type] Where Parentid=" + wTypeid.ToString() + " And Mid=" + wTypeSubid.ToString();
				SqlDataReader	thisDataReader= SqlHelper.ReaderRows(wSQL);
				if(thisDataReader.Read())
				{wSTypeName=thisDataReader["TypeName"].ToString();}	
				else
				{
					Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
					return;
				}	
				thisDataReader.Close();
			// Each ID from the start to the end of the range, inclusive, is fetched in turn.
			for(int i=Convert.ToInt32(wIDMin);i<=Convert.ToInt32(wIDMax);i++)
			{
			// The CollectionInfoUrl setting is a format string with {0} for the ID; a built-in
			// template is used when the setting is absent.
			wStrURL=String.Format(System.Configuration.ConfigurationManager.AppSettings["CollectionInfoUrl"] ?? "http://content.chinahr.com/Article({0})ArticleInfo.view", i);
				try
				{
					WebRequest wRequest   = WebRequest.Create(wStrURL);
					WebResponse wResponse = wRequest.GetResponse();
					// The page is decoded with Encoding.Default, the system's default code page.
					StreamReader wStreamR= new StreamReader(wResponse.GetResponseStream(),Encoding.Default);
					wContent = wStreamR.ReadToEnd();wResponse.Close();
				}
				catch
				{continue;}

				// Title, body, date and source are cut from the raw HTML between fixed marker
				// strings, so they depend on the source page's markup.
				string wTitle    = DbTable.CutString(wContent,"size=\"4\">","</font");   
				string wContents = DbTable.CutString(wContent,"<p>","</p>");
				string wDate     = DbTable.CutString(wContent,"span class=\"date\">","</span");
				// New rows are stored flagged 1 for IsHr, unpublished, not a topic, in a fixed
				// colour.
				string wIsHr		 = "1";
				string wIsPub		 = "0";
				string wIsTopic  = "0";
				string wAuthor   = DbTable.CutString(wContent,"来源：","</div");
				string wColor	   = "#333333";
				// Pages with no body or no title are skipped.
				if (wContents.Length>0) wContents=wContents.Replace("FONT-FAMILY: 'Times New Roman'","");
				else {continue;}				
				if (wTitle.Length<=0){continue;}					
	
				// The date filter applies only when both ends of the range were given.
				if (wDateTimeMin!="" && wDateTimeMax!=""){
				// An article with no date passes the date filter; one whose date does not parse is
				// skipped.
				DateTime wDateValue,wDateMinValue,wDateMaxValue;
				if (wDate!="" && (!DateTime.TryParse(wDate,out wDateValue) || !DateTime.TryParse(wDateTimeMin,out wDateMinValue) || !DateTime.TryParse(wDateTimeMax,out wDateMaxValue) || wDateValue<wDateMinValue || wDateValue>wDateMaxValue)){continue;}						
				}
				if (wKeyWord.Length>0)
				{
				// The keyword is matched case-sensitively against the whole raw page, markup
				// included, not only the title and body.
				if (wContent.IndexOf(wKeyWord)<0){continue;}					
				}
				//--判断是否存在
				wSQL="Select Nid From [bst_Information_Base] Where SourceWeb=" + wSourceweb + " And SourceNewid=" + i.ToString();
				// SourceWeb plus SourceNewid identify a fetched article, so running the same range
				// again inserts only IDs not yet stored for that source.
				if(SqlHelper.ReaderFlag(wSQL)==false)
				{			
					wID=DbInfo.Information_Base_Add(wTitle,wTypeid,wTypeSubid,wSTypeName,wIsHr,wIsPub,wIsTopic,wAuthor,wAuthor,wColor,wSourceweb,i.ToString(),wSubid);
					// Information_Base_Add returns the new Nid as text, with "0" meaning no row
					// was added.
					if(wID!="0"){				
						// The body is written by a separate update, with single quotes doubled for
						// the SQL literal.
						wSQL = "Update [bst_Information_Base] Set Content='" + wContents.Replace("'", "''") + "' Where Nid=" + wID.ToString();
						SqlHelper.UpdateData(wSQL);
						string wResult=DbInfo.Build_Info(wID);
						iCount++;
					}
				}													
			}
			// Reports how many rows were inserted, then sends the browser back to the previous
			// page.
			Response.Write("<script>alert('共采集到 " + iCount.ToString() + " 条资讯！');history.back(-1);</script>");																	
		}		
		#endregion
	}
}
