/*
 * Lets a logged-in person view, save or delete their advanced-talent resume, stored as rows in
 * bst_Person_Advance keyed by session Perid and username. A first load checks the session and site
 * state, fills the trade list and the job and place pickers, then copies any saved row into the
 * controls. The same page also serves lookup requests: a wishjobid or provinceid value makes
 * Page_Load write a "id|name,id|- name" list and end the response before P_Data runs. Multi-select
 * choices travel in hidden fields as pipe-terminated strings, which submit stores as posted.
 * Delete removes each row's generated HTML file, then the rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Person
{
	public class Per_Advance : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Get_SiteInfo on the first load only, so it stays null on postbacks.
		/// </summary>
		public string pub_WebName;
		protected DropDownList ddl_WorkYears;
		protected RequiredFieldValidator rfv_WorkYears;
		protected ListBox lib_WishTradeBox;
		protected ListBox lib_WishTrade;
		protected RequiredFieldValidator rfv_WishTrade;
		protected DropDownList ddl_WishJob;
		protected ListBox lib_WishJobBox;
		protected ListBox lib_WishJob;
		protected RequiredFieldValidator rfv_WishJob;
		protected DropDownList ddl_WishWorkPlaceArea;
		protected ListBox lib_WishWorkPlaceCity;
		protected ListBox lib_WishWorkPlace;
		protected RequiredFieldValidator rfv_WishWorkPlace;
		protected DropDownList ddl_WishPayType;
		protected DropDownList ddl_WishPayCurrency;
		protected TextBox txt_WishPay;
		protected CheckBox chk_WishConsult;
		protected RegularExpressionValidator rev_WishPay;
		protected TextBox txt_EduDesc;
		protected TextBox txt_WorkDesc;
		protected TextBox txt_Achievement;
		protected TextBox txt_Appraise;
		protected Button btn_Submit;
		protected Button btn_Delete;
		protected Label lbl_Error;
		protected HtmlInputHidden hid_WishTrade;
		protected HtmlInputHidden hid_WishJob;
		protected HtmlInputHidden hid_WishWorkPlace;
		protected RequiredFieldValidator rfv_EduDesc;
		protected RequiredFieldValidator rfv_WorkDesc;
		protected RequiredFieldValidator rfv_Achievement;
		protected Panel pan_Advance;
		protected Panel pan_NoAdvance;
		protected HtmlInputHidden hid_Advid;
		protected Label lbl_Flag;

		Publics pub = new Publics();
		Database dsql=new Database();
		PersonDB dop=new PersonDB();
		Systems dsys=new Systems();

		/// <summary>
		/// ViewState wins over the request value, and the result is "" when neither is set; a
		/// non-empty result makes Page_Load answer with the place lookup list.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if(this.ViewState["provinceid"]!=null && this.ViewState["provinceid"].ToString()!="")
				{ return this.ViewState["provinceid"].ToString();}
				else if(Request["provinceid"]!=null && Request["provinceid"].ToString()!="")
				{ return Request["provinceid"];}
				else
				{ return "";}
			}
			set
			{this.ViewState["provinceid"]=value;}
		}

		/// <summary>
		/// Same lookup order as p_provinceid; a non-empty result makes Page_Load answer with the
		/// job-type lookup list.
		/// </summary>
		private string p_wishjobid
		{
			get
			{
				if(this.ViewState["wishjobid"]!=null && this.ViewState["wishjobid"].ToString()!="")
				{ return this.ViewState["wishjobid"].ToString();}
				else if(Request["wishjobid"]!=null && Request["wishjobid"].ToString()!="")
				{ return Request["wishjobid"];}
				else
				{ return "";}
			}
			set
			{this.ViewState["wishjobid"]=value;}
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

		/// <summary>
		/// Order matters: the lookup checks run after the first-load setup, so a lookup GET still
		/// goes through the login check and control filling before its list is written.
		/// Response.End in the lookup methods keeps P_Data from running for those requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(!Page.IsPostBack)
			{
				Identity_Person();
				Get_SiteInfo();

				P_Trade();
				P_JobType();

				ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
				P_Place();

				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
			}
			// Checked on postbacks too; a non-numeric value still ends the response, with an empty
			// body.
			if( p_wishjobid !="" )
			{P_JobType_XmlBy_WishJobBox(p_wishjobid);}
			if( p_provinceid !="" )
			{XmlBy_ProvinceID(p_provinceid);}

			if(!Page.IsPostBack)
			{
				P_Data();

				btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的高级人才简历？');");
			}
		}


		/// <summary>
		/// 验证身份
		/// </summary>
		private void Identity_Person()
		{
			// Response.Redirect with only a URL ends the response, so nothing after it runs for a
			// missing session.
			if(Session["Perid"]== null || Session["perUsername"]== null)
			{Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());}
		}
		/// <summary>
		/// 获得网站信息
		/// </summary>
		private void Get_SiteInfo()
		{
			int Parentid=0;
			Systems dso=new Systems();
			// Reads the system parameter row whose id is 0; a null reader leaves pub_WebName
			// unset.
			SqlDataReader objrd = dso.System_Parameter_Title(Parentid.ToString());
			if(objrd!=null)
			{
				// A site state of "False" writes the closing notice and ends the response, so the
				// rest of the page never loads.
				if(objrd["WebState"].ToString()=="False")
				{ Response.Write(objrd["CloseInfo"].ToString());objrd.Close();Response.End();}

				pub_WebName=objrd["WebName"].ToString();  //网 站 名
			
				objrd.Close();
			}
		}

		/// <summary>
		/// 显示简历数据
		/// </summary>
		private void P_Data()
		{
			if(Session["Perid"]== null || Session["perUsername"]== null)
			{Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());}
			string perid=Session["Perid"].ToString();
			string perName=Session["perUsername"].ToString();

			// Perid goes into the SQL as is, while single quotes in the username are doubled.
			string sql="Select Advid,Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,WishConsult,EduDesc,WorkDesc,Achievement,Appraise,Flag From [bst_Person_Advance] Where Perid="+perid+" And Username='"+perName.ToString().Replace("'","''")+"'";
			// A null reader means the person has no advanced resume, which shows the empty panel
			// instead.
			SqlDataReader dr=dsql.ReaderRow(sql);
			if(dr!=null)
			{
				this.pan_Advance.Visible=true;
				this.pan_NoAdvance.Visible=false;
				hid_Advid.Value=dr["Advid"].ToString();
				string _Flag=dr["Flag"].ToString();
				// Only a Flag of "1" counts as approved; any other value, including null, shows
				// the not-approved notice.
				if(_Flag=="1")
				{	lbl_Flag.Text="您的高级人才简历已通过网站审核，可以在线申请猎聘职位；";}
				else
				{	lbl_Flag.Text="您的高级人才简历未通过网站审核，请提交正确的信息以便及时通过审核；";}
				string _WorkYears=dr["WorkYears"].ToString();
				// DBNull.Value.ToString() is an empty string, so these checks skip empty or null
				// columns and leave the control's default selection.
				if(_WorkYears!=DBNull.Value.ToString())
				{ddl_WorkYears.SelectedValue=_WorkYears;}
				string _WishTrade=dr["WishTrade"].ToString();
				if(_WishTrade!=DBNull.Value.ToString())
				{
					// Stored ids end with a pipe, e.g. "12|15|" splits into "12", "15", "", and
					// the loop stops before that last empty entry.
					string[] _WishTrades=_WishTrade.Split('|');
					for(int i=0;i<_WishTrades.Length-1;i++)
					{
						string _cnName="";
						_cnName=dsys.System_Trade_Read(_WishTrades[i].ToString(),"1");
						// Ids with no matching trade name are left out of the list box, but the
						// hidden field below still gets the full stored string.
						if(_cnName!="")
						{
							lib_WishTrade.Items.Add(new ListItem(_cnName,_WishTrades[i].ToString()));
							lib_WishTrade.Items[lib_WishTrade.Items.Count-1].Selected=true;
						}
					}
					// The hidden field holds what submit reads, so an unchanged form saves this
					// same string back.
					hid_WishTrade.Value=_WishTrade;
				}
				string _WishJob=dr["WishJob"].ToString();
				if(_WishJob!=DBNull.Value.ToString())
				{
					string[] _WishJobs=_WishJob.Split('|');
					for(int i=0;i<_WishJobs.Length-1;i++)
					{
						// Each job entry is "parent-child", e.g. "1001-1005" gives
						// System_JobType_Read the arguments "1001" and "1005".
						string[] _Jobs=_WishJobs[i].ToString().Split('-');
						string _cnJobName="";
						_cnJobName=dsys.System_JobType_Read(_Jobs[0].ToString(),_Jobs[1].ToString(),"1");
						if(_cnJobName!="")
						{
							lib_WishJob.Items.Add(new ListItem(_cnJobName,_WishJobs[i].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count-1].Selected=true;
						}
					}
					hid_WishJob.Value=_WishJob;
				}
				string _WishWorkPlace=dr["WishWorkPlace"].ToString();
				if(_WishWorkPlace!=DBNull.Value.ToString())
				{
					string[] _WishWorkPlaces=_WishWorkPlace.Split('|');
					for(int i=0;i<_WishWorkPlaces.Length-1;i++)
					{
						// Place entries use the same "parent-child" form as the job entries.
						string[] _WorkPlaces=_WishWorkPlaces[i].ToString().Split('-');
						string _cnPlaceName="";
						_cnPlaceName=dsys.System_Place_Read(_WorkPlaces[0].ToString(),_WorkPlaces[1].ToString(),"1");
						if(_cnPlaceName!="")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(_cnPlaceName,_WishWorkPlaces[i].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count-1].Selected=true;
						}
					}
					hid_WishWorkPlace.Value=_WishWorkPlace;
				}
				string _WishPayType=dr["WishPayType"].ToString();
				if(_WishPayType!=DBNull.Value.ToString())
				{ddl_WishPayType.SelectedValue=_WishPayType;}
				string _WishPayCurrency=dr["WishPayCurrency"].ToString();
				if(_WishPayCurrency!=DBNull.Value.ToString())
				{ddl_WishPayCurrency.SelectedValue=_WishPayCurrency;}
				txt_WishPay.Text=dr["WishPay"].ToString();
				// Cleared first, then checked only when the stored value is "1".
				chk_WishConsult.Checked=false;
				if(dr["WishConsult"].ToString()=="1")
				{chk_WishConsult.Checked=true;}				
				txt_EduDesc.Text=dr["EduDesc"].ToString();
				txt_WorkDesc.Text=dr["WorkDesc"].ToString();
				txt_Achievement.Text=dr["Achievement"].ToString();
				txt_Appraise.Text=dr["Appraise"].ToString();
				dr.Close();
			}
			else
			{
				this.pan_Advance.Visible=false;
				this.pan_NoAdvance.Visible=true;
			}
		}

		/// <summary>
		/// 意向职能-行业栏目
		/// </summary>
		private void P_Trade()
		{
			// Fills the source list of trades in Orderid order; the chosen trades live in
			// lib_WishTrade and hid_WishTrade.
			string sql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr=dsql.ReaderRows(sql);
			while(dr.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// 目标职位-职能栏目
		/// </summary>
		private void P_JobType()
		{
			// Top-level job categories are those with Parentid 0 and Jid above 1000.
			string sql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(sql);
			ddl_WishJob.DataSource=dv;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="cnJobName";
			ddl_WishJob.DataBind();
			dv.Dispose();

			// After DataBind the first category is selected, so the box below starts with that
			// category and its children.
			string _Jid=ddl_WishJob.SelectedValue.ToString();
			sql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+_Jid+" or Parentid="+_Jid+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr=dsql.ReaderRows(sql);
			while(dr.Read())
			{
				// Sorting by Parentid puts the category's own row first (its Parentid is 0);
				// children follow with a "- " prefix.
				if(_Jid==dr["Jid"].ToString())
				{lib_WishJobBox.Items.Add(new ListItem(dr["cnJobName"].ToString(),dr["Jid"].ToString()));}
				else
				{lib_WishJobBox.Items.Add(new ListItem("- "+dr["cnJobName"].ToString(),dr["Jid"].ToString()));}
			}
			dr.Close();
		}
		/// <summary>
		/// 选择目标职位-职位栏目
		/// </summary>
		private void P_JobType_XmlBy_WishJobBox(string Jid)
		{
			// Builds the same list as P_JobType as text, e.g. rows (1001,"IT") and (1005,"Dev")
			// give "1001|IT,1005|- Dev".
			string sql="",cnJobNames="";
			int _Jid;
			if(int.TryParse(Jid,out _Jid))
			{
				sql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+_Jid.ToString()+" or Parentid="+_Jid.ToString()+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=dsql.ReaderDataSet(sql);
				// Only the first row is left without the prefix; if the id has no row of its own,
				// the first child is written unprefixed.
				if(ds.Tables[0].Rows.Count!=0)
				{
					cnJobNames=cnJobNames+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					{cnJobNames=cnJobNames+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();}
					// Drops the leading comma that each append adds; a non-numeric id or no rows
					// leaves the body empty.
					cnJobNames=cnJobNames.Substring(1);
				}
			}
			Response.Write(cnJobNames);
			// Ending here stops the rest of Page_Load, so the page's HTML is never rendered for a
			// lookup.
			Response.End();
		}
		
		/// <summary>
		/// 工作意向地点-地区栏目
		/// </summary>
		private void P_Place()
		{
			// Mirrors P_JobType for places: top-level areas, then the first area with its child
			// cities.
			string sql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView dv=new DataView();
			dv=dsql.ReaderDataView(sql);
			ddl_WishWorkPlaceArea.DataSource=dv;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			dv.Dispose();

			string _Jid=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+_Jid+" or Parentid="+_Jid+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader dr=dsql.ReaderRows(sql);
			while(dr.Read())
			{
				if(_Jid==dr["Pid"].ToString())
				{lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));}
				else
				{lib_WishWorkPlaceCity.Items.Add(new ListItem("- "+dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));}
			}
			dr.Close();
		}
		/// <summary>
		/// 工作意向地点-地区栏目
		/// </summary>
		private void XmlBy_ProvinceID(string provinceid)
		{
			// Mirrors P_JobType_XmlBy_WishJobBox for places, in the same "id|name,id|- name"
			// format.
			string sql="",cnPlaceName="";
			int _provinceid;
			if(int.TryParse(provinceid,out _provinceid))
			{
				sql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+_provinceid.ToString()+" or Parentid="+_provinceid.ToString()+" Order By Parentid Asc,Orderid Asc";
				DataSet ds=new DataSet();
				ds=dsql.ReaderDataSet(sql);
				if(ds.Tables[0].Rows.Count!=0)
				{
					cnPlaceName=cnPlaceName+","+ds.Tables[0].Rows[0][0].ToString()+"|"+ds.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<ds.Tables[0].Rows.Count;i++)
					{cnPlaceName=cnPlaceName+","+ds.Tables[0].Rows[i][0].ToString()+"|- "+ds.Tables[0].Rows[i][1].ToString();}
					cnPlaceName=cnPlaceName.Substring(1);
				}
			}
			Response.Write(cnPlaceName);
			Response.End();
		}


		/// <summary>
		/// 保存简历
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Perid"]== null || Session["perUsername"]== null)
			{Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());}
			string perid=Session["Perid"].ToString();
			string perName=Session["perUsername"].ToString();
			string _Advid="";
			// _Advid stays "" when no row exists yet, and that empty id is what
			// Person_Advance_Update receives.
			SqlDataReader drAdv=dsql.ReaderRow("Select Advid From [bst_Person_Advance] Where Perid="+perid+" And Username='"+perName.Replace("'","''")+"'");
			if(drAdv!=null)
			{
				_Advid=drAdv["Advid"].ToString();
				drAdv.Close();
			}
			// Short fields go through ReplaceString and the free-text descriptions through
			// ReplaceRichString before saving.
			string _WorkYears=pub.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string _WishTrade=pub.ReplaceString(hid_WishTrade.Value.ToString());
			string _WishJob=pub.ReplaceString(hid_WishJob.Value.ToString());
			string _WishWorkPlace=pub.ReplaceString(hid_WishWorkPlace.Value.ToString());
			string _WishPayType=pub.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string _WishPayCurrency=pub.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string _WishPay=pub.ReplaceString(txt_WishPay.Text.ToString());
			string _WishConsult="0";
			string _EduDesc=pub.ReplaceRichString(txt_EduDesc.Text.ToString());
			string _WorkDesc=pub.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string _Achievement=pub.ReplaceRichString(txt_Achievement.Text.ToString());
			string _Appraise=pub.ReplaceRichString(txt_Appraise.Text.ToString());
			if(chk_WishConsult.Checked)
			{_WishConsult="1";}

			// The final argument is the literal "0", whatever the current Flag is.
			string flag=dop.Person_Advance_Update(_Advid,perid,perName,_WorkYears,_WishTrade,_WishJob,_WishWorkPlace,_WishPayType,_WishPayCurrency,_WishPay,_WishConsult,_EduDesc,_WorkDesc,_Achievement,_Appraise,"0");
			// A return of "0" is treated as failure, and any other value as success.
			if(flag!="0")
			{
				string _htmlInfo="";
				// After a first save the new Advid is read back so the HTML build below gets a
				// real id.
				if(_Advid=="")
				{
					drAdv=dsql.ReaderRow("Select Advid From [bst_Person_Advance] Where Perid="+perid+" And Username='"+perName.Replace("'","''")+"'");
					if(drAdv!=null)
					{
						_Advid=drAdv["Advid"].ToString();
						drAdv.Close();
					}
				}
				_htmlInfo=dop.Build_HtmlAdvacnePerson(_Advid);
				// Reloading the page runs the first-load path again, so the saved values show up
				// in the controls.
				Response.Write("<script>alert('操作成功！');location.href='Per_Advance.aspx';</script>");
			}
			else
			{lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";}
		}

		/// <summary>
		/// 删除简历
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Perid"]== null || Session["perUsername"]== null)
			{Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());}
			string perid=Session["Perid"].ToString();
			string perName=Session["perUsername"].ToString().Replace("'","''");

			string sql="";
			// Reads every matching row before the delete, because the Advid values name the HTML
			// files to remove.
			SqlDataReader dr=dsql.ReaderRows("Select Advid From [bst_Person_Advance] Where Perid="+perid+" And Username='"+perName+"'");
			while(dr.Read())
			{
				// Files are checked for existence first, so a missing file is skipped rather than
				// deleted.
				if(File.Exists(Server.MapPath("../Html/AdvancePerson/"+dr["Advid"].ToString()+".html")))
				{File.Delete(Server.MapPath("../Html/AdvancePerson/"+dr["Advid"].ToString()+".html"));}
			}
			dr.Close();
			// Removes all rows for this person and username, not only one Advid.
			sql="Delete [bst_Person_Advance] Where Perid="+perid+" And Username='"+perName+"'";
			dsql.UpdateData(sql);
			Response.Write("<script>alert('您的高级人才简历已成功删除！');location.href='Per_Advance.aspx';</script>");
		}
	}
}
