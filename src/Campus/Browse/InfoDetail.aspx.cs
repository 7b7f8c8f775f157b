/*
 * Shows the detail of one campus item, chosen by the Camid and Mid in the request. On first load
 * BindParam reads the site settings; when WebState is "False" it writes the closing notice and
 * ends the response. Otherwise BindGrid fetches the school name and title for the heading, and
 * DataGridBind fills the DataList. The list's ItemDataBound handler turns each row's picture and
 * text into display HTML. A Camid/Mid pair with no row redirects to error page 6002.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Campus.Browse
{
	public class InfoDetail : System.Web.UI.Page
	{
		public string pub_WebName;	 
		public string pub_WebDomain; 
		public string pub_SchoolName;
		public string pub_Title;
		protected DataList lit_InfoDetail;
		Publics dsPub = new Publics();
		Database dsDB = new Database();
		CampusDB dsCamDB = new  CampusDB();
		Systems dsSystem = new Systems();

		//加载页面
		private void Page_Load(object sender, EventArgs e)
		{
			// BindParam runs first so a closed site stops before any item lookup.
			if (!this.Page.IsPostBack) {BindParam();BindGrid();}	
		}

		//绑定参数
		private void BindParam()
		{
			int p_WebState = 0;
			Systems ds = new DranoVio.Components.Systems(); 
			SqlDataReader dr = ds.System_Parameter_Title(p_WebState.ToString());
			if (dr != null)
			{
	            if (dr["WebState"].ToString() == "False")
				{
				    Response.Write(dr["CloseInfo"].ToString());
				    dr.Close();
				    Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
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

		//绑定数据
		private void BindGrid()
		{
			string P_Camid = "0";
			string P_Mid = "0";
			string strSql;
			if (Request.Params["Camid"] != null && dsPub.IsNumeric(Request.Params["Camid"].ToString())) {P_Camid = dsPub.ReplaceString(Request.Params["Camid"].ToString());}
			if (Request.Params["Mid"] != null && dsPub.IsNumeric(Request.Params["Mid"].ToString())) {P_Mid = dsPub.ReplaceString(Request.Params["Mid"].ToString());}
			strSql="Select Camid,Username,SchoolName,Title From [bsv_Campus_Browse_InfoDetail] Where Camid=" + P_Camid.ToString() + "And Mid=" + P_Mid.ToString();
			SqlDataReader dr = dsDB.ReaderRow(strSql);
			if (dr != null)
			{
				pub_SchoolName = dr["SchoolName"].ToString();
				pub_Title = dr["Title"].ToString();
				dr.Close();
				DataGridBind(P_Camid,P_Mid);
			}
			else {Response.Redirect("../../Public/Error.aspx?Param=6002&Prevurl=../../");}
		}
		
		//绑定信息
		private void DataGridBind(string P_CamidA, string P_MidA)
		{
			DataView dvr = dsCamDB.Campus_Browse_InfoDetail(P_CamidA,P_MidA);
			lit_InfoDetail.DataSource = dvr;
			lit_InfoDetail.DataBind();
			dvr.Dispose();
		}

		//数据绑定
		protected void InfoDetail_ItemDataBound(object sender,DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_PictureUrl = (Label)e.Item.FindControl("lbl_PictureUrl");
				Label lbl_Content    = (Label)e.Item.FindControl("lbl_Content");
				// Picture name and content are read by column position (7 and 5) in the rows
				// Campus_Browse_InfoDetail returns, so reordering that query's columns changes
				// what is shown.
				string p_PictureUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string p_Content    = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				// The picture row is added only when a file name is present; otherwise the label
				// stays empty and the table has no picture line.
				if(p_PictureUrl.Length > 0)
				{
					lbl_PictureUrl.Text= "<tr>";
					lbl_PictureUrl.Text +="<td width=12% bgcolor=#f9f9f9>活动图片：</td>";
					lbl_PictureUrl.Text +="<td width=88%><img src=../../UploadFiles/Campus/InfoFile/" + p_PictureUrl + " width=120 height=120></td>";
					lbl_PictureUrl.Text +="</tr>";
					lbl_PictureUrl.Text +="<tr><td colspan=2 height=1 bgcolor=#dddddd></td></tr>";
				}
				// Empty content leaves lbl_Content unchanged.
				if(p_Content != System.DBNull.Value.ToString() && p_Content !="")
				{
					// Encoding comes before the <br> and &nbsp; replacements so those tags
					// survive, e.g. text "a b\nc" becomes "a&nbsp;b<br>c".
					p_Content =Server.HtmlEncode(p_Content).Replace("\n","<br>");
					p_Content =p_Content.Replace(" ","&nbsp;");					
					lbl_Content.Text=  p_Content;
				}
			}
		}
	}
}
