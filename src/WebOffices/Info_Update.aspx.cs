/*
 * Code-behind for an admin page that edits one information record and also serves sub-category
 * lists to its own client script. Every request first checks the admin session; a request that
 * carries a typeid answers with that category's children as plain text and ends there. A first
 * normal load fills the top-level category list and then loads the record named by Nid into the
 * form. Submit checks that the chosen category and sub-category fit together, saves the base
 * fields, writes the content in a separate statement, then calls Info.Build_Info.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// WebOffices_Info_Update 的摘要说明。
	/// </summary>
	public class Info_Update : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox txt_Content;
		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
		protected System.Web.UI.WebControls.TextBox txt_NewFrom;
		protected System.Web.UI.WebControls.TextBox txt_Author;
		protected System.Web.UI.WebControls.CheckBox chk_Best;
		protected System.Web.UI.WebControls.CheckBox chk_Hot;
		protected System.Web.UI.WebControls.CheckBox chk_Flag;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;

		Publics Pub=new Publics();
		Offices Of=new Offices();
		Database DB=new Database();
		InfoDB Info=new InfoDB();
		
		#region TypeID评测属性
		/// <summary>
		/// Prefers a non-empty ViewState value over the request's typeid, and yields "" when
		/// neither has one; Page_Load takes any non-empty result as a sub-category lookup.
		/// </summary>
		private string typeid
		{
			get
			{
				if (this.ViewState["typeid"] !=null && this.ViewState["typeid"].ToString()!="")
				{
					return this.ViewState["typeid"].ToString();
				}
				else if(Request["typeid"] != null && Request["typeid"].ToString()!="")
				{
					return Request["typeid"];
				} 
				else
					return "";
			}
			set
			{
				this.ViewState["typeid"]=value;
			}
		}
		#endregion
		
		#region Page_Load
		/// <summary>
		/// The security check comes first, so a request without a valid admin session is redirected
		/// before any data is read or written.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Security_Manage_Valid();
			if (!Page.IsPostBack)
			{
				// One-time setup on the first load: the editor, the top-level categories and the
				// client handlers on both dropdowns.
				txt_Content.AutoConfigure=FreeTextBoxControls.AutoConfigure.Both;
				Typeid_Load();
				ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
				// The sub-category options can be built on the client, so the chosen value is
				// copied into hid_TypeSubid; btn_Submit_Click reads that hidden field rather than
				// the dropdown.
				ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
			}
			if (typeid!="")
			{
				// V_Typeid ends the response, so a lookup request never reaches Get_Information or
				// any button event.
				V_Typeid(typeid);
			}
			else
			{
				// With no typeid, a placeholder item "-" with value "1000" is added.
				ddl_TypeSubid.Items.Add(new ListItem("-","1000"));
			}
			if (!Page.IsPostBack)
				Get_Information();
		}
		#endregion

		#region 管理员验证子程序
		/// <summary>
		/// Needs all three session values. If the check on Of fails, or a value is missing, the
		/// session is abandoned and the user goes to Login.aspx. SuperSet must contain "1000" as a
		/// substring, otherwise the user is sent to the error page.
		/// </summary>
		private void Security_Manage_Valid()
		{
			if (Session["SuperName"] !=null && Session["SuperCode"] !=null && Session["SuperSet"] !=null)
			{
				string Super_Name=Session["SuperName"].ToString();
				string Super_Code=Session["SuperCode"].ToString();
				string Super_Set=Session["SuperSet"].ToString();
				if (Of.Security_Manage_Valid(Super_Name,Super_Code)==true)
				{
					if (Super_Set.IndexOf("1000")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");//没有权限
					}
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

		#region OnInit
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

		//初始化资讯类别
		private void Typeid_Load()
		{
			string strSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
			DataView dv_Dictionary=new DataView();
			dv_Dictionary=DB.ReaderDataView(strSql);
			ddl_Typeid.DataSource=dv_Dictionary;
			ddl_Typeid.DataValueField="Mid";
			ddl_Typeid.DataTextField="TypeName";
			ddl_Typeid.DataBind();
			dv_Dictionary.Dispose();
		}

		//AJXA 获取数据
		private void V_Typeid(string pid)
		{
			// A pid that is not an integer becomes -1. For example, children (5,"News") and
			// (6,"Tips") build ",5|- News,6|- Tips", and the leading comma is cut to give "5|-
			// News,6|- Tips". No children gives an empty body.
			string Param="";
			int Parentid;
			if (!int.TryParse(pid,out Parentid))
				Parentid=-1;
			string strSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Parentid.ToString()+" Order By Orderid Asc";
			DataSet DS =new DataSet();
			DS=DB.ReaderDataSet(strSql);
			if (DS.Tables[0].Rows.Count !=0)
			{
				for (int i=0; i<DS.Tables[0].Rows.Count; i++) 
				{
					Param+=","+DS.Tables[0].Rows[i][0].ToString()+"|- "+DS.Tables[0].Rows[i][1].ToString();
				}                     
				Param=Param.Substring(1);          
			}
			Response.Write(Param);
			Response.End();
		}

		//初始化编辑数据
		private void Get_Information()
		{
			// Missing Nid falls back to "0"; if no row is read, the form keeps its defaults.
			string Nid="0";
			if (Request.Params["Nid"]!=null)
				Nid=Pub.ReplaceString(Request.Params["Nid"].ToString());
			SqlDataReader dr=Info.Information_Base_Read(Nid);
			if (dr.Read())
			{
				string Flag=dr["Flag"].ToString();
				// Checkboxes are only ever set to true here, which relies on this running on the
				// first load, when they start unchecked.
				if (Flag=="1")
					chk_Flag.Checked=true;
				string Best=dr["Best"].ToString();
				if (Best=="1")
					chk_Best.Checked=true;
				string Hot=dr["Hot"].ToString();
				if (Hot=="1")
					chk_Hot.Checked=true;
				txt_Title.Text=dr["Title"].ToString();
				txt_Content.Text=dr["Content"].ToString();
				txt_Author.Text=dr["Author"].ToString();
				txt_NewFrom.Text=dr["NewFrom"].ToString();
				ddl_TitleColor.SelectedValue=dr["TitleColor"].ToString();
				string Typeid=dr["Typeid"].ToString();
				string TypeSubid=dr["TypeSubid"].ToString();
				// Skipped when the column is a database null, because its string form then equals
				// DBNull.Value.ToString().
				if (Typeid!=System.DBNull.Value.ToString())
				{
					ddl_Typeid.SelectedValue=Typeid;
					// The sub-category list is rebuilt from the stored Typeid so the stored
					// TypeSubid can be selected on the server.
					ddl_TypeSubid.Items.Clear();
					string strSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Typeid+" Order By Orderid Asc";
					SqlDataReader drr=DB.ReaderRows(strSql);
					while(drr.Read())
					{
						ddl_TypeSubid.Items.Add(new ListItem("- "+drr["TypeName"].ToString(),drr["Mid"].ToString()));
					}
					drr.Close();
					// TypeSubid is selected, and mirrored into the hidden field, only if it is
					// among the rebuilt options, so an unchanged submit still posts the stored
					// value.
					if (TypeSubid!=System.DBNull.Value.ToString())
					{
						for(int j=0;j<ddl_TypeSubid.Items.Count;j++)
						{
							if (ddl_TypeSubid.Items[j].Value.ToString()==TypeSubid)
							{
								ddl_TypeSubid.SelectedValue=TypeSubid;
								hid_TypeSubid.Value=TypeSubid;
							}
						}
					}
				}
			}
			dr.Close();
		}

		//更改资讯
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Nid="0";
			if (Request.Params["Nid"]!=null)
				Nid=Pub.ReplaceString(Request.Params["Nid"].ToString());
			int NidValue;
			// A non-numeric Nid becomes "0".
			if (!int.TryParse(Nid,out NidValue))
				Nid="0";
			string strResult;
			string strSql;
			string Title=Pub.ReplaceString(txt_Title.Text.ToString());
			string Typeid=Pub.ReplaceString(ddl_Typeid.SelectedValue.ToString());
			string TypeSubid=Pub.ReplaceString(hid_TypeSubid.Value.ToString());
			// Flag starts at "1" and is cleared when unchecked; Best and Hot start at "0".
			string Flag="1",Best="0",Hot="0";
			string Author=Pub.ReplaceString(txt_Author.Text.ToString());
			string NewFrom=Pub.ReplaceString(txt_NewFrom.Text.ToString());
			string TitleColor=Pub.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			if (chk_Flag.Checked==false)
			{
				Flag="0";
			}
			if (chk_Best.Checked==true)
			{
				Best="1";
			}
			if (chk_Hot.Checked==true)
			{
				Hot="1";
			}
			string TypeSubName="";
			int TypeidValue,TypeSubidValue;
			// Both ids must parse as integers. The query then matches only a sub-category whose
			// parent is the chosen category, so a mismatched pair counts as no selection.
			if (!int.TryParse(Typeid,out TypeidValue) || !int.TryParse(TypeSubid,out TypeSubidValue))
			{
				Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
				return;
			}
			strSql="Select TypeName From [bst_Information_Type] Where Parentid="+TypeidValue.ToString()+" And Mid="+TypeSubidValue.ToString();
			SqlDataReader dr=DB.ReaderRow(strSql);
			// A null reader is treated as no matching sub-category and stops the save.
			if (dr!=null)
			{
				TypeSubName=dr["TypeName"].ToString();
				dr.Close();
			}
			else
			{
				Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
				return;
			}
			strResult=Info.Information_Base_Update(Nid,Title,Typeid,TypeSubid,TypeSubName,Flag,Best,Hot,Author,NewFrom,TitleColor);
			// A result of "0" means the base update failed, and the content is then left
			// untouched.
			if (strResult!="0")
			{
			    // Content is written in its own statement after the base fields, with single
			    // quotes doubled for the SQL literal.
			    strSql="Update [bst_Information_Base] Set Content='"+txt_Content.Text.ToString().Replace("'","''")+"' Where Nid="+Nid.ToString();
				DB.UpdateData(strSql);
				//生成静态
				string TempPubPath = Info.Build_Info(Nid);
				Response.Write("<script>alert('编辑成功！');location.href='Info_All.aspx';</script>");
			}
			else
				lbl_Error.Text="<br>操作失败！请检测数据是否合法";
		}

	}
}
