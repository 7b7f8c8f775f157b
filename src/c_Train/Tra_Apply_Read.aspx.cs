/*
 * Shows one bst_Train_Apply record in a popup window and marks it read. On the first request,
 * Page_Load checks Subid and then runs CheckLogin, GetWebInfo and BindData in order. BindData
 * takes Mid from the request and looks the row up together with the session's Traid. It sets Flag
 * to 1 if the flag is still 0, then binds the full row to lit_Apply. Apply_ItemDataBound converts
 * the property, type and mans codes through Publics and HTML-encodes the description for display.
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

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Apply_Read 的摘要说明。
	/// </summary>
	public class Tra_Apply_Read : System.Web.UI.Page
	{
		DranoVio.Components.Publics pub = new DranoVio.Components.Publics();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_WebName;
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_Subid, pub_WebDomain;
	
		protected System.Web.UI.WebControls.DataList lit_Apply;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // This is checked on every request; Response.Redirect ends it, so Subid is never null
            // below.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
			if(!this.Page.IsPostBack)
			{
				CheckLogin();
                GetWebInfo();
				BindData();
			}		
		}

        #region CheckLogin 验证是否登陆
        private void CheckLogin()
        {
            // Because the page runs as a popup, a missing login is reported with an alert and the
            // window closes itself instead of redirecting.
            if (Session["Traid"] == null || Session["traUsername"] == null)
            {
                Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
                Response.End();
            }
        }
        #endregion

        #region GetWebInfo 取得页面公共数据
        private void GetWebInfo()
        {
            DranoVio.Components.Systems Dal = new DranoVio.Components.Systems();
            SqlDataReader Srd = Dal.System_Parameter_Title(pub_Subid);
            if (Srd != null)
            {
                // The disabled-site text replaces the page, and the reader is closed before
                // Response.End stops the request.
                if (Srd["WebState"].ToString() == "False")
                {
                    Response.Write(Srd["CloseInfo"].ToString());
                    Srd.Close();
                    Response.End();
                }
                pub_WebName = Srd["WebName"].ToString();
                pub_WebDomain = Srd["WebDomain"].ToString();
                Srd.Close();
            }
        }
        #endregion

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

		#region BindData 显示报名信息
		private void BindData()
		{
			string Mid="0";
			// Mid stays "0" when the parameter is missing or not numeric, so the lookup then asks
			// for Mid=0.
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())) Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			
			// PrevUrl keeps Mid so the same record can be reopened after logging in.
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
			string Traid = Session["Traid"].ToString();

			//绑定数据列表
			string strSql="Select Mid,Flag From [bst_Train_Apply] Where Traid=" + Traid + " And Mid=" + Mid.ToString();
			SqlDataReader Srd = db.ReaderRow(strSql);
			// A null reader means no row for this Traid and Mid, and the response ends with the
			// not-found text.
			if (Srd!=null)
			{
                // Srd is read without calling Read, so the code expects ReaderRow to return a
                // reader already on its row; the flag is set before the display query, so the list
                // page shows the read icon on its next load.
                if (Srd["Flag"].ToString() == "0")
                {
                    strSql = "Update [bst_Train_Apply] Set Flag=1 Where Traid=" + Traid + " And Mid=" + Mid.ToString();
                    db.UpdateData(strSql);    //更新flag标识为已读
                }

				// The order of this select list fixes the ItemArray positions used in
				// Apply_ItemDataBound: Property 3, Type 4, Mans 6, TrainDesc 9.
				strSql="Select Mid,Traid,Title,Property,Type,UserType,Mans,BeginDate,EndDate,TrainDesc,Linkman,Phone,Fax,Email,Mt,Address,UpdateDate From [bst_Train_Apply] Where Traid=" + Traid + " And Mid=" + Mid.ToString();
				DataView Dsc = db.ReaderDataView(strSql);

				lit_Apply.DataSource = Dsc;
				lit_Apply.DataBind();
				Dsc.Dispose();
			}
			else
			{
				Response.Write("没有找到该信息！");
				Response.End();
			}
			// The first reader stays open until both database calls finish; on the not-found path
			// Response.End stops the request before this line.
			Srd.Close();
		}
		#endregion

		#region Apply_ItemDataBound 循环时需处理的函数
		protected void Apply_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_Type = (Label)e.Item.FindControl("lbl_Type");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");

				string property = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();//property
				string type = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();//type
				string mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();//mans
				string desc=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();//TrainDesc

				lbl_Property.Text=pub.Train_Property(property);
				lbl_Type.Text=pub.Train_Type(type);
				lbl_Mans.Text=pub.Train_Mans(mans);
				// The description is set only when it is not null or empty; otherwise the label
				// keeps what the markup gives it.
				if(desc != System.DBNull.Value.ToString() && desc != "")
				{
					// Encoding comes before the replacements, so the inserted <br> and &nbsp; stay
					// markup while tags in the stored text show as plain text, and line breaks and
					// runs of spaces keep their layout.
					desc=HttpUtility.HtmlEncode(desc);
					desc=desc.Replace("\n","<br>");
					desc=desc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text=desc;
				}
			}
		}
		#endregion

	}
}
