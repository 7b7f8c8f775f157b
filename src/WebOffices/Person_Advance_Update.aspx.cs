/*
 * Edits one row of bst_Person_Advance (work years, wished trades, jobs and places, pay and four
 * free-text fields), and also answers plain-text lookups of child job types and places. Every
 * request first passes Check_Users. A first GET then fills the pick lists, and Show_Build loads
 * the stored row picked by Perid and Username into the controls. A request carrying wishjobid or
 * provinceid gets only an id|name list, and the response ends before any form work. On submit, the
 * controls and the pipe-separated hidden fields go to Person_Advance_Update, and success sends the
 * browser back to PrevUrl.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace DranoVio.WebOffices
{
	/// <summary>
	/// Code-behind page; the protected fields below are bound to the server controls with the same
	/// ids in the markup.
	/// </summary>
	public class Person_Advance_Update:System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;
		protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
		protected System.Web.UI.WebControls.ListBox lib_WishTrade;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;
		protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
		protected System.Web.UI.WebControls.ListBox lib_WishJobBox;
		protected System.Web.UI.WebControls.ListBox lib_WishJob;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;
		protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
		protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
		protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
		protected System.Web.UI.WebControls.TextBox txt_WishPay;
		protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;
		protected System.Web.UI.WebControls.TextBox txt_EduDesc;
		protected System.Web.UI.WebControls.TextBox txt_WorkDesc;
		protected System.Web.UI.WebControls.TextBox txt_Achievement;
		protected System.Web.UI.WebControls.TextBox txt_Appraise;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// These hidden inputs hold the wish lists as pipe-terminated strings such as "3|8|". The
		/// submit handler saves these values, not the list box contents, so client script must keep
		/// them in step with the list boxes.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EduDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkDesc;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Achievement;
		/// <summary>
		/// Carries the stored Flag column from Show_Build to the update call; no visible control
		/// changes it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Flag;

		/// <summary>
		/// Helper components are created with each page instance, so every request gets fresh ones.
		/// </summary>
		DranoVio.Components.Publics bpub=new DranoVio.Components.Publics();
		DranoVio.Components.Offices pBoojobs=new DranoVio.Components.Offices();
		DranoVio.Components.Database pData=new DranoVio.Components.Database();
		DranoVio.Components.Systems pSys=new DranoVio.Components.Systems();
		DranoVio.Components.PersonDB bpsn=new DranoVio.Components.PersonDB();
		
		/// <summary>
		/// Reads the province id from ViewState first and falls back to the request. Empty or
		/// missing values in both give "", which Page_Load treats as no lookup request.
		/// </summary>
		private string HttpProvinceId
		{
			get
			{
				if(ViewState["provinceid"]!=null && ViewState["provinceid"].ToString()!="")
				{
					return ViewState["provinceid"].ToString();
				}
				else
				{
					// Request's indexer searches query string, form, cookies and server variables,
					// so the id may come from any of them.
					if(Request["provinceid"]!=null && Request["provinceid"].ToString() != "")
					{
						return Request["provinceid"];
					}
					else
					{
						return "";
					}
				}
			}
			set{ViewState["provinceid"]=value;}
		}
		private string HttpWishJob
		{
			get
			{
				if(ViewState["wishjobid"]!=null && ViewState["wishjobid"].ToString()!="")
				{
					return ViewState["wishjobid"].ToString();
				}
				else
				{
					if(Request["wishjobid"]!=null && Request["wishjobid"].ToString() != "")
					{
						return Request["wishjobid"];
					}
					else
					{
						return "";
					}
				}
			}
			set{ViewState["wishjobid"]=value;}
		}

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, lookups and postbacks included; its redirects end the
			// response, so nothing below runs for a rejected user.
			Check_Users();
			// Pick lists and onchange hooks are set only on the first request. The hooks name
			// client functions that the page's script must supply.
			if(!Page.IsPostBack)
			{
				Set_Common_Trade();
				Set_Common_JobType();
				ddl_WishJob.Attributes.Add("onchange","XmlPost_WishJobBox(this);");
				
				Set_Item_Area();
				ddl_WishWorkPlaceArea.Attributes.Add("onchange","XmlPost_WishWorkPlaceCity(this);");
			}

			// Job lookup is checked before place lookup. Set_JobType ends the response, so a
			// request carrying both ids gets only the job list.
			if(HttpWishJob != "")
			{
				Set_JobType(HttpWishJob);
			}
			
			if(HttpProvinceId != "")
			{
				Set_WorkPlace(HttpProvinceId);
			}
			// The stored row is loaded only on the first request, so a postback keeps what the
			// user typed.
			if(!Page.IsPostBack)
			{
				Show_Build();
			}
		}
		/// <summary>
		/// Requires all three session values. The name and code must pass Security_Manage_Valid,
		/// and the set text must contain the needed permission code.
		/// </summary>
		private void Check_Users()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string uName=Session["SuperName"].ToString();
				string uCode=Session["SuperCode"].ToString();
				string uSets=Session["SuperSet"].ToString();
				//检测身份是否有效
				if(pBoojobs.Security_Manage_Valid(uName,uCode))
				{
					//检测是否有档案管理权限
					if(uSets.IndexOf("0300")<0)
					{
						// The permission check is a plain substring search over SuperSet. A valid
						// user without the code goes to the error page, and the session is kept.
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					// A failed identity check clears the whole session before the login redirect.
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

		/// <summary>
		/// Fills the form from the row matching Perid and Username. A non-numeric Perid becomes "0"
		/// and a missing Username becomes "", which then match no intended row.
		/// </summary>
		private void Show_Build()
		{
			string strSql;
			string getPerid="0";
			string getUsername="";

			if(Request.Params["Perid"]!=null && bpub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				getPerid=bpub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if(Request.Params["Username"]!=null)
			{
				getUsername=bpub.ReplaceString(Request.Params["Username"].ToString());
			}

			strSql="Select Advid,Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,WishConsult,EduDesc,WorkDesc,Achievement,Appraise,Flag From [bst_Person_Advance] Where Perid="+getPerid+" And Username='"+getUsername.ToString()+"'";
			SqlDataReader objRst;
			objRst=pData.ReaderRow(strSql);
			// The columns are read without a Read call. A null reader leaves every control at its
			// default.
			if(objRst != null)
			{
				string getWorkYears;
				string getWishTrade;
				string getWishJob;
				string getWishWorkPlace;
				string getWishPayType;
				string getWishPayCurrency;

				getWorkYears=objRst["WorkYears"].ToString();
				// DBNull.Value.ToString() is "", so this test skips both NULL and empty columns.
				if(getWorkYears!=System.DBNull.Value.ToString())
				{
					ddl_WorkYears.SelectedValue=getWorkYears;
				}

				getWishTrade=objRst["WishTrade"].ToString();
				if(getWishTrade!=System.DBNull.Value.ToString())
				{
					string[] aryWish;
					string strName;
					// Stored lists end with a separator, so "3|8|" splits into "3", "8" and "".
					// The loop stops at Length-2 to drop the trailing empty piece.
					aryWish=getWishTrade.Split('|');
					for(int i=0;i<=aryWish.Length-2;i++)
					{
						strName="";
						// Ids whose name lookup returns "" are left out of the list box, but
						// hid_WishTrade still gets the full stored string.
						strName=pSys.System_Trade_Read(aryWish[i].ToString(),"1");
						if(strName != "")
						{
							lib_WishTrade.Items.Add(new ListItem(strName,aryWish[i].ToString()));
							lib_WishTrade.Items[lib_WishTrade.Items.Count-1].Selected = true;
						}
					}
					hid_WishTrade.Value=getWishTrade;
				}

				getWishJob=objRst["WishJob"].ToString();
				if(getWishJob!=System.DBNull.Value.ToString())
				{
					string[] aryWish;
					string strName;
					strName="";
					aryWish=getWishJob.Split('|');
					for(int i=0;i<=aryWish.Length-2;i++)
					{
						string[] aryTopId;
						// Job entries are stored as "parent-child" pairs such as "12-15|". Both
						// parts go to the name lookup, so each entry needs a '-'.
						aryTopId=aryWish[i].ToString().Split('-');
						strName=pSys.System_JobType_Read(aryTopId[0].ToString(),aryTopId[1].ToString(),"1");
						if(strName != "")
						{
							lib_WishJob.Items.Add(new ListItem(strName,aryWish[i].ToString()));
							lib_WishJob.Items[lib_WishJob.Items.Count-1].Selected = true;
						}
					}
					hid_WishJob.Value=getWishJob;
				}

				getWishWorkPlace=objRst["WishWorkPlace"].ToString();
				if(getWishWorkPlace!=System.DBNull.Value.ToString())
				{
					string[] aryWish;
					string strName;
					aryWish=getWishWorkPlace.Split('|');
					for(int i=0;i<=aryWish.Length-2;i++)
					{
						string[] aryTopId;
						// Place entries use the same "parent-child|" form as job entries and are
						// loaded the same way.
						aryTopId=aryWish[i].ToString().Split('-');
						strName=pSys.System_Place_Read(aryTopId[0].ToString(),aryTopId[1].ToString(),"1");
						if(strName != "")
						{
							lib_WishWorkPlace.Items.Add(new ListItem(strName,aryWish[i].ToString()));
							lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count-1].Selected = true;
						}
					}
					hid_WishWorkPlace.Value=getWishWorkPlace;
				}

				getWishPayType=objRst["WishPayType"].ToString();
				if(getWishPayType!=System.DBNull.Value.ToString())
				{
					ddl_WishPayType.SelectedValue=getWishPayType;
				}
				
				getWishPayCurrency=objRst["WishPayCurrency"].ToString();
				if(getWishPayCurrency!=System.DBNull.Value.ToString())
				{
					ddl_WishPayCurrency.SelectedValue=getWishPayCurrency;
				}
				
				txt_WishPay.Text=objRst["WishPay"].ToString();
				// Cleared first so that any stored value other than "1", NULL included, shows as
				// unchecked.
				chk_WishConsult.Checked=false;
				if(objRst["WishConsult"].ToString()=="1")
				{
					chk_WishConsult.Checked=true;
				}
				
				txt_EduDesc.Text=objRst["EduDesc"].ToString();
				txt_WorkDesc.Text=objRst["WorkDesc"].ToString();
				txt_Achievement.Text=objRst["Achievement"].ToString();
				txt_Appraise.Text=objRst["Appraise"].ToString();
				hid_Flag.Value=objRst["Flag"].ToString();

				objRst.Close();
			}
			
		}
		/// <summary>
		/// Fills the trade source box with every trade in Orderid order; the text is cnName and the
		/// value is TID.
		/// </summary>
		private void Set_Common_Trade()
		{
			string strSql;
			strSql="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader objRst;
			objRst=pData.ReaderRows(strSql);
			while(objRst.Read())
			{
				lib_WishTradeBox.Items.Add(new ListItem(objRst["cnName"].ToString(),objRst["TID"].ToString()));
			}
			objRst.Close();
		}

		/// <summary>
		/// Binds the top-level job types to the dropdown, then fills the child box for whichever
		/// item the dropdown selects after binding.
		/// </summary>
		private void Set_Common_JobType()
		{
			string strSql;
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
			DataView objDat=new DataView() ;
			objDat=pData.ReaderDataView(strSql);
			ddl_WishJob.DataSource=objDat;
			ddl_WishJob.DataValueField="Jid";
			ddl_WishJob.DataTextField="cnJobName";
			ddl_WishJob.DataBind();
			objDat.Dispose();
			
			string getJid;
			// After DataBind with no explicit selection, the dropdown's SelectedValue is its first
			// item's value.
			getJid=ddl_WishJob.SelectedValue.ToString();
			strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+getJid+" or Parentid="+getJid+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader objRst;
			objRst=pData.ReaderRows(strSql);
			while(objRst.Read())
			{
				// The parent's own row is added as is, and its children get a "- " prefix so they
				// show as indented under it.
				if(getJid==objRst["Jid"].ToString())
				{
					lib_WishJobBox.Items.Add(new ListItem(objRst["cnJobName"].ToString(),objRst["Jid"].ToString()));
				}
				else
				{
					lib_WishJobBox.Items.Add(new ListItem("- "+objRst["cnJobName"].ToString(),objRst["Jid"].ToString()));
				}
			}
			objRst.Close();
		}
		
		/// <summary>
		/// Plain-text endpoint. For parent 12 with child 15 it writes "12|Name,15|- Child". Rows
		/// come parent first because the parent's Parentid sorts below its children's Parentid,
		/// which equals 12.
		/// </summary>
		private void Set_JobType(string pvWishJobId)
		{
			string outValue="";
			string strSql;
			int wishJobId;
			// A non-numeric id skips the query, and an empty body is written.
			if(int.TryParse(pvWishJobId,out wishJobId))
			{
				strSql="Select Jid,cnJobName From [bst_System_JobType] Where Jid="+wishJobId+" or Parentid="+wishJobId+" Order By Parentid Asc,Orderid Asc";
				DataSet objRst;
				objRst=new DataSet();
				objRst=pData.ReaderDataSet(strSql);
				if(objRst.Tables[0].Rows.Count != 0)
				{
					// Each pair is written with a leading comma, and Substring(1) then strips the
					// first one. An empty result skips this, so Substring never runs on "".
					outValue=outValue+","+objRst.Tables[0].Rows[0][0].ToString()+"|"+objRst.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<objRst.Tables[0].Rows.Count;i++)
					{
						outValue=outValue+","+objRst.Tables[0].Rows[i][0].ToString()+"|- "+objRst.Tables[0].Rows[i][1].ToString();
					}
					outValue=outValue.Substring(1);
				}
			}
			Response.Write(outValue);
			// Response.End stops the page here, so Show_Build and event handlers never run for a
			// lookup request.
			Response.End();
		}
		
		/// <summary>
		/// Same pattern as Set_Common_JobType, applied to bst_System_Place: the area dropdown is
		/// bound, then its first area and that area's children fill the city box.
		/// </summary>
		private void Set_Item_Area()
		{
			string strSql;
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			DataView objDat=new DataView() ;
			objDat=pData.ReaderDataView(strSql);
			ddl_WishWorkPlaceArea.DataSource=objDat;
			ddl_WishWorkPlaceArea.DataValueField="Pid";
			ddl_WishWorkPlaceArea.DataTextField="cnPlaceName";
			ddl_WishWorkPlaceArea.DataBind();
			objDat.Dispose();

			string getPid;
			getPid=ddl_WishWorkPlaceArea.SelectedValue.ToString();
			strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+getPid+" or Parentid="+getPid+" Order By Parentid Asc,Orderid Asc";
			SqlDataReader objRst;
			objRst=pData.ReaderRows(strSql);
			while(objRst.Read())
			{
				if(getPid==objRst["Pid"].ToString())
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem(objRst["cnPlaceName"].ToString(),objRst["Pid"].ToString()));
				}
				else
				{
					lib_WishWorkPlaceCity.Items.Add(new ListItem("- "+objRst["cnPlaceName"].ToString(),objRst["Pid"].ToString()));
				}
			}
			objRst.Close();
		}
		
		/// <summary>
		/// Same output format and early end as Set_JobType, applied to places. Province 20 with
		/// city 21 gives "20|Name,21|- City".
		/// </summary>
		private void Set_WorkPlace(string pvProvinceId)
		{
			string outValue="";
			string strSql;
			int provinceId;
			if(int.TryParse(pvProvinceId,out provinceId))
			{
				strSql="Select Pid,cnPlaceName From [bst_System_Place] Where Pid="+provinceId+" or Parentid="+provinceId+" Order By Parentid Asc,Orderid Asc";
				DataSet objRst;
				objRst=new DataSet();
				objRst=pData.ReaderDataSet(strSql);
				if(objRst.Tables[0].Rows.Count != 0)
				{
					outValue=outValue+","+objRst.Tables[0].Rows[0][0].ToString()+"|"+objRst.Tables[0].Rows[0][1].ToString();
					for(int i=1;i<objRst.Tables[0].Rows.Count;i++)
					{
						outValue=outValue+","+objRst.Tables[0].Rows[i][0].ToString()+"|- "+objRst.Tables[0].Rows[i][1].ToString();
					}
					outValue=outValue.Substring(1);
				}
			}
			Response.Write(outValue);
			Response.End();
		}

		/// <summary>
		/// Gathers the request keys and control values, then saves them through
		/// Person_Advance_Update. Missing or non-numeric Perid and Advid fall back to "0".
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//对传入的参数进行过滤
			string getAdvid="0";
			string outValue;
			string getPerid="0";
			string getUsername="";
			// Default return address is this page's own path, used when PrevUrl is missing or
			// fails IsPlainLocalUrl.
			string getPrevUrl=Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Perid"]!=null && bpub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				getPerid=bpub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if(Request.Params["Advid"]!=null && bpub.IsNumeric(Request.Params["Advid"].ToString()))
			{
				getAdvid=bpub.ReplaceString(Request.Params["Advid"].ToString());
			}
			if(Request.Params["Username"]!=null)
			{
				getUsername=bpub.ReplaceString(Request.Params["Username"].ToString());
			}
			if(Request.Params["PrevUrl"]!=null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
			{
				getPrevUrl=bpub.ReplaceString(Request.Params["PrevUrl"].ToString());
			}

			
			//取得数据
			string getWorkYears=bpub.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string getWishTrade=bpub.ReplaceString(hid_WishTrade.Value.ToString());
			string getWishJob=bpub.ReplaceString(hid_WishJob.Value.ToString());
			string getWishWorkPlace=bpub.ReplaceString(hid_WishWorkPlace.Value.ToString());
			string getWishPayType=bpub.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
			string getWishPayCurrency=bpub.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
			string getWishPay=bpub.ReplaceString(txt_WishPay.Text.ToString());
			string getWishConsult;
			// The four free-text fields pass through ReplaceRichString, and all other values use
			// ReplaceString.
			string getEduDesc=bpub.ReplaceRichString(txt_EduDesc.Text.ToString());
			string getWorkDesc=bpub.ReplaceRichString(txt_WorkDesc.Text.ToString());
			string getAchievement=bpub.ReplaceRichString(txt_Achievement.Text.ToString());
			string getAppraise=bpub.ReplaceRichString(txt_Appraise.Text.ToString());
			string getFlag=bpub.ReplaceString(hid_Flag.Value.ToString());
			
			// The checkbox is stored as "1" or "0", matching the "1" test in Show_Build.
			getWishConsult="0";
			if(chk_WishConsult.Checked==true)
			{
				getWishConsult="1";
			}
			
			//写入数据库
			outValue=bpsn.Person_Advance_Update(getAdvid,getPerid,getUsername,getWorkYears,getWishTrade,getWishJob,getWishWorkPlace,getWishPayType,getWishPayCurrency,getWishPay,getWishConsult,getEduDesc,getWorkDesc,getAchievement,getAppraise,getFlag);
			// The update returns "0" on failure. On any other result, Build_HtmlAdvacnePerson is
			// called with the same Advid before the alert and redirect to getPrevUrl are written.
			if(outValue!="0")
			{
				string outValue2;
				outValue2=bpsn.Build_HtmlAdvacnePerson(getAdvid);
				Response.Write("<script>alert('操作成功！');location.href='"+getPrevUrl+"';</script>");
			}
			else
			{
				// On failure the page posts back to itself with the user's input kept and the
				// message shown.
				lbl_Error.Text="<br><br> 保存失败，请检测您填写的数据是否符合标准！";
			}
		}
	}
}
