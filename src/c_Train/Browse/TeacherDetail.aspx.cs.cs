/*
 * Shows one teacher row picked by the Traid and Mid query values. After the session Subid check
 * and the closed-site check in Initialize_Web, Initialize_Basic reads the account and RealName
 * values and redirects to the error page with code 6002 when no row comes back. Initialize_Data
 * then binds the rows, and TeacherDetail_ItemDataBound builds the photo tag and formats the resume
 * text for each one.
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
	public class TeacherDetail : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_TeacherName;
		protected System.Web.UI.WebControls.DataList lit_TeacherDetail;
		Publics apub_cls=new Publics();
		Database adata_cls=new Database();
		TrainDB alesson_cls=new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) Response.Redirect("../../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				// Loading happens only on the first request, so a postback neither queries nor
				// rebinds.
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
				// Response.End stops the page, so a closed site never reaches the WebName and
				// WebDomain reads.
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
			// Either id stays "0" when it is missing or IsNumeric rejects it.
			if ((Request.Params["Traid"]!=null)&&(apub_cls.IsNumeric(Request.Params["Traid"].ToString()))) pubTraid=apub_cls.ReplaceString(Request.Params["Traid"].ToString());
			if ((Request.Params["Mid"]!=null)&&(apub_cls.IsNumeric(Request.Params["Mid"].ToString()))) pubMid=apub_cls.ReplaceString(Request.Params["Mid"].ToString());

			string fsql="Select Traid,Username,TrainName,RealName From [bsv_Train_Browse_TeacherDetail] Where Traid="+pubTraid.ToString()+"And Mid="+pubMid.ToString();
			SqlDataReader fdr=adata_cls.ReaderRow(fsql);
			// A null reader counts as not found. pub_TeacherName takes the RealName column.
			if (fdr!=null)
			{
				pub_TrainName=fdr["TrainName"].ToString();
				pub_TeacherName=fdr["RealName"].ToString();
				fdr.Close();
				Initialize_Data(pubTraid,pubMid);
			}
			else Response.Redirect("../../c_Public/Error.aspx?Param=6002&Prevurl=../../");
		}
		#endregion
		
		#region 数据处理函数
		void Initialize_Data(string pubTraid,string pubMid)
		{
			DataView dv_Pro=alesson_cls.Train_Browse_TeacherDetail(pubTraid,pubMid);
			lit_TeacherDetail.DataSource=dv_Pro;
			lit_TeacherDetail.DataBind();
			dv_Pro.Dispose();
		}
		#endregion

		#region 页面函数
		protected void TeacherDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item||e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_ResumeDesc=(Label)e.Item.FindControl("lbl_ResumeDesc");
				Label lbl_PhotoUrl=(Label)e.Item.FindControl("lbl_PhotoUrl");
				// Index 6 is the resume text and 7 the photo file name, by position in the
				// Train_Browse_TeacherDetail view.
				string tresumedesc=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string tphotourl=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				// A null photo column reads as the empty string and produces no tag. Otherwise the
				// name is attribute-encoded, joined to the fixed upload folder and shown at 75 by
				// 90.
				if (tphotourl.Length>0) lbl_PhotoUrl.Text ="<img src=\"../../UploadFiles/Train/TeacherFile/"+HttpUtility.HtmlAttributeEncode(tphotourl)+"\" width=75 height=90>";
				if ((tresumedesc!=DBNull.Value.ToString())&&(tresumedesc!=""))
				{
					// Encoding comes before the <br> and &nbsp; replacements so that only the
					// markup added here is live.
					string strTmp=HttpUtility.HtmlEncode(tresumedesc);
					// For example, "a  b\nc" becomes "a&nbsp;&nbsp;b<br>c".
					strTmp=strTmp.Replace("\n","<br>");
					strTmp=strTmp.Replace(" ","&nbsp;");
					lbl_ResumeDesc.Text =strTmp;
				}
			}
		}

		#endregion
	}
}
