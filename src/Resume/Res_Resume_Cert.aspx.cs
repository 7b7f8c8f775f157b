/*
 * Lets a signed-in person add, edit or delete certificate entries on one résumé, chosen by the
 * Resid request value. On first load it checks the session and reads site parameters. It then
 * fills the year, month and certificate-type lists, binds the person's existing certificates, and
 * lets Evoid_View choose delete, update or add mode from the Action value. Any request that
 * carries a certid is answered by xmlhttp_Cert, which writes a plain sub-type list and ends the
 * response before any mode is chosen. The save and update handlers write the record, stamp the
 * résumé and account update times, rebuild the résumé HTML and redirect back to the page with only
 * Resid.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FreeTextBoxControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	public class Res_Resume_Cert : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Efunc_Title from the WebName column; it stays null when the parameter reader
		/// is null.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.DataList lit_MyCertificate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginYear;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginYear;
		protected System.Web.UI.WebControls.DropDownList ddl_BeginMonth;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginMonth;
		protected System.Web.UI.WebControls.Label lbl_DateValid;
		protected System.Web.UI.WebControls.DropDownList ddl_CertType;
		protected System.Web.UI.WebControls.RangeValidator rav_CertType;
		protected System.Web.UI.WebControls.DropDownList ddl_CertSub;
		/// <summary>
		/// Carries the chosen sub-type back on postback. The onchange script on ddl_CertSub and the
		/// update branch of Evoid_View set it, and both save handlers read it rather than
		/// ddl_CertSub.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CertSub;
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
		
		//定义类 
		Publics dbo=new Publics();
		Database data=new Database();
		Systems dll = new Systems();
		ResumeDB res = new ResumeDB();

		/// <summary>
		/// ViewState wins over the request; Request searches query string, form, cookies and server
		/// variables in turn, and an empty value anywhere counts as absent, giving "".
		/// </summary>
		string pub_Certid
		{
			get 
			{ 
				if(ViewState["certid"]!=null && ViewState["certid"].ToString()!="")
					return ViewState["certid"].ToString();
				else if(Request["certid"]!=null && Request["certid"].ToString()!="")
					return Request["certid"];
				else
					return "";
			}
			set {ViewState["certid"]=value;}
		}
		
	
		/// <summary>
		/// Efunc_Title can end the response when the site is closed, so binding only happens for an
		/// open site. The certid check runs on every request, postbacks included, and xmlhttp_Cert
		/// ends the response, so a certid request never reaches Evoid_View or a button handler.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if(!Page.IsPostBack)
			{
				//身份验证
				Efunc_CheckUser();

				//读参数
				Efunc_Title();

				//绑定下拉树
				Evoid_Year();
				Evoid_Cert();
				Evoid_CertType();

				//手动绑定事件
				ddl_CertType.Attributes.Add("onchange","XmlPost_Cert(this);");
				// Copies the picked option's value into hid_CertSub on the client, which is where
				// the save handlers look for the sub-type.
				ddl_CertSub.Attributes.Add("onchange","javascript:document.Form1.hid_CertSub.value=this.options[this.selectedIndex].value;");
			}

			//GET证书小类参数
			if(pub_Certid!="")
				xmlhttp_Cert(pub_Certid);
			else
				ddl_CertSub.Items.Add(new ListItem("请选择","1000"));
			

			// Runs after the placeholder is added, so the update branch can clear ddl_CertSub and
			// refill it for the stored type.
			if(!Page.IsPostBack)
				Evoid_View();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		

		#region 身份验证
		/// <summary>
		/// 身份验证
		/// </summary>
		private void Efunc_CheckUser()
		{
			// Resid here only builds the return URL after login. Efunc_RequestId turns any
			// non-integer into "0".
			string pub_Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid = Efunc_RequestId("Resid");
	
				
			// Both session keys must be present. Redirect with a single argument ends the
			// response, so nothing after it runs for an anonymous visitor.
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			
		}
		#endregion


		/// <summary>
		/// Returns the parsed integer in canonical form, or "0" when the value is missing or not an
		/// integer. For example, "007" gives "7" and "12abc" gives "0".
		/// </summary>
		private string Efunc_RequestId(string name)
		{
			int id;
			if(int.TryParse(Request.Params[name],out id))
				return id.ToString();
			return "0";
		}

		#region //读取参数
		/// <summary>
		/// Reads the parameter row for tab id 0. When WebState reads "False", the page writes
		/// CloseInfo and ends the response so no further page code runs.
		/// </summary>
		private void Efunc_Title() 
		{
			int pub_Tabid=0;
			Systems dll = new Systems();
			
			System.Data.SqlClient.SqlDataReader dr ;
			dr = dll.System_Parameter_Title(pub_Tabid.ToString());

			if(dr!=null)
			{
				//基本参数
				if(dr["WebState"].ToString()=="False") //关闭系统
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName = dr["WebName"].ToString();
				

				dr.Close();
			}
		}
		#endregion
		
		#region   //查询
		/// <summary>
		/// Mid and Resid are normalised to integers or "0", while Action is compared as raw text.
		/// Ownership is checked before any action: a Resid that is not among the session person's
		/// résumés goes to the error page with Param=1001.
		/// </summary>
		private void Evoid_View()
		{
			string pub_Resid="0";
			string pub_Mid="0";
			string pub_Action="";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid = Efunc_RequestId("Resid");
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				pub_Mid = Efunc_RequestId("Mid");
			if(Request.Params["Action"]!=null)
				pub_Action = Request.Params["Action"].ToString();


			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());


			string pub_Perid=Session["Perid"].ToString();
			string pub_Username=Session["perUsername"].ToString();

			//验证资料真实性
			string SQLString = "Select Resid From [bst_Person_Resume] Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
			if(!data.ReaderFlag(SQLString)) //不存在简历
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}

 
			//POST
			if(pub_Action=="delete") 
			{
				// The résumé flags are touched only when the delete call returns "1"; any other
				// result goes straight to the redirect.
				string pub_Htmlstate = res.Person_Certificate_Delete(pub_Perid,pub_Resid,pub_Mid);
				if(pub_Htmlstate=="1") //删除成功再更新
				{
					//更新简历
					SQLString = "Select Mid From [bst_Person_Certificate] Where Lang=1 And Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					// StateCert is cleared only when no certificate with Lang=1 remains for this
					// person and résumé.
					if(!data.ReaderFlag(SQLString)) //不存在
					{
						SQLString = "Update [bst_Person_Resume] Set StateCert=0 Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
						data.UpdateData(SQLString);
					}

					//更新生成时间
					SQLString = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
					data.UpdateData(SQLString);
					SQLString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
					data.UpdateData(SQLString);


					//生成简历
					string pub_PrintOut = res.Build_HtmlResume(pub_Perid,pub_Resid,pub_PrintOut="0");	
				}
				// Redirecting without Action or Mid means a reload shows the add form instead of
				// repeating the delete.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}
			else if(pub_Action=="update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="修改所获证书";


				//读已存在数据
				SqlDataReader dr_Read = res.Person_Certificate_Read(pub_Perid,pub_Resid,pub_Mid);
				// When no row matches, the form keeps its first-load defaults while still in
				// update mode.
				if (dr_Read.Read())
				{
					//年份
					string pub_ObtainYear=dr_Read["ObtainYear"].ToString();
					// DBNull.Value.ToString() is the empty string, so these checks skip both NULL
					// and empty columns.
					if(pub_ObtainYear!=System.DBNull.Value.ToString())
						ddl_BeginYear.SelectedValue=pub_ObtainYear;

					//月份
					string pub_ObtainMonth=dr_Read["ObtainMonth"].ToString();
					if(pub_ObtainMonth!=System.DBNull.Value.ToString())
						ddl_BeginMonth.SelectedValue=pub_ObtainMonth;


					string pub_CertType = dr_Read["CertType"].ToString();
					string pub_CertSub = dr_Read["CertSub"].ToString();
					if(pub_CertType!=System.DBNull.Value.ToString())
					{
						//证书大类
						ddl_CertType.SelectedValue=pub_CertType;

						//清空
						ddl_CertSub.Items.Clear();

						//绑定
						SQLString = "Select Mid,cnName From [bst_System_Certificate] Where Parentid="+pub_CertType+" Order by Orderid Asc";
						System.Data.SqlClient.SqlDataReader dr_Sub = data.ReaderRows(SQLString);
						while (dr_Sub.Read())
						{
							this.ddl_CertSub.Items.Add(new ListItem("- "+dr_Sub["cnName"].ToString(),dr_Sub["Mid"].ToString()));
						}
						dr_Sub.Close();

						if(pub_CertSub!=System.DBNull.Value.ToString())
						{
							// Selects the stored sub-type only if it is among the rebuilt items,
							// and copies it into hid_CertSub so an unchanged resubmit keeps it.
							for(int i=0;i<ddl_CertSub.Items.Count;i++)
							{
								if(ddl_CertSub.Items[i].Value.ToString()==pub_CertSub)
								{
									this.ddl_CertSub.SelectedValue=pub_CertSub;
									this.hid_CertSub.Value=pub_CertSub;
								}
									
							}
						}

					}
					
					

					//证书名称
					txt_CertName.Text = dr_Read["CertName"].ToString();

					//授证方
					txt_Grade.Text = dr_Read["Grade"].ToString();


					// Only a State of "0" unchecks the box; NULL or any other value leaves it
					// checked.
					chk_State.Checked = true;
					if(dr_Read["State"].ToString() =="0")
						chk_State.Checked = false;


				}
				dr_Read.Close();

			}
			else
			{
				// Any Action other than "delete" or "update", including none, shows the add form.
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增所获证书";
			


			}
		}
		#endregion
		
		#region //绑定年月
		/// <summary>
		/// Fills the years newest first, from the current year down to 70 years earlier, 71 entries
		/// in all. Months are 1 to 12 with no zero padding.
		/// </summary>
		private void Evoid_Year()
		{
			//开始年份
			int minYear=Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
			int maxYear=Convert.ToInt32(System.DateTime.Now.Year.ToString());
			
			for(int i=maxYear;i>=minYear;i--)
			{
				ddl_BeginYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}

			//月份
			for(int i=1;i<=12;i++)
			{
				ddl_BeginMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
			}


		}
		#endregion

		#region //绑定证书
		/// <summary>
		/// Binds only top-level certificate types (Parentid=0) in Orderid order, with Mid as the
		/// value.
		/// </summary>
		private void Evoid_Cert()
		{
			//绑定名称
			string SQLString = "Select Mid,cnName From [bst_System_Certificate] Where Parentid=0 Order By Orderid Asc";

			DataView dv_SourceFrom = new DataView();
			dv_SourceFrom = data.ReaderDataView(SQLString);
			ddl_CertType.DataSource = dv_SourceFrom;
			ddl_CertType.DataValueField = "Mid";
			ddl_CertType.DataTextField = "cnName";
			ddl_CertType.DataBind();
			dv_SourceFrom.Dispose();
		}
		#endregion

		#region //证书小类
		/// <summary>
		/// A Certid that does not parse becomes -1 before it goes into the query. The rows are
		/// joined as "Mid|- name" pairs, each preceded by a comma. For rows (5,"A") and (6,"B")
		/// that builds ",5|- A,6|- B", and Substring(1) leaves "5|- A,6|- B". No rows writes an
		/// empty string.
		/// </summary>
		private void xmlhttp_Cert(string Certid)
		{
			string Grade="";
			int pub_Parentid;
			if(!int.TryParse(Certid,out pub_Parentid))
				pub_Parentid=-1;
			string SQLString = "Select Mid,cnName From [bst_System_Certificate] Where Parentid="+pub_Parentid.ToString()+" Order By Orderid Asc";

			DataSet ds = new DataSet();
			ds = data.ReaderDataSet(SQLString);
			if(ds.Tables[0].Rows.Count!=0)
			{
				for(int k=0;k<ds.Tables[0].Rows.Count;k++)
				{
					Grade=Grade + ","+ds.Tables[0].Rows[k][0].ToString()+"|- "+ds.Tables[0].Rows[k][1].ToString();
					
				}
				//去掉头部逗号
				Grade = Grade.Substring(1);

			}
			Response.Write(Grade);
			// Ending here sends only the list, without the page markup.
			Response.End();
			
		}
		#endregion
		#region //绑定所获证书
		/// <summary>
		/// Binds the person's certificates for this résumé, passing "1" as the third argument; same
		/// session check and Resid handling as the other methods.
		/// </summary>
		private void Evoid_CertType()
		{
			string pub_Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid = Efunc_RequestId("Resid");
	
				
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());


			string pub_Perid=Session["Perid"].ToString();


			DataView dv_CertType = res.Person_Certificate_List(pub_Perid,pub_Resid,"1");
			lit_MyCertificate.DataSource = dv_CertType;
			lit_MyCertificate.DataBind();
			dv_CertType.Dispose();
		
		}
		#endregion
		
		#region //CertType_ItemDataBound
		/// <summary>
		/// Only data items are handled, so header and footer items are skipped.
		/// </summary>
		protected void lit_MyCertificate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// 在此处添加事件处理程序代码
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
		
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_ObtainDate = (Label )e.Item.FindControl("lbl_ObtainDate");
				Label lbl_CertName = (Label)e.Item.FindControl("lbl_CertName");


				// The values are read by column position 3 to 7, so they depend on the column
				// order returned by Person_Certificate_List.
				string pub_ObtainYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string pub_ObtainMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string pub_CertType = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_CertSub = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_CertName = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				
				//序号
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
				
				//时间
				lbl_ObtainDate.Text=pub_ObtainYear+"年"+pub_ObtainMonth+"月";
				
				//名称
				if(pub_CertName.Length>0)
					lbl_CertName.Text=pub_CertName;
				else
					lbl_CertName.Text=dll.System_Certificate_Read(pub_CertType,pub_CertSub,"1");
				


			}
			
		}
		#endregion

		#region //保存数据
		/// <summary>
		/// Every input goes through dbo.ReplaceString, and the sub-type comes from hid_CertSub.
		/// Lang is fixed at "1". A result of "0" means failure and shows lbl_Error. Any other
		/// result sets StateCert=1, stamps both update times, rebuilds the résumé and redirects
		/// back.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string SQLString;
			string pub_Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid = Efunc_RequestId("Resid");
	
				
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			
	
			string pub_Perid=Session["Perid"].ToString();
			string pub_Username=Session["perUsername"].ToString();

			//处理数据
			string pub_ObtainYear = dbo.ReplaceString(ddl_BeginYear.SelectedValue.ToString()); //获证年份
			string pub_ObtainMonth = dbo.ReplaceString(ddl_BeginMonth.SelectedValue.ToString()); //获证月份
			string pub_CertType = dbo.ReplaceString(ddl_CertType.SelectedValue.ToString());//证书大类
			string pub_CertSub = dbo.ReplaceString(hid_CertSub.Value.ToString());//证书小类
			string pub_CertName = dbo.ReplaceString(txt_CertName.Text.ToString()); //证书名称
			string pub_Grade = dbo.ReplaceString(txt_Grade.Text.ToString()); //授证方
			string pub_Lang="1"; //简历的语言 1:中文 2:英文

			//状态是否显示
			string pub_State = "1";
			if(chk_State.Checked==false)
				pub_State = "0";


			string pub_Sqlstate = res.Person_Certificate_Add(pub_Perid,pub_Username,pub_Resid,pub_ObtainYear,pub_ObtainMonth,pub_CertType,pub_CertSub,pub_CertName,pub_Grade,pub_Lang,pub_State);
			if(pub_Sqlstate!="0")
			{
				//更新简历的标示和时间
				SQLString = "Update [bst_Person_Resume] Set StateCert=1,UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
				data.UpdateData(SQLString);
				SQLString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
				data.UpdateData(SQLString);


				//生成简历
				string pub_PrintOut = res.Build_HtmlResume(pub_Perid,pub_Resid,pub_PrintOut="0");	
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}	


			else
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			
		}
		#endregion

		#region //更新数据
		/// <summary>
		/// Mirrors btn_Submit_Click for an existing record named by Mid, which goes through the
		/// same integer normalisation. StateCert is not set here because the record already exists.
		/// Failure shows lbl_Error2.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			string SQLString;
			string pub_Resid="0";
			string pub_Mid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				pub_Resid = Efunc_RequestId("Resid");
			if(Request.Params["Mid"]!=null && Request.Params["Mid"].ToString()!="")
				pub_Mid = Efunc_RequestId("Mid");

			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			
	
			string pub_Perid=Session["Perid"].ToString();
			string pub_Username=Session["perUsername"].ToString();
			
			//处理数据
			string pub_ObtainYear = dbo.ReplaceString(ddl_BeginYear.SelectedValue.ToString()); //获证年份
			string pub_ObtainMonth = dbo.ReplaceString(ddl_BeginMonth.SelectedValue.ToString()); //获证月份
			string pub_CertType = dbo.ReplaceString(ddl_CertType.SelectedValue.ToString());//证书大类
			string pub_CertSub = dbo.ReplaceString(hid_CertSub.Value.ToString());//证书小类
			string pub_CertName = dbo.ReplaceString(txt_CertName.Text.ToString()); //证书名称
			string pub_Grade = dbo.ReplaceString(txt_Grade.Text.ToString()); //授证方

			//状态是否显示
			string pub_State = "1";
			if(chk_State.Checked==false)
				pub_State = "0";


			string pub_Sqlstate = res.Person_Certificate_Update(pub_Perid,pub_Username,pub_Resid,pub_Mid,pub_ObtainYear,pub_ObtainMonth,pub_CertType,pub_CertSub,pub_CertName,pub_Grade,pub_State);
			if(pub_Sqlstate!="0")
			{
				//更新简历的标示和时间
				SQLString = "Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+pub_Perid.ToString()+" And Resid="+pub_Resid.ToString();
				data.UpdateData(SQLString);
				SQLString = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+pub_Perid.ToString();
				data.UpdateData(SQLString);


				//生成简历
				string pub_PrintOut = res.Build_HtmlResume(pub_Perid,pub_Resid,pub_PrintOut="0");	
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+pub_Resid.ToString());
			}	
			else
				lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			
		}
		#endregion
	}
}
