/*
 * Shows the detail rows for one record picked by the Traid and Mid query values. Page_Load sends a
 * request with no Subid in session to ../../Index.aspx. On the first request it runs
 * Initialize_Web, which can end the response with the closed-site text. It then runs
 * Initialize_Basic, which reads the two names into public fields and, when the row exists, calls
 * Initialize_Data to bind the DataList. LessonDetail_ItemDataBound formats each bound row and
 * decides whether pan_Contact is shown.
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
using DranoVio.Components;

namespace DranoVio.c_Train.Browse
{
	public class LessonDetail : System.Web.UI.Page
	{
		/// <summary>
		/// These public fields are filled only on the first request. A new page object serves each
		/// request and nothing restores them, so on a postback they stay null.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_LessonName;
		protected System.Web.UI.WebControls.DataList lit_LessonDetail;
		Publics apub_cls=new Publics();
		Database adata_cls=new Database();
		Systems asys_cls=new Systems();
		TrainDB alesson_cls=new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) Response.Redirect("../../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					Initialize_Web();
					Initialize_Basic();
				}
			}
		}

		private void Initialize_Web()
		{
			Systems asys_cls=new Systems();
			SqlDataReader adr=asys_cls.System_Parameter_Title(pub_Subid);
			if (adr!=null)
			{
				// Only the exact text "False" closes the site, so an empty string from a null
				// column keeps it open. Response.End stops the page, which means the WebName and
				// WebDomain reads below are never reached for a closed site.
				if (adr["WebState"].ToString()=="False")
				{
					Response.Write(adr["CloseInfo"].ToString());
					adr.Close();
					Response.End();
				}
				pub_WebName=adr["WebName"].ToString();
				pub_WebDomain=adr["WebDomain"].ToString();
				adr.Close();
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

		#region 页面设计函数
		void Initialize_Basic()
		{
			string pubTraid="0";
			string pubMid="0";
			// Each id stays "0" when it is missing or IsNumeric rejects it.
			if ((Request.Params["Traid"]!=null)&&(apub_cls.IsNumeric(Request.Params["Traid"].ToString()))) pubTraid=apub_cls.ReplaceString(Request.Params["Traid"].ToString());
			if ((Request.Params["Mid"]!=null)&&(apub_cls.IsNumeric(Request.Params["Mid"].ToString()))) pubMid=apub_cls.ReplaceString(Request.Params["Mid"].ToString());

			string fsql="Select Traid,Username,TrainName,LessonName From [bsv_Train_Browse_LessonDetail] Where Traid="+pubTraid.ToString()+"And Mid="+pubMid.ToString();
			SqlDataReader fdr=adata_cls.ReaderRow(fsql);
			// ReaderRow returning null counts as no matching row and leads to the error page with
			// code 6002. Otherwise the names are kept and the rows are bound.
			if (fdr!=null)
			{
				pub_TrainName=fdr["TrainName"].ToString();
				pub_LessonName=fdr["LessonName"].ToString();
				fdr.Close();
				Initialize_Data(pubTraid,pubMid);
			}
			else Response.Redirect("../../c_Public/Error.aspx?Param=6002&Prevurl=../../");
		}
		#endregion
		
		#region 数据处理函数
		void Initialize_Data(string pubTraid,string pubMid)
		{
			DataView dv_Pro=alesson_cls.Train_Browse_LessonDetail(pubTraid,pubMid);
			lit_LessonDetail.DataSource=dv_Pro;
			lit_LessonDetail.DataBind();
			dv_Pro.Dispose();
		}
		#endregion

		#region 页面函数
		protected void LessonDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item||e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				Label lbl_Address=(Label)e.Item.FindControl("lbl_Address");
				Label lbl_Objects=(Label)e.Item.FindControl("lbl_Objects");
				Label lbl_Cause=(Label)e.Item.FindControl("lbl_Cause");
				Label lbl_Content=(Label)e.Item.FindControl("lbl_Content");
				Label lbl_Memo=(Label)e.Item.FindControl("lbl_Memo");
				Panel pan_Contact=(Panel)e.Item.FindControl("pan_Contact");

				// Columns are read by position, so the view from Train_Browse_LessonDetail must
				// keep its column order. Index 1 is compared with the session Traid, 8 holds the
				// place pair and 25 to 27 feed the date-range test.
				string tid=((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string tproperty=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string tplace=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string tobjects=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string tcause=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string tcontent=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string tmemo=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				
				string tdegree=((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				string tstartdate=((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
				string tenddate=((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
				
				string[] temp;
				lbl_Property.Text =apub_cls.Train_Property(tproperty);
				// DBNull.Value.ToString() is the empty string, so both tests check for empty text.
				// The place must contain a '-': "12-34" passes "12" and "34" to System_Place_Read,
				// any third part is ignored, and a value with no '-' makes temp[1] throw.
				if ((tplace!=DBNull.Value.ToString())&&(tplace!=""))
				{	temp=tplace.Split('-');
					lbl_Address.Text =asys_cls.System_Place_Read(temp[0],temp[1],"1");
				}
				if ((tobjects!=DBNull.Value.ToString())&&(tobjects!=""))
				{	tobjects=HttpUtility.HtmlEncode(tobjects);
					tobjects=tobjects.Replace("\n","<br>");
					tobjects=tobjects.Replace(" ","&nbsp;");
					lbl_Objects.Text =tobjects;
				}
				if ((tcause!=DBNull.Value.ToString())&&(tcause!=""))
				{	tcause=HttpUtility.HtmlEncode(tcause);
					tcause=tcause.Replace("\n","<br>");
					tcause=tcause.Replace(" ","&nbsp;");
					lbl_Cause.Text =tcause;
				}
				if ((tcontent!=DBNull.Value.ToString())&&(tcontent!=""))
				{	tcontent=HttpUtility.HtmlEncode(tcontent);
					tcontent=tcontent.Replace("\n","<br>");
					tcontent=tcontent.Replace(" ","&nbsp;");
					lbl_Content.Text =tcontent;
				}
				if ((tmemo!=DBNull.Value.ToString())&&(tmemo!=""))
				{	tmemo=HttpUtility.HtmlEncode(tmemo);
					tmemo=tmemo.Replace("\n","<br>");
					tmemo=tmemo.Replace(" ","&nbsp;");
					lbl_Memo.Text =tmemo;
				}

				// Because && short-circuits, the dates are parsed only when "17" is found, so
				// unparsable dates in other rows do not throw. IndexOf matches any substring, so
				// "170" or "117" also passes.
				string tdel="0";
				// The promotion counts only when the account's service items contain "17" and now
				// falls between the start and end dates inclusive; dates that do not parse make
				// Convert.ToDateTime throw.
				if ((tdegree.IndexOf("17")>=0)&&(Convert.ToDateTime(tstartdate)<=DateTime.Now)&&(Convert.ToDateTime(tenddate)>=DateTime.Now))
				{
					tdel="1";       	
				}
				string tdel2="0";
				if (Session["Traid"]!=null&&tid==Session["Traid"].ToString())
				{
					tdel2="1";
				}	
				
				// The panel shows when any one of three things holds: the date-range test passed,
				// the session Traid equals this row's id, or SuperName exists in session. For
				// example, with tid "5" and Session["Traid"] "5" the panel shows even without the
				// date-range test.
				if (tdel=="1" || tdel2=="1" || Session["SuperName"]!=null) pan_Contact.Visible =true;
				    else pan_Contact.Visible =false;
			}
		}

		#endregion
	}
}
