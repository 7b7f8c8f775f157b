/*
 * Fills the top-level category list on first load. When a typeid is supplied, the page instead
 * answers with that category's children as plain text and renders nothing else. The same manager
 * session check runs first on every request, here requiring "1005". The chosen subcategory posts
 * back in hid_TypeSubid, which the sub list's onchange script keeps in step.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Info_Search 的摘要说明。
	/// </summary>
	public class Info_Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;

		Publics pub=new Publics();
		Offices ofc=new Offices();
		Database dba=new Database();
		private InfoDB idb = new InfoDB();

		#region 字段/属性
		//属性
		private string ActionID
		{
			get
			{
				// View state wins over the request value, and an empty string in either counts as
				// absent.
				if( this.ViewState["typeid"] != null && this.ViewState["typeid"].ToString()!="" ) return this.ViewState["typeid"].ToString() ; 
				else if( Request["typeid"]!=null && Request["typeid"].ToString()!="" ) return Request["typeid"] ; 
				else return "" ; 
			}
			set{ this.ViewState["typeid"] = value ; }
		}
		#endregion

		#region 子过程
		//自定义
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			Load_Page_Check();
			if (!this.Page.IsPostBack)
			{
				TypeMain_ListLoad();
				ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
				ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
			}
			//二级类查询
			if (ActionID!="") TypeSubFind(ActionID);
			else
			{
				// Without a typeid, the sub list gets a single "-" placeholder, and its value
				// "1000" is mirrored into the hidden field.
				ddl_TypeSubid.Items.Add(new System.Web.UI.WebControls.ListItem("-", "1000"));
				hid_TypeSubid.Value="1000";
			}

		}
		private void Load_Page_Check()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null ) 
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperPwd=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if (ofc.Security_Manage_Valid(SuperName,SuperPwd)==true)
				{
					//系统权限
					if (SuperSet.IndexOf("1005") < 0) Response.Redirect("Error.aspx?Param=9001");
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
		//过程:获取一级类
		private void TypeMain_ListLoad()
		{
			string sqlText;
			sqlText="Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
			SqlDataReader myReader=dba.ReaderRows(sqlText);
			while (myReader.Read())
			{
				// The row whose Mid is "1000" is labelled 不限 instead of its stored name.
				if (myReader["Mid"].ToString()=="1000")
				{
					ddl_Typeid.Items.Add(new System.Web.UI.WebControls.ListItem("不限", myReader["Mid"].ToString()));
				}
				else
				{
					ddl_Typeid.Items.Add(new System.Web.UI.WebControls.ListItem(myReader["TypeName"].ToString(), myReader["Mid"].ToString()));
				}
			}
			myReader.Close();
		}
		//过程:获取二级类
		private void TypeSubFind(string parentNid)
		{
			string returnValue="";
			int parentId;
			// A non-integer parent id skips the query and writes an empty reply. Only the parsed
			// integer goes into the SQL text.
			if (int.TryParse(parentNid, out parentId))
			{
				string sqlText="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+parentId.ToString()+" Order By Orderid Asc";
				DataSet DataSetArray = new DataSet();
				DataSetArray=dba.ReaderDataSet(sqlText);
				if (DataSetArray.Tables[0].Rows.Count!=0)
				{
					for (int i=0;i<DataSetArray.Tables[0].Rows.Count;i++)
					{
						// Each row adds a comma and a "Mid|- TypeName" pair. For example, rows
						// (7,"A") and (9,"B") give ",7|- A,9|- B", and Substring(1) then drops the
						// leading comma.
						returnValue=returnValue+","+DataSetArray.Tables[0].Rows[i][0].ToString()+"|- "+DataSetArray.Tables[0].Rows[i][1].ToString();
					}
					returnValue=returnValue.Substring(1);
				}
			}
			Response.Write(returnValue);
			// The request stops here, so the output is only this list, or an empty string when the
			// parent has no children.
			Response.End();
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
	}
}
