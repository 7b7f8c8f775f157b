/*
 * Lets a signed-in person list, add, edit and delete the IT skill rows of one resume, chosen by
 * the Resid request value. Page_Load first requires a Subid in session. On the first request it
 * checks the person session, writes the site header, binds the skill list and the top-level skill
 * types, and attaches client scripts to both drop-downs. A request carrying skillid is answered
 * with a bare comma-separated child-skill list and ended. Page_Load_Action picks delete, edit or
 * add mode from Action; both buttons save the form, stamp update dates, rebuild the HTML resume
 * and redirect back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// 简历IT技能页面.
	/// </summary>
	public class Res_Resume_ItSkill : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Function_Title from the WebName column of the header row; stays null if that
		/// reader is null.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Copied from Session["Subid"] on every request before anything else runs, and later
		/// passed to Build_HtmlResume.
		/// </summary>
		public string pub_Subid;
		/// <summary>
		/// Reads view state first, then the request value, and gives "" when both are absent or
		/// empty. Page_Load treats any non-empty result as a request for child skills.
		/// </summary>
		private string pro_skillid
		{
			get
			{
				if(ViewState["skillid"] !=null && this.ViewState["skillid"].ToString() != "")
				{
					return ViewState["skillid"].ToString();
				}
				else if( Request["skillid"] !=null && Request["skillid"].ToString() !="" )
				{
					return Request["skillid"];
				}
				else
				{
					return "";
				}		
			}
			set{ViewState["skillid"]=value;}
		}

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Update;
		protected System.Web.UI.WebControls.Label lbl_Error2;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.WebControls.DataList lit_MyItSkill;
		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.DropDownList ddl_Mastery;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillType;
		protected System.Web.UI.WebControls.DropDownList ddl_SkillName;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillType;
		protected System.Web.UI.WebControls.RangeValidator rav_SkillName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mastery;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UseMonth;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_UseMonth;

		/// <summary>
		/// The skill-name list is also filled on the client, so the onchange script copies each
		/// choice into this hidden field. Both save handlers read the skill name from here rather
		/// than from ddl_SkillName.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SkillName;

		//文本框
		protected System.Web.UI.WebControls.TextBox txt_UseMonth;

		//复选框
		protected System.Web.UI.WebControls.CheckBox chk_State;

		/// <summary>
		/// Helper instances are created fresh for each page instance and shared by all methods
		/// below.
		/// </summary>
		Publics dsPublic = new Publics();
		DranoVio.Components.Database dsData = new DranoVio.Components.Database();
		Systems dsSystem = new Systems();
		ResumeDB dsResume = new ResumeDB();


		#region 页面加载

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid nothing else can load; Redirect ends the response, so the return is
			// only reached if that call comes back.
			if(Session["Subid"]==null )
			{
				Response.Redirect("../Index.aspx");   
				return;
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();	
			}

			//加载时候执行
			if(!Page.IsPostBack)
			{
				//UI权限
				CheckUser();

				//UI头部
				Function_Title();

				// Page_List runs only on the first request, so after a postback the DataList shows
				// whatever view state restores.
				Page_List();

				BindDdl_SkillType();
				ddl_SkillType.Attributes.Add("onchange","XmlPost_Skill(this);");
				// Keeps hid_SkillName in step with the visible list.
				ddl_SkillName.Attributes.Add("onchange","javascript:document.Form1.hid_SkillName.value=this.options[this.selectedIndex].value;");
			}

			//对技能类别处理
			if(this.pro_skillid!="")
			{
				// SkillType writes its own response and ends it, so when skillid is set no page
				// markup or later step in this method runs.
				SkillType(this.pro_skillid);
			}
			else
			{
				// Appended on every request without skillid, postbacks included, as a placeholder
				// entry with value 1000.
				this.ddl_SkillName.Items.Add(new ListItem("请选择","1000"));
			}
            
			// Runs after the skill-type list is bound, because edit mode sets
			// ddl_SkillType.SelectedValue and needs its items present.
			if(!Page.IsPostBack)
			{
				//更新操作
				Page_Load_Action();
			}

		}

		#endregion

		//权限部分
		private void CheckUser()
		{
			// Resid is used here only to rebuild the return address for the login page.
			String Resid="0";
			if( Request.Params["Resid"] !=null && Request.Params["Resid"].ToString() !="")
			{
				Resid=dsPublic.ReplaceString(Request.Params["Resid"].ToString());
			}
			//个人身份
			if( Session["Perid"] ==null  || Session["perUsername"] ==null)
			{
				// Prevurl carries this page's path plus ?Resid=, so login can send the person back
				// to the same resume.
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
		}

		#region 头部

		private void Function_Title()
		{
			//1.栏目设置
			Systems dsSystem = new Systems();
			// When WebState is "False", CloseInfo is written and the response ends, so the page
			// body never renders.
			SqlDataReader reader =dsSystem.System_Parameter_Title(pub_Subid);
			if (reader!=null)
			{
				if((reader["WebState"].ToString())=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName=reader["WebName"].ToString();
				reader.Close();
			}

		}

		#endregion

		#region Web 窗体设计器生成的代码

		//加载事件
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
			// Load event fires.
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

		#region 操作权限

		private void Page_Load_Action()
		{
			String strText="";
			String strAction="";
			String Subid=pub_Subid;
			// Both values fall back to "0" when missing or when IsNumber rejects them.
			String Resid="0",Mid="0";
			if( Request.Params["Resid"] !=null && Request.Params["Resid"].ToString() !="")
			{
				Resid=dsPublic.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(!IsNumber(Resid))
			{
				Resid="0";
			}
			if( Request.Params["Mid"] !=null && Request.Params["Mid"].ToString() !="")
			{
				Mid=dsPublic.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(!IsNumber(Mid))
			{
				Mid="0";
			}
			if( Request.Params["Action"] !=null  )
			{
				strAction=Request.Params["Action"].ToString();
			}
			//个人身份
			if( Session["Perid"] ==null  || Session["perUsername"] ==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			String strPerid="",strPerName="";
			strPerid=Session["Perid"].ToString();
			strPerName=Session["perUsername"].ToString();

			//是否属于简历
			strText="Select Resid From [bst_Person_Resume] Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
			// If the Perid and Resid pair finds no resume row, the person goes to the error page
			// with Param=1001 and no action below runs.
			if(!dsData.ReaderFlag(strText))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
				Response.End();				
			}


			if(strAction=="delete")//删除
			{
				// Deletion counts as done only when the result is "1"; the redirect below happens
				// either way.
				strText=dsResume.Person_ItSkill_Delete(strPerid,Resid,Mid);
				if(strText=="1")
				{
					// When no Lang=1 skill row is left for this resume, StateIt is cleared to 0.
					// Adding a skill sets it back to 1.
					strText="Select Mid From [bst_Person_ItSkill] Where Lang=1 And Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
					if(!dsData.ReaderFlag(strText))
					{
						strText="Update [bst_Person_Resume] Set StateIt=0 Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
						dsData.UpdateData(strText);
					}
                    
					// The resume and account rows are both stamped with Getdate(), then the HTML
					// resume is rebuilt from the new data.
					strText="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
					dsData.UpdateData(strText);
					strText="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString();
					dsData.UpdateData(strText);

					//生成Html简历
					String strFlag;
					strFlag=dsResume.Build_HtmlResume(strPerid,Resid,Subid);

				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}

			else if(strAction=="update")//修改
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text="修改IT技能";

				//加载内容到网页
				SqlDataReader reader =dsResume.Person_ItSkill_Read(strPerid,Resid,Mid);
				// If no row matches Mid, the update panel stays shown with empty fields.
				if(reader.Read())
				{
					//技能类别
					String strSkillType=reader["SkillType"].ToString();
					String strSkillName=reader["SkillName"].ToString();
					// DBNull.Value.ToString() is "", so this test only skips an empty SkillType.
					if(strSkillType!=System.DBNull.Value.ToString())
					{
						this.ddl_SkillType.SelectedValue=strSkillType;
						this.ddl_SkillName.Items.Clear();
						//加载技能名称
						String strParentid=IsNumber(strSkillType) ? strSkillType : "-1";
						// The child skills are rebuilt on the server with the same "- " text
						// prefix that SkillType writes. A non-numeric type becomes Parentid -1.
						strText="Select Mid,cnName From [bst_System_ItSkill] Where Parentid="+strParentid+" Order by Orderid Asc";
						SqlDataReader dreader = dsData.ReaderRows(strText);
						while(dreader.Read())
						{
							this.ddl_SkillName.Items.Add(new ListItem("- "+dreader["cnName"].ToString(),dreader["Mid"].ToString()));
						}
						dreader.Close();

						if(strSkillName!=System.DBNull.Value.ToString())
						{
							for(int i=0;i<this.ddl_SkillName.Items.Count;i++)
							{
								// A stored name is selected only if it is among the loaded
								// children. It is also copied to hid_SkillName so that saving
								// without touching the list keeps it.
								if(this.ddl_SkillName.Items[i].Value.ToString()==strSkillName)
								{
									this.ddl_SkillName.SelectedValue=strSkillName;
									this.hid_SkillName.Value=strSkillName;
								}
                                    
							}
						}
					}

					//掌握程度
					String strMastery=reader["Mastery"].ToString();
					if(strMastery!=System.DBNull.Value.ToString())
						this.ddl_Mastery.SelectedValue=strMastery;

					this.txt_UseMonth.Text=reader["UseMonth"].ToString();

					//状态
					this.chk_State.Checked=true;
					// The box starts checked and is cleared only for State "0", so any other value
					// shows as active.
					if(reader["State"].ToString()=="0")
					{
						this.chk_State.Checked=false;
					}

				}
				reader.Close();
                
			}
			else//增加
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text="新增IT技能";
			}
		}

		#endregion

		private void SkillType(String skillid)
		{
			String strScript="";
			// A non-numeric skillid becomes -1 before it is placed in the query text.
			if(!IsNumber(skillid))
			{
				skillid="-1";
			}
			String strText="Select Mid,cnName From [bst_System_ItSkill] Where Parentid="+skillid+" Order By Orderid Asc";
			DataSet reader= dsData.ReaderDataSet(strText);
			if(reader.Tables[0].Rows.Count!=0)
			{
				for(int i=0;i<reader.Tables[0].Rows.Count;i++)
				{
					// Each row adds ",Mid|- cnName". Rows (5,"Java") and (6,"C#") build ",5|-
					// Java,6|- C#", and Substring(1) drops the leading comma. With no rows an
					// empty string is written.
					strScript=strScript+","+reader.Tables[0].Rows[i][0].ToString()+"|- "+reader.Tables[0].Rows[i][1].ToString()+"";
				}
				strScript=strScript.Substring(1);
			}

			Response.Write(strScript);
			Response.End();
		}

		private void BindDdl_SkillType()
		{//绑定技能类型
			// Parentid=0 selects the top-level types; Mid becomes each item's value and cnName its
			// text.
			String strText="Select Mid,cnName From [bst_System_ItSkill] Where Parentid=0 Order By Orderid Asc";
			DataView dataView = new DataView();
			dataView = dsData.ReaderDataView(strText);
			this.ddl_SkillType.DataSource = dataView;
			this.ddl_SkillType.DataValueField="Mid";
			this.ddl_SkillType.DataTextField="cnName";
			this.ddl_SkillType.DataBind();
			dataView.Dispose();
		}

		private void Page_List()
		{
			String strPerid;
			String strResid="0";
			if( Request.Params["Resid"] !=null && Request.Params["Resid"].ToString() !="")
			{
				strResid=dsPublic.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(!IsNumber(strResid))
			{
				strResid="0";
			}
			//个人身份
			if( Session["Perid"] ==null  || Session["perUsername"] ==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+strResid.ToString());
			}
			strPerid=Session["Perid"].ToString();

			DataView dataView = new DataView();
			// The positions read in lit_MyItSkill_ItemDataBound depend on the column order of this
			// view.
			dataView = dsResume.Person_ItSkill_List(strPerid,strResid,"1");
			lit_MyItSkill.DataSource = dataView;
			lit_MyItSkill.DataBind();
			dataView.Dispose();
		}

		protected void lit_MyItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only Item and
			// AlternatingItem are filled.
			if((e.Item.ItemType==ListItemType.Item)||(e.Item.ItemType==ListItemType.AlternatingItem))
			{
				//找到labe控件
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_SkillName = (Label)e.Item.FindControl("lbl_SkillName");
				Label lbl_Mastery = (Label)e.Item.FindControl("lbl_Mastery");


				// Columns are read by position, indexes 3, 4 and 5, so reordering the list query's
				// columns changes what these labels show.
				String mid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String field7=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				String field4=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				
				// ItemIndex is zero-based, so the first row shows 1.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
				lbl_SkillName.Text=dsSystem.System_ItSkill_Read(mid,field7,"1");
				lbl_Mastery.Text=dsPublic.Person_LanguageMastery(field4);

			}
		}

		#region 新增操作

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{

			String Subid=pub_Subid;
			String strText,strFlag;
			String Resid="0";
			if( Request.Params["Resid"] !=null && Request.Params["Resid"].ToString() !="")
			{
				Resid=dsPublic.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(!IsNumber(Resid))
			{
				Resid="0";
			}
			//个人身份
			if( Session["Perid"] ==null  || Session["perUsername"] ==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			String strPerid="",strPerName="";
			strPerid=Session["Perid"].ToString();
			strPerName=Session["perUsername"].ToString();

			// A non-numeric type is saved as "0". An empty skill name stays empty, while any other
			// non-numeric name becomes "0".
			String SkillType=dsPublic.ReplaceString(this.ddl_SkillType.SelectedValue.ToString());
			String SkillName=dsPublic.ReplaceString(this.hid_SkillName.Value.ToString());
			String UseMonth=dsPublic.ReplaceString(this.txt_UseMonth.Text.ToString());
			String Mastery=dsPublic.ReplaceString(this.ddl_Mastery.SelectedValue.ToString());           
			if(!IsNumber(SkillType))
			{
				SkillType="0";
			}
			if(SkillName!="" && !IsNumber(SkillName))
			{
				SkillName="0";
			}
			// Lang is always "1" here, the same value the delete branch checks when deciding
			// whether StateIt should be cleared.
			String Lang="1";

			String State="1";
			if(!this.chk_State.Checked)
			{
				State="0";
			}


			strFlag=dsResume.Person_ItSkill_Add(strPerid,strPerName,Resid,SkillType,SkillName,UseMonth,Mastery,Lang,State);
			// A result of "0" means the add failed and the error text is shown. Any other result
			// sets StateIt=1, stamps the dates, rebuilds the HTML resume and reloads the list.
			if(strFlag!="0")
			{
				strText="Update [bst_Person_Resume] Set StateIt=1,UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
				dsData.UpdateData(strText);
				strText="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString();
				dsData.UpdateData(strText);

				//生成Html简历
				String strFlag1;
				strFlag1=dsResume.Build_HtmlResume(strPerid,Resid,Subid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			else
			{
				this.lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";

			}
		}

		#endregion

		#region 更新操作

		/// <summary>
		/// Matches btn_Submit_Click but also needs Mid for the row to change, and leaves StateIt
		/// untouched because the row count does not change.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
			String Subid=pub_Subid;
			String strText,strFlag;
			String Resid="0",Mid="0";
			if( Request.Params["Resid"] !=null && Request.Params["Resid"].ToString() !="")
			{
				Resid=dsPublic.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(!IsNumber(Resid))
			{
				Resid="0";
			}
			if( Request.Params["Mid"] !=null && Request.Params["Mid"].ToString() !="")
			{
				Mid=dsPublic.ReplaceString(Request.Params["Mid"].ToString());
			}
			if(!IsNumber(Mid))
			{
				Mid="0";
			}

			//个人身份
			if( Session["Perid"] ==null  || Session["perUsername"] ==null)
			{
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			String strPerid="",strPerName="";
			strPerid=Session["Perid"].ToString();
			strPerName=Session["perUsername"].ToString();

			String SkillType=dsPublic.ReplaceString(this.ddl_SkillType.SelectedValue.ToString());
			String SkillName=dsPublic.ReplaceString(this.hid_SkillName.Value.ToString());
			String UseMonth=dsPublic.ReplaceString(this.txt_UseMonth.Text.ToString());
			String Mastery=dsPublic.ReplaceString(this.ddl_Mastery.SelectedValue.ToString());        
			String State="1";
			if(!this.chk_State.Checked)
			{
				State="0";
			}
			

			if(!IsNumber(SkillType))
			{
				SkillType="0";
			}
			if(SkillName!="" && !IsNumber(SkillName))
			{
				SkillName="0";
			}

			strFlag=dsResume.Person_ItSkill_Update(strPerid,strPerName,Resid,Mid,SkillType,SkillName,UseMonth,Mastery,State);

			// As with adding, "0" means failure and shows the message in lbl_Error2 on the update
			// panel.
			if(strFlag!="0")
			{				
				strText="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid="+strPerid.ToString()+" And Resid="+Resid.ToString();
				dsData.UpdateData(strText);
				strText="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid="+strPerid.ToString();
				dsData.UpdateData(strText);

				//生成Html简历
				String strFlag1;
				strFlag1=dsResume.Build_HtmlResume(strPerid,Resid,Subid);

				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
			}
			else
			{
				this.lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
		#endregion

		//数字校验
		private static bool IsNumber(String value)
		{
			// long.TryParse accepts a sign and surrounding white space, so "-1" and " 7 " pass.
			// "", "12a" and values beyond the long range fail.
			long result;
			return long.TryParse(value, out result);
		}

	}
}
