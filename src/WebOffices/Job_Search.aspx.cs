/*
 * Serves a job search form for signed-in back-office users, and also answers the form's own
 * cascading-dropdown requests. Every request first passes the session check in Manage_Valid. A
 * first load fills the trade, top-level job type and top-level area lists from lookup tables and
 * wires client onchange handlers. When a jobtypeid or provinceid value arrives, the page instead
 * writes a plain-text list of that entry and its children and ends the response, so the
 * client-side XmlPost_ functions can fill the second-level lists.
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


namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Search 的摘要说明。
	/// </summary>
	public class Job_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;

		/// <summary>
		/// Helpers created per page instance; IBLL_Database runs the SQL strings built below.
		/// </summary>
		Publics		IBLL_Publics	=	new Publics();
		Offices		IBLL_Offices	=	new Offices();
		Database	IBLL_Database	=	new Database();


		/// <summary>
		/// Reads the id from ViewState first, then from Request, which searches the query string,
		/// form, cookies and server variables; returns "" when neither holds a non-empty value.
		/// Page_Load treats a non-empty result as a request for the sub-type list.
		/// </summary>
		string strJobTypeID
		{
			get{
				if (ViewState["jobtypeid"] != null && (ViewState["jobtypeid"].ToString() != ""))
					return ViewState["jobtypeid"].ToString();
				else
					if ((Request["jobtypeid"] != null) && (Request["jobtypeid"].ToString() != ""))
						return Request["jobtypeid"];
					else
						return "";
			}
			set
			{
				ViewState["jobtypeid"] = value;
			}
		}

		/// <summary>
		/// Same lookup order as strJobTypeID but for provinceid; a non-empty value makes the page
		/// answer with a city list.
		/// </summary>
		string strProvinceID
		{
			get{
				if (ViewState["provinceid"] != null && (ViewState["provinceid"].ToString() != ""))
					return ViewState["provinceid"].ToString();
				else
					if ((Request["provinceid"] != null) && (Request["provinceid"].ToString() != ""))
						return Request["provinceid"];
					else
						return "";
			}
			
			set
			{
				ViewState["provinceid"]=value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			/*==> 页面验证与权限管理 <格式:IBLL_Offices.Security_Manage_Valid(Session["SuperName"].ToString(),Session["SuperCode"].ToString())==true+栏位权限 启用;否则==>*/
			Manage_Valid();
			// Dropdowns and handlers are set up only on the first GET; on postback the lists come
			// back from ViewState.
			if (!Page.IsPostBack)
			{
				Load_Trade();


				Load_JobType();

				ddl_JobType.Attributes.Add("onchange","XmlPost_JobTypeSub(this);");
				
				// This list's options are filled in the browser, so the chosen value is copied
				// into hid_JobTypeSub for the server to read.
				ddl_JobTypeSub.Attributes.Add("onchange","javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

				Load_Place();

				ddl_WorkPlaceArea.Attributes.Add("onchange","XmlPost_WorkPlaceCity(this);");
				ddl_WorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
			}

			// XmlPost_JobTypeSub ends the response, so when a jobtypeid is present nothing after
			// this call runs, including the province branch and page rendering.
			if (strJobTypeID != "")
				XmlPost_JobTypeSub(strJobTypeID);
			else
				ddl_JobTypeSub.Items.Add(new ListItem("不限","1000"));

				
			if (strProvinceID != "")
				XmlPost_WorkPlaceCity(strProvinceID);
			else
				ddl_WorkPlaceCity.Items.Add(new ListItem("不限","1000"));
		}
        #region 页面验证与权限管理
        //页面验证与权限管理
        private void Manage_Valid()
        {
            // All three session values must be present; otherwise the session is dropped and the
            // user is sent to Login.aspx, which ends the request.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strGroup = Session["SuperName"].ToString();
                string strPwd = Session["SuperCode"].ToString();
                string strCase = Session["SuperSet"].ToString();

                // Credentials are re-checked on every request; valid users also need "0606" inside
                // their SuperSet string, or they go to the error page with code 9001.
                if (IBLL_Offices.Security_Manage_Valid(strGroup, strPwd))
                {
                    if (strCase.IndexOf("0606") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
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

		/// <summary>
		/// 加载职位类别
		/// </summary>
		private void Load_JobType()
		{
			// Only top-level types (Parentid=0), in Orderid order; the entry whose Jid is "1000"
			// is shown with a fixed unrestricted label instead of its stored name.
			string strSQL	= @"Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";

			SqlDataReader dr = IBLL_Database.ReaderRows(strSQL);
			
			while (dr.Read())
			{
                if (dr["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("职能不限", dr["Jid"].ToString()));
                else 
                    ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString()));
			}

			dr.Close();
		}

		private void XmlPost_JobTypeSub (string strId)
		{
			string strResult = "";

			// A non-numeric id is replaced by -1 before being concatenated into the SQL text.
			if (!IBLL_Publics.IsNumeric(strId))
				strId = "-1";

			// Matches the entry itself plus its direct children. Ordering by Parentid puts the
			// entry first when its Parentid is lower than its children's, e.g. top-level id 5 with
			// parent 0.
			string strSQL	= "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + strId + " or Parentid=" + strId  + " Order By Parentid Asc,Orderid Asc" ;

			DataSet dtsResult = new DataSet();
			dtsResult = IBLL_Database.ReaderDataSet(strSQL);

			if (dtsResult.Tables[0].Rows.Count != 0)
			{
				// Builds "id|name" items joined by commas, with children prefixed "- ". Rows
				// (5,IT), (51,Dev), (52,QA) give ",5|IT,51|- Dev,52|- QA", and Substring(1) drops
				// the leading comma. No rows gives an empty body.
				strResult = strResult + "," + dtsResult.Tables[0].Rows[0][0].ToString() + "|" + dtsResult.Tables[0].Rows[0][1].ToString();

				for (int intI = 1; intI < dtsResult.Tables[0].Rows.Count; intI ++)
				{
					strResult = strResult + "," + dtsResult.Tables[0].Rows[intI][0].ToString() + "|- " + dtsResult.Tables[0].Rows[intI][1].ToString();
				}

				strResult = strResult.Substring(1);
			}

			Response.Write(strResult);
			// Ending here stops the page lifecycle, so only the list text reaches the client.
			Response.End();
		}

		/// <summary>
		/// 加载地点列表
		/// </summary>
		private void Load_Place()
		{
			string strSQL	= @"Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

			SqlDataReader dr = IBLL_Database.ReaderRows(strSQL);

			while (dr.Read())
            {
                // Same "1000" special case as Load_JobType, applied to the top-level area list.
                if (dr["Pid"].ToString() == "1000")
                    ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限",dr["Pid"].ToString()));
                else
                    ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}

			dr.Close();
		}


		/// <summary>
		/// 加载省市
		/// </summary>
		private void XmlPost_WorkPlaceCity (string strId)
		{
			string strResult = "";

			if (!IBLL_Publics.IsNumeric(strId))
				strId = "-1";

			// Mirrors XmlPost_JobTypeSub on the place table: the area row, then its child places,
			// in the same "id|name,id|- name" format.
			string strSQL	= "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strId + " or Parentid=" + strId  + " Order By Parentid Asc,Orderid Asc" ;

			DataSet dtsResult = new DataSet();
			dtsResult = IBLL_Database.ReaderDataSet(strSQL);

			if (dtsResult.Tables[0].Rows.Count != 0)
			{
				strResult = strResult + "," + dtsResult.Tables[0].Rows[0][0].ToString() + "|" + dtsResult.Tables[0].Rows[0][1].ToString();

				for (int intI = 1; intI < dtsResult.Tables[0].Rows.Count; intI ++)
				{
					strResult = strResult + "," + dtsResult.Tables[0].Rows[intI][0].ToString() + "|- " + dtsResult.Tables[0].Rows[intI][1].ToString();
				}

				strResult = strResult.Substring(1);
			}

			Response.Write(strResult);
			Response.End();
		}

		private void Load_Trade()
		{
			// All trades, with no parent filter, in Orderid order.
			string strSQL	= @"Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			
			SqlDataReader dr = IBLL_Database.ReaderRows(strSQL);

			while (dr.Read())
				ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));

			dr.Close();
		}
	}
}
