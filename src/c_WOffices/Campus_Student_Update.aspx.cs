/*
 * Loads one campus student record, chosen by query parameters, into an edit form and writes the
 * edited values back through CampusDB. Page_Load first requires a session Subid and a
 * SuperName/Subid pair accepted by Offices.System_Subweb_Valid, and otherwise redirects to
 * Login.aspx. On the first request it fills the date, area, degree and job-type lists, attaches
 * client onchange script, and only then calls view_update, because view_update selects values
 * inside those lists. When a request carries homeplaceid, wishjobid or provinceid, Page_Load
 * instead writes a plain-text list of child rows and ends the response, so no page is rendered.
 * Child-list choices come back in hidden inputs, which btn_Submit_Click reads along with the other
 * fields before calling Campus_Student_Update.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using DranoVio.Components;
		
		/// <summary>
		/// Code-behind for the student edit page; each request gets its own instance, so the helper
		/// objects and pub_Subid below live for one request only.
		/// </summary>
		public class Campus_Student_Update : System.Web.UI.Page
		{
				protected TextBox txt_Realname;
				protected RequiredFieldValidator rfv_Realname;
				protected RadioButtonList rbn_Sex;
				protected RequiredFieldValidator rfv_Sex;
				protected DropDownList ddl_Marriage;
				protected DropDownList ddl_BirthYear;
				protected DropDownList ddl_BirthMonth;
				protected DropDownList ddl_BirthDay;
				protected DropDownList ddl_HomePlaceArea;
				protected DropDownList ddl_HomePlaceCity;
				protected RangeValidator rav_HomePlaceArea;
				protected RangeValidator rav_HomePlaceCity;
				protected DropDownList ddl_Degree;
				protected TextBox txt_Specialty;
				protected DropDownList ddl_BYear;
				protected DropDownList ddl_BMonth;
				protected Button btn_Submit;
				protected Label lbl_Error;
				protected RequiredFieldValidator rfv_Specialty;
				protected DropDownList ddl_WishJobType;
				protected DropDownList ddl_WishJob;
				protected RangeValidator rav_WishJobType;
				protected RangeValidator rav_WishJob;
				protected DropDownList ddl_WishPay;
				protected TextBox txt_OnJobDate;
				/// <summary>
				/// The three HtmlInputHidden fields hold the chosen child item of each cascading
				/// list. They are set by the onchange script attached in Page_Load and by
				/// view_update, and btn_Submit_Click reads them instead of the child dropdowns.
				/// </summary>
				protected HtmlInputHidden hid_WishJob;
				protected DropDownList ddl_WishWorkPlaceArea;
				protected DropDownList ddl_WishWorkPlaceCity;
				protected RangeValidator rav_WishWorkPlaceArea;
				protected HtmlInputHidden hid_WishWorkPlaceCity;
				protected RequiredFieldValidator rfv_WishPay;
				protected TextBox txt_GradeDesc;
				protected RequiredFieldValidator rfv_GradeDesc;
				protected TextBox txt_WorkDesc;
				protected RequiredFieldValidator rfv_WorkDesc;
				protected TextBox txt_SkillDesc;
				protected RequiredFieldValidator rfv_SkillDesc;
				protected TextBox txt_CertDesc;
				protected TextBox txt_Memo;
				protected TextBox txt_Phone;
				protected RequiredFieldValidator rfv_Phone;
				protected RegularExpressionValidator rev_Phone;
				protected TextBox txt_Email;
				protected RequiredFieldValidator rfv_Email;
				protected RegularExpressionValidator rev_Email;
				protected TextBox txt_Mt;
				protected TextBox txt_Postcode;
				protected RegularExpressionValidator rev_PostCode;
				protected TextBox txt_Address;
				protected TextBox txt_PhotoUrl;
				protected HtmlInputButton btn_UpLoad;
				protected HtmlInputHidden hid_HomePlaceCity;
				///<summary>
				///	页面处理
				///</summary>
				public string pub_Subid;
				/// <summary>
				/// Helpers created once per page instance: ispub checks and rewrites input strings,
				/// isjob validates the session pair, isdata runs SQL for lists, and iscampus reads
				/// and updates the student record.
				/// </summary>
				private Publics ispub=new Publics();
				private Offices isjob=new Offices();
				private Database isdata=new Database();
				private CampusDB iscampus=new CampusDB();
				/// <summary>
				/// Returns the ViewState value when it is non-empty; otherwise the Request value,
				/// which ASP.NET looks up across query string, form, cookies and server variables.
				/// Returns "" when neither is present, and Page_Load treats "" as no cascading
				/// request.
				/// </summary>
				private String homeplaceid
				{
						get
						{
								if((ViewState["homeplaceid"]!=null)&&(ViewState["homeplaceid"].ToString()!=""))
										return(string)ViewState["homeplaceid"];
								else
								{
										if((this.Request["homeplaceid"]!=null)&&(this.Request["homeplaceid"].ToString()!=""))
												return this.Request["homeplaceid"];
										else
												return "";
								}
						}
						set{ViewState["homeplaceid"]=value;}
				}
				/// <summary>
				/// Same lookup order as homeplaceid, for the wish-job parent id.
				/// </summary>
				private String wishjobid
				{
						get
						{
								if((ViewState["wishjobid"]!=null)&&(ViewState["wishjobid"].ToString()!=""))
										return(string)ViewState["wishjobid"];
								else
								{
										if((this.Request["wishjobid"]!=null)&&(this.Request["wishjobid"].ToString()!=""))
												return this.Request["wishjobid"];
										else
												return "";
								}
						}
						set{ViewState["wishjobid"]=value;}
				}
				/// <summary>
				/// Same lookup order as homeplaceid, for the wish-work-place area id.
				/// </summary>
				private String provinceid
				{
						get
						{
								if((ViewState["provinceid"]!=null)&&(ViewState["provinceid"].ToString()!=""))
										return(string)ViewState["provinceid"];
								else
								{
										if((this.Request["provinceid"]!=null)&&(this.Request["provinceid"].ToString()!=""))
												return this.Request["provinceid"];
										else
												return "";
								}
						}
						set{ViewState["provinceid"]=value;}
				}
				/// <summary>
				/// Order matters: authentication, then list binding on first load, then the
				/// cascading-reply check, then view_update. A cascading reply ends the response
				/// before view_update runs.
				/// </summary>
				private void Page_Load(object sender, System.EventArgs e)
				{

						// Response.Redirect with one argument ends the response, so the line that
						// reads Session["Subid"] is not reached without a session.
						if(Session["Subid"]==null)
						{
								Response.Redirect("Login.aspx");
						}
						pub_Subid=Session["Subid"].ToString();

						//校验管理员权限
						Public_valid();
						//绑定数据
						if(!this.Page.IsPostBack)
						{								
								// These binders must run before view_update, since setting
								// SelectedValue to a value missing from a filled list throws.
								ddl_Data_Bind();
								select_patch();
								ddl_HomePlaceArea_bind();
								ddl_Degree_bind();
								ddl_WishJobType_bind();
								ddl_WishWorkPlaceArea_bind();
								//选择地区后传递Xml到城市
								ddl_HomePlaceArea.Attributes.Add("onchange","XmlPost_HomePlaceCity(this);");
								// Copies the chosen city value into the hidden input on form
								// Form1, so the choice reaches the server even when the list's
								// options were rebuilt on the client.
								ddl_HomePlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
								//绑定期望工作类型
								ddl_WishJobType.Attributes.Add("onchange","XmlPost_WishJob(this);");
								ddl_WishJob.Attributes.Add("onchange","javascript:document.Form1.hid_WishJob.value=this.options[this.selectedIndex].value;");
								ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
								ddl_WishWorkPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
						}
						// Each XmlBind call writes its reply and calls Response.End, so at most
						// one of these three branches can produce output. Without an id, a "请选择"
						// placeholder item is added so the child list is never empty.
						if(homeplaceid!="")
								ddl_HomePlaceCity_XmlBind(homeplaceid);
						else
								ddl_HomePlaceCity.Items.Add(new ListItem("请选择","1000"));

						if(wishjobid!="")
								ddl_WishJob_XmlBind(wishjobid);
						else
								ddl_WishJob.Items.Add(new ListItem("请选择","1000"));

						if(provinceid!="")
								ddl_WishWorkPlaceCity_Xmlbind(provinceid);
						else
								ddl_WishWorkPlaceCity.Items.Add(new ListItem("请选择","1000"));
 
						// Runs only on the first request, so on a postback the values the user
						// typed are not overwritten from the database.
						if(!this.Page.IsPostBack)
						//输出数据
						view_update();
				}
				//权限校验
				private void Public_valid()
				{
						if(Session["SuperName"]!=null && Session["Subid"]!=null)
						{
								String _SuperName=Session["SuperName"].ToString();
								String _Subid=Session["Subid"].ToString();
								if(!isjob.System_Subweb_Valid(_SuperName,_Subid))
								{
										Response.Redirect("Login.aspx");
								}
								else
								{
										//成功
								}
						}
						else
						{
								Response.Redirect("Login.aspx");
						}
				}

				#region 表单和URL参数处理
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
				//
				// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
				//
				InitializeComponent();
				base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
				this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 输出更新控件值
		/// </summary>
		void view_update()
				{
						// Camid and Mid keep their "0" defaults unless ispub.IsNumeric accepts the
						// parameter. Username is taken after ReplaceString with no numeric check.
						string opertype="0";
						string strSql;
						string id="0";
						string u="";
						if(Request.Params["Camid"]!=null)
						{
								if(ispub.IsNumeric(Request.Params["Camid"].ToString()))
										id=ispub.ReplaceString(Request.Params["Camid"].ToString());			
						}
						if(Request.Params["Mid"]!=null)
						{
								if(ispub.IsNumeric(Request.Params["Mid"].ToString()))
										opertype=ispub.ReplaceString(Request.Params["Mid"].ToString());			
						}	
						if(Request.Params["Username"]!=null)
						{
								u=ispub.ReplaceString(Request.Params["Username"].ToString());
						}

						// The record is chosen by operation type, id and user name together, and
						// only the first row is used.
						SqlDataReader dr=iscampus.Campus_Student_Read(opertype,id,u);
						try
						{
						if(dr.Read())
						{
								txt_Realname.Text=dr["Realname"].ToString();
								txt_Specialty.Text=dr["Specialty"].ToString();
								txt_PhotoUrl.Text=dr["PhotoUrl"].ToString();
								txt_OnJobDate.Text=dr["OnJobDate"].ToString();
								txt_GradeDesc.Text=dr["GradeDesc"].ToString();
								txt_WorkDesc.Text=dr["WorkDesc"].ToString();
								txt_SkillDesc.Text=dr["SkillDesc"].ToString();
								txt_CertDesc.Text=dr["CertDesc"].ToString();
								txt_Memo.Text=dr["Memo"].ToString();
								txt_Phone.Text=dr["Phone"].ToString();
								txt_Email.Text=dr["Email"].ToString();
								txt_Mt.Text=dr["Mt"].ToString();
								txt_Postcode.Text=dr["Postcode"].ToString().Trim();
								txt_Address.Text=dr["Address"].ToString();
								string sex=dr["Sex"].ToString();
								// DBNull.Value.ToString() is String.Empty, so each test of this
								// kind skips a column that is null or empty and leaves the list's
								// default selection.
								if(sex!=System.DBNull.Value.ToString())
										rbn_Sex.SelectedValue=sex;
								string marri=dr["Marriage"].ToString();
								if(marri!=System.DBNull.Value.ToString())
										ddl_Marriage.SelectedValue=marri;
								string birday=dr["BirthDate"].ToString();
								if(birday!=System.DBNull.Value.ToString())
								{
										// BirthDate is read as year-month-day with unpadded parts,
										// the form btn_Submit_Click writes. For example,
										// "1990-5-7" selects year "1990", month "5" and day "7". A
										// padded "05" would not match the list items.
										string[] birthday=birday.Split('-');
										ddl_BirthYear.SelectedValue=birthday[0].ToString();
										ddl_BirthMonth.SelectedValue=birthday[1].ToString();
										ddl_BirthDay.SelectedValue=birthday[2].ToString();
								}
								string degree=dr["Degree"].ToString();
								if(degree!=System.DBNull.Value.ToString())
										ddl_Degree.SelectedValue=degree;
								string gyear=dr["Graduate"].ToString();
								if(gyear!=System.DBNull.Value.ToString())
								{
										// Graduate is "year-month". For example, "2012-7" selects
										// year "2012" and month "7".
										string[] gyear1=gyear.Split('-');
										ddl_BYear.SelectedValue=gyear1[0].ToString();
										ddl_BMonth.SelectedValue=gyear1[1].ToString();
								}								
								string wpay=dr["WishPay"].ToString();
								if(wpay!=System.DBNull.Value.ToString())
										ddl_WishPay.SelectedValue=wpay;	
								string home_area=dr["HomeArea"].ToString();
								string home_city=dr["HomeCity"].ToString();
								if(home_area!=System.DBNull.Value.ToString())
								{					
										// Rebuilds the home city list on the server from the area
										// row and its children. The row whose Pid equals the area
										// gets its plain name; the others get a "- " prefix,
										// matching the text format of ddl_HomePlaceCity_XmlBind.
										ddl_HomePlaceArea.SelectedValue=home_area;
										ddl_HomePlaceCity.Items.Clear();
										strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+int.Parse(home_area)+ " or Parentid="+ int.Parse(home_area)+" Order By Pid Asc,Orderid Asc";
										SqlDataReader dr1=isdata.ReaderRows(strSql);
										while(dr1.Read())
										{
												if(home_area==dr1["Pid"].ToString())
														this.ddl_HomePlaceCity.Items.Add(new ListItem(dr1["cnPlaceName"].ToString(),dr1["Pid"].ToString()));
												else
														this.ddl_HomePlaceCity.Items.Add(new ListItem("- "+dr1["cnPlaceName"].ToString(),dr1["Pid"].ToString()));
										}
										dr1.Close();
										// Selects the stored city only when it is present in the
										// rebuilt list, which avoids the throw on a missing value.
										// It also copies the city into the hidden input so an
										// unchanged submit keeps it.
										if(home_city!=System.DBNull.Value.ToString())
										{
												for(int ff=0;ff<ddl_HomePlaceCity.Items.Count;ff++)
												{
														if(ddl_HomePlaceCity.Items[ff].Value.ToString()==home_city)
														{
																ddl_HomePlaceCity.SelectedValue=home_city;
																hid_HomePlaceCity.Value=home_city;
														}
												}
										}
								}
								string wishjob=dr["WishJob"].ToString();
								if(wishjob!=System.DBNull.Value.ToString())
								{
										// WishJob is stored as "type-job". For example, "3-15"
										// selects type "3" and job "15", while "3-" leaves
										// wishjob1[1] empty and no job is selected.
										string[] wishjob1=wishjob.Split('-');									
										ddl_WishJobType.SelectedValue=wishjob1[0];
										ddl_WishJob.Items.Clear();  
										strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+int.Parse(wishjob1[0])+ " or Parentid="+ int.Parse(wishjob1[0])+" Order By Jid Asc,Orderid Asc";
										SqlDataReader dr2=isdata.ReaderRows(strSql);
										while(dr2.Read())
										{
												if(wishjob1[0]==dr2["Jid"].ToString())
														this.ddl_WishJob.Items.Add(new ListItem(dr2["cnJobName"].ToString(),dr2["Jid"].ToString()));
												else
														this.ddl_WishJob.Items.Add(new ListItem("- "+dr2["cnJobName"].ToString(),dr2["Jid"].ToString()));
										}
										dr2.Close();
										if(wishjob1[1]!="")
										{
												for(int ff=0;ff<ddl_WishJob.Items.Count;ff++)
												{
														if(ddl_WishJob.Items[ff].Value.ToString()==wishjob1[1])
														{
																ddl_WishJob.SelectedValue=wishjob1[1];
																hid_WishJob.Value=wishjob1[1];
														}
												}
										}
								}

								// WishWorkPlace uses the same "area-city" format and rebuild steps
								// as WishJob.
								string wwork=dr["WishWorkPlace"].ToString();
								if(wwork!=System.DBNull.Value.ToString())
								{
										string[] wwork1=wwork.Split('-');
										ddl_WishWorkPlaceArea.SelectedValue=wwork1[0];
										ddl_WishWorkPlaceCity.Items.Clear();
										strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+int.Parse(wwork1[0])+ " or Parentid="+ int.Parse(wwork1[0])+" Order By Pid Asc,Orderid Asc";
										SqlDataReader dr3=isdata.ReaderRows(strSql);
										while(dr3.Read())
										{										
												if(wwork1[0]==dr3["Pid"].ToString())
														this.ddl_WishWorkPlaceCity.Items.Add(new ListItem(dr3["cnPlaceName"].ToString(),dr3["Pid"].ToString()));
												else
														this.ddl_WishWorkPlaceCity.Items.Add(new ListItem("- "+dr3["cnPlaceName"].ToString(),dr3["Pid"].ToString()));
										}
										dr3.Close();
										if(wwork1[1]!="")
										{
												for(int ff=0;ff<ddl_WishWorkPlaceCity.Items.Count;ff++)
												{
														if(ddl_WishWorkPlaceCity.Items[ff].Value.ToString()==wwork1[1])
														{
																ddl_WishWorkPlaceCity.SelectedValue=wwork1[1];
																hid_WishWorkPlaceCity.Value=wwork1[1];
														}
												}
										}
								}
								// The finally block closes the reader again, so it is closed
								// whether a row was found, none was found, or an exception was
								// thrown.
								dr.Close();
						}
						else
						{
								// Written directly to the response, ahead of the page's markup.
								Response.Write("没有找到您指定的信息！");
						}
						}
						finally
						{
								dr.Close();
						}
				}
		
		#endregion
		#region 绑定树型数据
		/// <summary>
		/// 绑定出生日期
		/// </summary>
		void ddl_Data_Bind()
		{								
				// In year Y the birth years run from Y-16 down to Y-100, which is 85 items, with
				// Y-24 preselected.
				int cur_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-100;
				int end_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-16;
				int def_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-24;
				for(int i=end_year;i>=cur_year;i--)
				{
						this.ddl_BirthYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}
				ddl_BirthYear.SelectedValue=def_year.ToString();

				for(int i=1;i<=12;i++)
				{
						this.ddl_BirthMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}

				// Always offers days 1 to 31, whatever month is chosen.
				for(int i=1;i<=31;i++)
				{
						this.ddl_BirthDay.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}
		}
		void select_patch()
		{
				// Graduation years run from Y+5 down to Y-70, which is 76 items. The current year
				// and month "7" are preselected.
				int cur_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())-70;
				int end_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())+5;
				int def_year=System.Convert.ToInt32(System.DateTime.Now.Year.ToString());
				for(int i=end_year;i>=cur_year;i--)
				{
						this.ddl_BYear.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}
		
				ddl_BYear.SelectedValue=def_year.ToString();

				for(int i=1;i<=12;i++)
				{
						this.ddl_BMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));
				}
				ddl_BMonth.SelectedValue="7";
		}
		/// <summary>
		/// 学历学位
		/// </summary>
		void ddl_Degree_bind()
		{								
				string strSql;
				// Degrees are ordered by Orderid. Preselecting "60" throws if the table has no row
				// with that Mid.
				strSql="Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
				DataView dv=new DataView();
				dv=isdata.ReaderDataView(strSql);
				this.ddl_Degree.DataSource=dv;
				this.ddl_Degree.DataTextField="cnName";
				this.ddl_Degree.DataValueField="Mid";
				this.ddl_Degree.DataBind();
				this.ddl_Degree.SelectedValue="60";
				dv.Dispose();
		}
		/// <summary>
		/// 工作类型
		/// </summary>
		void ddl_WishJobType_bind()
		{								
				string strSql;
				// Only top-level job types, those with Parentid 0, fill the parent list.
				strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
				DataView dv=new DataView();
				dv=isdata.ReaderDataView(strSql);
				this.ddl_WishJobType.DataSource=dv;
				this.ddl_WishJobType.DataValueField="Jid";
				this.ddl_WishJobType.DataTextField="cnJobName";
				this.ddl_WishJobType.DataBind();
				dv.Dispose();
		}
		/// <summary>
		/// 绑定XML
		/// </summary>
		private void ddl_WishJob_XmlBind(string Xid)
		{
				// Builds the reply as "id|name" pairs joined by commas. The first row has no
				// prefix and later rows get "- ". For example, rows (5,"A") and (51,"B") give
				// ",5|A,51|- B", and Substring(1) trims the leading comma to "5|A,51|- B". With no
				// rows the body is empty. Response.End stops the page, so no HTML follows the
				// reply.
				string strReturn="";
				string strSql;
				int jid;
				// A non-numeric id ends the response with an empty body before any query runs.
				if(!int.TryParse(Xid,out jid))
						Response.End();
				// Ordering by Parentid puts rows with the lowest Parentid first, and that first
				// row is the one left without the "- " prefix.
				strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+ jid +" or Parentid="+ jid+" Order By Parentid Asc,Orderid Asc";
						DataSet ds=new DataSet();
				ds=isdata.ReaderDataSet(strSql);
				if(ds.Tables[0].Rows.Count!=0)
				{
						strReturn=strReturn+","+ ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];
				
						for(int i=1;i< ds.Tables[0].Rows.Count;i++)
						{
								strReturn=strReturn +","+ ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1];
						}
						strReturn=strReturn.Substring(1);
				}
				Response.Write(strReturn);
				Response.End();
		}
		/// <summary>
		/// 地区
		/// </summary>
		void ddl_HomePlaceArea_bind()
		{								
				string strSql;
				// Top-level places, those with Parentid 0, fill the home area list.
				strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
				DataView dv=new DataView();
				dv=isdata.ReaderDataView(strSql);
				this.ddl_HomePlaceArea.DataSource=dv;
				this.ddl_HomePlaceArea.DataValueField="Pid";
				this.ddl_HomePlaceArea.DataTextField="cnPlaceName";
				this.ddl_HomePlaceArea.DataBind();
				dv.Dispose();
		}
		/// <summary>
		/// 绑定XML
		/// </summary>
		private void ddl_HomePlaceCity_XmlBind(string Xxid)
		{
				// Same reply format and early exit as ddl_WishJob_XmlBind, built from place rows.
				string strReturn="";
				string strSql;
				int pid;
				if(!int.TryParse(Xxid,out pid))
						Response.End();
				strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ pid +" or Parentid="+ pid+" Order By Parentid Asc,Orderid Asc";
						DataSet ds=new DataSet();
				ds=isdata.ReaderDataSet(strSql);
				if(ds.Tables[0].Rows.Count!=0)
				{
						strReturn=strReturn+","+ ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];
				
						for(int i=1;i< ds.Tables[0].Rows.Count;i++)
						{
								strReturn=strReturn +","+ ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1];
						}
						strReturn=strReturn.Substring(1);
				}
				Response.Write(strReturn);
				Response.End();
		}
		/// <summary>
		/// 绑定工作地区
		/// </summary>
		void ddl_WishWorkPlaceArea_bind()
		{								
				string strSql;
				// Same top-level place query as the home area list, bound to the work-place area
				// list.
				strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
				DataView dv=new DataView();
				dv=isdata.ReaderDataView(strSql);
				this.ddl_WishWorkPlaceArea.DataSource=dv;
				this.ddl_WishWorkPlaceArea.DataValueField="Pid";
				this.ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
				this.ddl_WishWorkPlaceArea.DataBind();
				dv.Dispose();
		}
		/// <summary>
		/// 绑定XML
		/// </summary>
		private void ddl_WishWorkPlaceCity_Xmlbind(string Xxid)
		{
				// Same reply format as ddl_HomePlaceCity_XmlBind, answering the work-place city
				// request keyed by provinceid.
				string strReturn="";
				string strSql;
				int pid;
				if(!int.TryParse(Xxid,out pid))
						Response.End();
				strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+ pid +" or Parentid="+ pid+" Order By Parentid Asc,Orderid Asc";
						DataSet ds=new DataSet();
				ds=isdata.ReaderDataSet(strSql);
				if(ds.Tables[0].Rows.Count!=0)
				{
						strReturn=strReturn+","+ ds.Tables[0].Rows[0][0] +"|"+ ds.Tables[0].Rows[0][1];
				
						for(int i=1;i< ds.Tables[0].Rows.Count;i++)
						{
								strReturn=strReturn +","+ ds.Tables[0].Rows[i][0] +"|- "+ ds.Tables[0].Rows[i][1];
						}
						strReturn=strReturn.Substring(1);
				}
				Response.Write(strReturn);
				Response.End();
		}
		#endregion
		#region update提交代码
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
				// Camid, Mid and Username are parsed exactly as in view_update, so the update
				// targets the same record that was loaded. PrevUrl defaults to the current page
				// path.
				string  opertype="0";
				string  strSql;
				string id="0";
				string u ="";
				string prevurl =Request.CurrentExecutionFilePath.ToString();
				if(Request.Params["Camid"]!=null)
				{
						if(ispub.IsNumeric(Request.Params["Camid"].ToString()))
								id=ispub.ReplaceString(Request.Params["Camid"].ToString());			
				}
				if(Request.Params["Mid"]!=null)
				{
						if(ispub.IsNumeric(Request.Params["Mid"].ToString()))
								opertype=ispub.ReplaceString(Request.Params["Mid"].ToString());			
				}	
				if(Request.Params["Username"]!=null)
				{
						u=ispub.ReplaceString(Request.Params["Username"].ToString());
				}
				if(Request.Params["PrevUrl"]!=null)
				{
						prevurl=ispub.ReplaceString(Request.Params["PrevUrl"].ToString());
				}
				// Short fields pass through ReplaceString; the five description fields pass
				// through ReplaceRichString.
				string Realname=ispub.ReplaceString(this.txt_Realname.Text.ToString());
				string Sex=ispub.ReplaceString(this.rbn_Sex.SelectedValue.ToString());
				// Rebuilt in the unpadded year-month-day form that view_update splits on '-'.
				string BirthDate=ispub.ReplaceString(this.ddl_BirthYear.SelectedValue.ToString()+"-"+this.ddl_BirthMonth.SelectedValue.ToString()+"-"+this.ddl_BirthDay.SelectedValue.ToString());
				
				string Graduate=ispub.ReplaceString(this.ddl_BYear.SelectedValue.ToString()+"-"+this.ddl_BMonth.SelectedValue.ToString());
				string Degree=ispub.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
				string Specialty=ispub.ReplaceString(this.txt_Specialty.Text.ToString());
				string Marriage=ispub.ReplaceString(this.ddl_Marriage.SelectedValue.ToString());
				string HomeArea=ispub.ReplaceString(this.ddl_HomePlaceArea.SelectedValue.ToString());
				// The city comes from the hidden input, not the city dropdown.
				string HomeCity=ispub.ReplaceString(this.hid_HomePlaceCity.Value.ToString());
				string PhotoUrl=ispub.ReplaceString(this.txt_PhotoUrl.Text.ToString());

				// Joined as "type-job". For example, type "3" with an empty hidden value gives
				// "3-", which view_update later reads back with no job selected. Wcity uses the
				// same "area-city" form.
				string WishJob=ispub.ReplaceString(ddl_WishJobType.SelectedValue.ToString()+"-"+this.hid_WishJob.Value.ToString());
				string Wcity=ispub.ReplaceString(ddl_WishWorkPlaceArea.SelectedValue.ToString()+"-"+this.hid_WishWorkPlaceCity.Value.ToString());
				string WishPay=ispub.ReplaceString(this.ddl_WishPay.SelectedValue.ToString());
				string OnJobDate=ispub.ReplaceString(this.txt_OnJobDate.Text.ToString());
				string GradeDesc=ispub.ReplaceRichString(this.txt_GradeDesc.Text.ToString());
				string WorkDesc=ispub.ReplaceRichString(this.txt_WorkDesc.Text.ToString());
				string SkillDesc=ispub.ReplaceRichString(this.txt_SkillDesc.Text.ToString());
				string CertDesc=ispub.ReplaceRichString(this.txt_CertDesc.Text.ToString());
				string Memo=ispub.ReplaceRichString(this.txt_Memo.Text.ToString());

				string Phone=ispub.ReplaceString(this.txt_Phone.Text.ToString());
				string Email=ispub.ReplaceString(this.txt_Email.Text.ToString());
				string Mt=ispub.ReplaceString(this.txt_Mt.Text.ToString());
				string Postcode=ispub.ReplaceString(this.txt_Postcode.Text.ToString());
				string Address=ispub.ReplaceString(this.txt_Address.Text.ToString());
				
				// The call returns a string, and only "1" is treated as success.
				strSql=iscampus.Campus_Student_Update(
						opertype,
						id,
						u,
						Realname,
						Sex,
						BirthDate,
						Graduate,
						Degree,
						Specialty,
						Marriage,
						HomeArea,
						HomeCity,
						PhotoUrl,
						WishJob,
						Wcity,
						WishPay,
						OnJobDate,
						GradeDesc,
						WorkDesc,
						SkillDesc,
						CertDesc,
						Memo,						
						Phone,
						Email,
						Mt,
						Postcode,
						Address
						);
				// On success the page shows an alert, then navigates to the return URL. The URL is
				// checked by LocalReturnUrl and encoded with JavaScriptStringEncode because it
				// sits inside a quoted script string.
				if(strSql=="1")
						Response.Write("<script>alert('操作成功！');location.href='"+HttpUtility.JavaScriptStringEncode(LocalReturnUrl(prevurl,Request.CurrentExecutionFilePath.ToString()))+"';</script>");
				else
						lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		/// <summary>
		/// Resolves url against the current request URL. The result is returned only when it uses
		/// http or https and its host and port match the request's, compared case-insensitively. A
		/// relative "list.aspx" resolves beside the current page and is accepted. An empty value,
		/// an address on another host, or another scheme returns fallback.
		/// </summary>
		private string LocalReturnUrl(string url,string fallback)
		{
				Uri target;
				if(!string.IsNullOrEmpty(url) && Uri.TryCreate(Request.Url,url,out target)
						&& (target.Scheme==Uri.UriSchemeHttp || target.Scheme==Uri.UriSchemeHttps)
						&& string.Equals(target.Authority,Request.Url.Authority,StringComparison.OrdinalIgnoreCase))
						return target.AbsoluteUri;
				return fallback;
		}
		#endregion
		}
}
