/*
 * Lets a logged-in person list, add, edit and delete the English-language (Lang 2) certificate
 * entries of one of their resumes. On first load, Page_Load checks the session, reads the site
 * parameters, binds the certificate list and fills the year, month and top-level category
 * dropdowns. GetUserOperate then reads the Action query value and either deletes an entry, opens
 * the edit panel filled from the stored row, or shows the add panel. A request that carries certid
 * is answered by XmlPost_Select with a plain-text list of subcategories, and that response ends
 * there. The add and update buttons save through ResumeDB, stamp update dates on the resume and
 * account tables, rebuild the static HTML resume and redirect back to the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// 说明: 证书认证
	/// </summary>
	public class Res_Resume_EnCert : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_MyCertificate;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginMonth;
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		protected System.Web.UI.WebControls.DropDownList ddl_CertType;
		protected System.Web.UI.WebControls.RangeValidator rav_CertType;
		protected System.Web.UI.WebControls.DropDownList ddl_CertSub;
		protected System.Web.UI.WebControls.RangeValidator rav_CertSub;
		protected System.Web.UI.WebControls.TextBox txt_CertName;
		protected System.Web.UI.WebControls.TextBox txt_Grade;
		protected System.Web.UI.WebControls.CheckBox chk_State;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginYear;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CertSub;
		/// <summary>
		/// pub_Subid is filled from the session on every request before any handler runs, while
		/// pub_WebName is filled by GetSubSite only on the first, non-postback load.
		/// </summary>
		public string pub_WebName,pub_Subid;
		Publics dll = new Publics();
		Database dba = new Database();
		Systems sys = new Systems();
		ResumeDB Resume = new ResumeDB();

		/// <summary>
		/// The ViewState value wins when it is non-empty. Otherwise the request's certid is used,
		/// and "" means no subcategory request.
		/// </summary>
		private string ViewState_certid
		{
			get 
			{
				if (ViewState["certid"] != null && ViewState["certid"].ToString() != "")
					return ViewState["certid"].ToString();
				else if (Request["certid"] != null && Request["certid"].ToString() != "")
					return Request["certid"].ToString();
				else
					return "";
			}
			set { ViewState["certid"] = value; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the response here, so the rest of the page never runs without
			// a site id in the session.
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// GetCertYear and GetCertType must fill their dropdowns before GetUserOperate runs
				// further down, because edit mode assigns SelectedValue on them and needs matching
				// items to be present.
				if (!Page.IsPostBack)
				{
					//检查登录
					CheckPerLogin();
					//取得本地请求~
					GetSubSite();
					ShowData();
					GetCertYear();
					GetCertType();
					ddl_CertType.Attributes.Add("onchange","XmlPost_Cert(this);");
					// The submit handlers read the subcategory from hid_CertSub, not from
					// ddl_CertSub, so this script copies every change of selection into the hidden
					// field.
					ddl_CertSub.Attributes.Add("onchange","javascript:document.Form1.hid_CertSub.value=this.options[this.selectedIndex].value;");
				}
				// When certid is present, XmlPost_Select writes its list and ends the response, so
				// GetUserOperate below is not reached on that request.
				if (ViewState_certid!="")
					XmlPost_Select(ViewState_certid);
				else
					ddl_CertSub.Items.Add(new ListItem("Please Select","1000"));
				if (!Page.IsPostBack) GetUserOperate();
			}
		}

		#region 检查登录
		private void CheckPerLogin()
		{
			string iResid="0";
			// Resid is used here only to build the return URL, so that after logging in the person
			// comes back to the same resume.
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") iResid=dll.ReplaceString(Request.Params["Resid"].ToString());
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
		}
		#endregion

		#region 本地请求
		/// <summary>
		/// Reads the parameter row for pub_Subid. If WebState reads "False", it writes the closing
		/// notice and ends the response before the page renders.
		/// </summary>
		private void GetSubSite()
		{
			Systems sys =new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);

			if (dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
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

		#region 检考用户是否有编辑权限
		/// <summary>
		/// Resid and Mid default to "0", and the Action value chooses the mode. The resume must
		/// belong to the logged-in Perid, or the person is sent to the error page with Param 1001
		/// before any delete or read.
		/// </summary>
		private void GetUserOperate()
		{
			string sResid="";
			string sql,sPerid,sPerName;
			string sAction="";
			string iResid="0";
			string iMid="0";

			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") iResid=dll.ReplaceString(Request.Params["Resid"].ToString());
			int iResidCheck;
			// A non-integer Resid such as "abc" falls back to "0", so only integer text is
			// concatenated into the queries below. Mid gets the same handling.
			if (!int.TryParse(iResid,out iResidCheck)) iResid="0";
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="") iMid=dll.ReplaceString(Request.Params["Mid"].ToString());
			int iMidCheck;
			if (!int.TryParse(iMid,out iMidCheck)) iMid="0";
			if(Request.Params["Action"]!=null) sAction=Request.Params["Action"].ToString();

			//检考登录用户是否为Resid拥有者
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			sPerid=Session["Perid"].ToString();
			sPerName=Session["perUsername"].ToString();
			sql="Select Resid From [bst_Person_Resume] Where Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
			if (!dba.ReaderFlag(sql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();
			}

			//删除
			if(sAction=="delete")
			{
				// A return value of "1" counts as a successful delete. Only then are the flag, the
				// update dates and the static page refreshed.
				sResid=Resume.Person_Certificate_Delete(sPerid,iResid,iMid);
				if(sResid=="1")	//更新主表中是否填写英文证书认证EnStateCert
				{
					// Lang=2 matches the language the add handler stores, so EnStateCert is reset
					// to 0 only when no English certificate is left on this resume.
					sql="Select Mid From [bst_Person_Certificate] Where Lang=2 And Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
					if (!dba.ReaderFlag(sql))
					{
						sql="Update [bst_Person_Resume] Set EnStateCert=0 Where Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
						dba.UpdateData(sql);
					}
					sql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
					dba.UpdateData(sql);
					sql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
					dba.UpdateData(sql);
					//重新创建静态页,增加新简历后要重建一下静态HTML页面
					string sCode=Resume.Build_HtmlResume(sPerid,iResid,pub_Subid);
				}
				// The redirect happens whether or not the delete succeeded, and it drops Action
				// and Mid so a refresh does not repeat the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			}
			else if(sAction=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="Edit Certifications";
				// Each column's text is compared with DBNull.Value's text, so a null column leaves
				// its control unchanged instead of assigning a value that is not in the list.
				SqlDataReader r=Resume.Person_Certificate_Read(sPerid,iResid,iMid);
				if (r.Read())
				{
					string iObtainYear=r["ObtainYear"].ToString();
					if(iObtainYear!=System.DBNull.Value.ToString())
						ddl_BeginYear.SelectedValue=iObtainYear;
					string iObtainMonth=r["ObtainMonth"].ToString();
					if(iObtainMonth!=System.DBNull.Value.ToString())
						ddl_BeginMonth.SelectedValue=iObtainMonth;
					string iCertType=r["CertType"].ToString();
					string iCertSub=r["CertSub"].ToString();
					if(iCertType!=System.DBNull.Value.ToString())
					{
						ddl_CertType.SelectedValue=iCertType;
				
						//绑定二级
						ddl_CertSub.Items.Clear();
						int iCertTypeId;
						if (int.TryParse(iCertType,out iCertTypeId))
						{
							sql=@"Select Mid,enName From [bst_System_Certificate] Where Parentid="+iCertTypeId.ToString()+" Order by Orderid Asc";
							SqlDataReader dr=dba.ReaderRows(sql);
							while(dr.Read())
							{
								ddl_CertSub.Items.Add(new ListItem("- "+dr["enName"].ToString(),dr["Mid"].ToString()));
							}
							dr.Close();
						}

						if(iCertSub!=System.DBNull.Value.ToString())
						{
							// The stored CertSub is selected only if it appears among the rebuilt
							// items. It is then mirrored into hid_CertSub, so saving without
							// touching the dropdown keeps it.
							for (int i=0;i<ddl_CertSub.Items.Count;i++)
							{
								//给下拉框赋值
								if (ddl_CertSub.Items[i].Value.ToString()==iCertSub)
								{
									ddl_CertSub.SelectedValue=iCertSub;

									//创建二级隐藏字符
									hid_CertSub.Value=iCertSub;
								}
							}
						}
					}
					txt_CertName.Text=r["CertName"].ToString();
					txt_Grade.Text=r["Grade"].ToString();
					// Only a stored State of "0" clears the checkbox. Any other value, including
					// null, leaves it checked.
					chk_State.Checked=true;
					if(r["State"].ToString()=="0")
						chk_State.Checked=false;
				}
				r.Close();
			}
			else
			{
				//加载添加界面
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="Add Certifications";
			}
		}
		#endregion

		#region 取得证书获取年份
		private void GetCertYear()
		{
			// If the current year is Y, the list runs from Y down to Y-70, newest first, which
			// gives 71 entries.
			int i_Old=Convert.ToInt32(DateTime.Now.Year.ToString())-70;
			int i_Now=Convert.ToInt32(DateTime.Now.Year.ToString());
			for (int i=i_Now;i>=i_Old;i--)
			{
				ddl_BeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
			// The month values are 1 to 12, with the text equal to the value and no leading zero.
			for (int i=1;i<=12;i++)
			{
				ddl_BeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}
		}
		#endregion

		#region 绑定证书分类
		/// <summary>
		/// Top-level categories are the rows with Parentid=0, ordered by Orderid, with Mid as the
		/// value and enName as the text.
		/// </summary>
		private void GetCertType()
		{
			string sql=@"Select Mid,enName From [bst_System_Certificate] Where Parentid=0 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dba.ReaderDataView(sql);
			ddl_CertType.DataSource=dv;
			ddl_CertType.DataValueField="Mid";
			ddl_CertType.DataTextField="enName";
			ddl_CertType.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 二级分类
		/// <summary>
		/// Writes one "Mid|- enName" pair per child row, joined by commas. For example, rows
		/// (5,"A") and (6,"B") give "5|- A,6|- B". Substring(1) strips the leading comma. A
		/// non-integer mid or a category without children writes nothing, and the page then ends
		/// instead of rendering.
		/// </summary>
		private void XmlPost_Select(string mid)
		{
			string s="";
			int iParentid;
			if (int.TryParse(mid,out iParentid))
			{
				string sql=@"Select Mid,enName From [bst_System_Certificate] Where Parentid="+iParentid.ToString()+" Order By Orderid Asc";
				DataSet ds_1=new DataSet();
				ds_1=dba.ReaderDataSet(sql);
				if (ds_1.Tables[0].Rows.Count!=0)
				{
					for(int i = 0;i < ds_1.Tables[0].Rows.Count;i++)
					{
						s+=","+ds_1.Tables[0].Rows[i][0].ToString()+"|- "+ds_1.Tables[0].Rows[i][1].ToString();
					}
					s=s.Substring(1);
				}
			}

			Response.Write(s);
			Response.End();
		}
		#endregion

		#region 显示证书认证
		/// <summary>
		/// Binds the person's language "2" certificates for this resume. A non-integer Resid falls
		/// back to "0", as in GetUserOperate.
		/// </summary>
		private void ShowData()
		{
			string iResid="0";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") iResid=dll.ReplaceString(Request.Params["Resid"].ToString());
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			string sPerid=Session["Perid"].ToString();
			int iResidCheck;
			if (!int.TryParse(iResid,out iResidCheck)) iResid="0";
			DataView dv=Resume.Person_Certificate_List(sPerid,iResid,"2");
			lit_MyCertificate.DataSource=dv;
			lit_MyCertificate.DataBind();
			dv.Dispose();
		}
		#endregion

		#region 显示资料项目-绑定数据
		/// <summary>
		/// Only data rows are filled, so header and footer items are skipped. The values are read
		/// by column position 3 to 7, which ties this code to the column order returned by
		/// Person_Certificate_List.
		/// </summary>
		protected void lit_MyCertificate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_ObtainDate=(Label)e.Item.FindControl("lbl_ObtainDate");
				Label lbl_CertName=(Label)e.Item.FindControl("lbl_CertName");
				string obtainyear=((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
				string obtainmonth=((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString();
				string certtype=((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string certsub=((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				string certname=((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();

				// The row number is ItemIndex+1, so the first item shows 1. The date shows as
				// year/month, for example Y/3.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);	
				lbl_ObtainDate.Text=obtainyear+"/"+obtainmonth+"";
				// An empty CertName falls back to a name looked up from the category and
				// subcategory ids in language "2".
				if(certname.Length>0)
					lbl_CertName.Text=certname;
				else
					lbl_CertName.Text=sys.System_Certificate_Read(certtype,certsub,"2");
			}
		}
		#endregion

		#region 事件-AddSubmit
		/// <summary>
		/// The entry is saved with language "2", and the subcategory comes from hid_CertSub. A
		/// checked box stores State "1" and an unchecked box stores "0".
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string iSubid=pub_Subid;
			string sPerid,sPerName;
			string iResid="0";
			string strSql,objType;
			string iLang="2";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") iResid=dll.ReplaceString(Request.Params["Resid"].ToString());
			int iResidCheck;
			if (!int.TryParse(iResid,out iResidCheck)) iResid="0";
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			sPerid=Session["Perid"].ToString();
			sPerName=Session["perUsername"].ToString();

			string iObtainYear=dll.ReplaceString(ddl_BeginYear.SelectedValue.ToString());
			string iObtainMonth=dll.ReplaceString(ddl_BeginMonth.SelectedValue.ToString());	
			string sCertType=dll.ReplaceString(ddl_CertType.SelectedValue.ToString());
			string sCertSub=dll.ReplaceString(hid_CertSub.Value.ToString());
			string sCertName=dll.ReplaceString(txt_CertName.Text.ToString());
			string sGrade=dll.ReplaceString(txt_Grade.Text.ToString());
			string iState="1";
			if(!chk_State.Checked)
			{
				iState="0";
			}
			//添加子项
			objType=Resume.Person_Certificate_Add(sPerid,sPerName,iResid,iObtainYear,iObtainMonth,sCertType,sCertSub,sCertName,sGrade,iLang,iState);

			// Any result other than "0" counts as saved. The resume is then flagged as having an
			// English certificate, both update dates are stamped, the static HTML is rebuilt and
			// the list reloads. A result of "0" shows the error in the add panel instead.
			if(objType!="0")	//更新主表中是否填写英文证书认证EnStateCert
			{
				strSql="Update [bst_Person_Resume] Set EnStateCert=1,UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
				dba.UpdateData(strSql);
				strSql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
				dba.UpdateData(strSql);
				//重新创建静态页,增加新简历后要重建一下静态HTML页面
				string sCode=Resume.Build_HtmlResume(sPerid,iResid,iSubid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			}
			else
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
		}
		#endregion

		#region 事件-UpdateSubmit
		/// <summary>
		/// Mid selects the entry to overwrite. Like Resid, a non-integer Mid falls back to "0".
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string iSubid=pub_Subid;
			string sPerid,sPerName;
			string iResid="0";
			string iMid="0";
			if (Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="") iResid=dll.ReplaceString(Request.Params["Resid"].ToString());
			int iResidCheck;
			if (!int.TryParse(iResid,out iResidCheck)) iResid="0";
			if (Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="") iMid=dll.ReplaceString(Request.Params["Mid"].ToString());
			int iMidCheck;
			if (!int.TryParse(iMid,out iMidCheck)) iMid="0";
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			sPerid=Session["Perid"].ToString();
			sPerName=Session["perUsername"].ToString();
			string strSql,objType;

			string iObtainYear=dll.ReplaceString(ddl_BeginYear.SelectedValue.ToString());
			string iObtainMonth=dll.ReplaceString(ddl_BeginMonth.SelectedValue.ToString());
			string sCertType=dll.ReplaceString(ddl_CertType.SelectedValue.ToString());
			string sCertSub=dll.ReplaceString(hid_CertSub.Value.ToString());		
			string sCertName=dll.ReplaceString(txt_CertName.Text.ToString());
			string sGrade=dll.ReplaceString(txt_Grade.Text.ToString());
			string iState="1";
			if(!chk_State.Checked)
			{
				iState="0";
			}

			//更新子项
			objType=Resume.Person_Certificate_Update(
				sPerid,sPerName,iResid,iMid,iObtainYear,iObtainMonth,sCertType,sCertSub,sCertName,sGrade,iState);

			// Unlike adding, a successful update leaves EnStateCert as it is and only stamps the
			// dates and rebuilds the static page. A failure reports in lbl_Error2 in the edit
			// panel.
			if(objType!="0")
			{
				strSql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+sPerid.ToString()+" And Resid="+iResid.ToString();
				dba.UpdateData(strSql);
				strSql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+sPerid.ToString();
				dba.UpdateData(strSql);
				//重新创建静态页,增加新简历后要重建一下静态HTML页面
				string sCode=Resume.Build_HtmlResume(sPerid,iResid,iSubid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+iResid.ToString());
			}
			else
				lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom>  Save Unsucceed！";
		}
		#endregion
	}
}
