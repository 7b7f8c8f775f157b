/*
 * Serves two roles for a two-level category search. On a normal request it fills the main-category
 * list from top-level types and wires client scripts. When a type id is present in view state or
 * the request, it instead writes that type's children as plain text and ends the response. That
 * text is what the main list's client script handler can request. The sub-list's choice is copied
 * into a hidden field on the client so the value is carried on submit.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.SessionState;
	using System.Data.SqlClient;
    using DranoVio.Components;
	
	
	public class Info_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;

		Publics pb = new Publics();
		Offices os = new Offices();
		Database DB = new Database();
        InfoDB ib = new InfoDB();

		public string pub_Subid;

		
		/// <summary>
		/// View state takes precedence over the request's typeid value; an empty string in either
		/// is treated as absent, and "" is returned when neither holds a value.
		/// </summary>
		private string p_Typeid 
		{
			get
			{
				if(this.ViewState["typeid"] != null && this.ViewState["typeid"].ToString() != "")
				{
					return this.ViewState["typeid"].ToString();
				}
				else
				{
					if(Request["typeid"] != null && Request["typeid"].ToString() != "") 
					{
						return Request["typeid"];
					}
					else
					{
						return "";
					}
				}
			}
			set
			{
				this.ViewState["typeid"] = value;
			}
		}
						

		private void Page_Load(object sender, System.EventArgs e)
		{
			//***判断是否登陆***
			if(Session["Subid"] == null)  Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();


			if(!this.IsPostBack)
			{
				//***下面是安全设置***
				Validate_System_Subweb();

				//***绑定主类***
				Binary_TypeMain();

				//***绑定搜索***
				ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
				// Copies the chosen sub-type value into the hidden field whenever the sub-list
				// changes.
				ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
			}


			//***判断是否有回传值***
			if(p_Typeid != "")
			{
				// This call writes the child list and ends the response, so the page markup is
				// never rendered on such a request.
				Auto_Data_Secletd(p_Typeid);
			}
			else
			{
				// Without a type id, the sub-list shows a single "-" entry whose value 1000 is
				// also placed in the hidden field.
				ddl_TypeSubid.Items.Add(new ListItem("-","1000"));
				hid_TypeSubid.Value = "1000";
			}

			// / 在此处放置用户代码以初始化网页			

		}

		//***当前分站有效验证***
		private void Validate_System_Subweb() 
		{
			if(Session["SuperName"] != null && Session["Subid"] != null) 
			{	
				string fnt_SuperName = Session["SuperName"].ToString();
				string fnt_Subid = Session["Subid"].ToString();
				
				//***当前分站有效性验证***
				if(!os.System_Subweb_Valid(fnt_SuperName,fnt_Subid)) Response.Redirect("Login.aspx");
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


		//***绑定主类别***
		private void Binary_TypeMain()
		{
			string sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader sdr = DB.ReaderRows(sql);
			while(sdr.Read()) 
			{
                // The top-level row with Mid 1000 is listed under a fixed label instead of its
                // stored type name.
                if (sdr["Mid"].ToString() == "1000")
                {
                    ddl_Typeid.Items.Add(new ListItem("不限", sdr["Mid"].ToString()));
                }
                else
                {
                    ddl_Typeid.Items.Add(new ListItem(sdr["TypeName"].ToString(), sdr["Mid"].ToString()));
                }
			}
			sdr.Close();
		}


		//***绑定关联数据***
		private void Auto_Data_Secletd(string p_Parentid) 
		{
			string S = "";
			int parentid;
			// A non-numeric type id skips the query, so an empty string is written.
			if(int.TryParse(p_Parentid, out parentid))
			{
				string sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + parentid.ToString() + " Order By Orderid Asc";
				System.Data.DataSet ds = new System.Data.DataSet();
				ds = DB.ReaderDataSet(sql);
				if(ds.Tables[0].Rows.Count != 0) 
				{
					for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ ) 
					{
						// Each row adds ",Mid|- TypeName". For rows (5,"A") and (7,"B") the result
						// is ",5|- A,7|- B", and the Substring below drops the leading comma.
						S = S + "," + ds.Tables[0].Rows[i][0].ToString() + '|' + '-' + ' ' + ds.Tables[0].Rows[i][1].ToString();
					}
					S = S.Substring(1);
				}
			}
			//***返回数据***
			Response.Write(S);
			Response.End();
		}
	}
}
