/*
 * Shows the full résumé of one candidate, chosen by the numeric Advid query value, to a company
 * session or to a session holding SuperName. Page_Load needs Subid in session. On a first request
 * it checks access, loads the site title and open state, confirms the record exists, binds it to
 * lit_PersonDetail, and fills the trade and top-level place drop-downs. PersonDetail_ItemDataBound
 * turns each bound row into display text: it reads columns by fixed position and maps stored codes
 * to names through Systems and Publics lookups. Postbacks skip all of this loading.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Headhunt
{
	public class Person_Detail : Page
	{
		/// <summary>
		/// Column positions in the row returned by Person_Advance_Detail.
		/// PersonDetail_ItemDataBound reads ItemArray by these numbers, so they must follow that
		/// row's column order. If the query's columns shift, labels show the wrong fields.
		/// </summary>
		enum Person_Detail_Item : int
		{
			Sex = 4, Marriage = 5, Place1 = 11, Con1 = 12, Place2 = 13, Con2 = 14, Degree = 15,
			ContactWay1 = 17, ContactWay2 = 18, ContactWay3 = 19, Contact1 = 20, Contact2 = 21, Contact3 = 22,
			Photo = 26, Upload = 27, WorkYears = 29, WishTrade = 30, WishJobType = 31, WishWorkPlace = 32,
			IntendPayType = 33, Currency = 34, IntendPay = 35, Agreement = 36, EduDesc = 37, WorkDesc = 38,
			Achievement = 39, Appraise = 40
		};
		/// <summary>
		/// Filled by Get_PubData from the site parameter row; left null when that reader is null.
		/// </summary>
		public string pub_WebName;						   
		public string pub_WebDomain;						   
		public string pub_JobName;
		/// <summary>
		/// Copied from session in Page_Load before any Get_ method runs, and passed by them to the
		/// site-scoped lookups.
		/// </summary>
		public string pub_Subid;

		
		protected System.Web.UI.WebControls.DataList lit_PersonDetail;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
				
		/// <summary>
		/// Helper instances created with the page and shared by all its methods during one request.
		/// </summary>
		private Publics _public = new Publics();
		private Systems _sy = new Systems();
		private Database _sql = new Database();
		private PersonDB _pe = new PersonDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(url) ends the response, so a missing Subid stops the page before
			// any data is read.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				
				if (!Page.IsPostBack)
				{
					// Get_Purview runs first so a visitor without access is redirected before data
					// is read. Get_PubData then ends the response when the site is closed, before
					// the résumé is bound.
					Get_Purview();
					Get_PubData();
					Get_Result();	
					Get_Area1();
					Get_Place();								
				}
			}

		}
       
		protected void Get_Purview()
		{
			// Advid falls back to "0" when it is absent or not numeric. It is also put into the
			// login return URL so the user comes back to the same record after logging in.
			string strParam = "0";
			if(Request.Params["Advid"]!=null && _public.IsNumeric(Request.Params["Advid"].ToString()))
				strParam = _public.ReplaceString(Request.Params["Advid"].ToString());
			// A session holding SuperName skips every company check below.
			if(Session["SuperName"] == null)
			{
				if( Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
					Response.Redirect("../c_Company/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString()+ "?Advid="+strParam.ToString());
				else
				{
					string comSetting = Session["comSetting"].ToString();
					string comTerm = Session["comTerm"].ToString();
					// Access needs comSetting to contain the text "12" and comTerm to be other
					// than "0". The first test is a substring match on the whole setting string.
					if(comSetting.IndexOf("12")<0 || comTerm=="0")
						Response.Redirect("../Public/Error.aspx?Param=2912&PrevUrl=../Company/");
				}
			}
		}

		protected void Get_PubData()
		{
			Systems objSystem = new Systems();
			// When the reader is null, the open-state check is skipped and the page continues with
			// no site name or domain.
			SqlDataReader objRead = objSystem.System_Parameter_Title(pub_Subid);
			if(objRead!=null)
			{			
				// When the site is closed, only the closing notice is written and Response.End
				// stops the page; the reader is closed just before.
				if(objRead["WebState"].ToString() == "False")
				{
					Response.Write(objRead["CloseInfo"].ToString());																																										
					objRead.Close();
					Response.End();   
				}
				pub_WebName=objRead["WebName"].ToString();						   
				pub_WebDomain=objRead["WebDomain"].ToString();
				objRead.Close();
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

		/// <summary>
		/// 初始化
		/// </summary>
		protected void Get_Result()
		{
			// Advid is parsed the same way as in Get_Purview, so a missing value looks up record
			// 0.
			string strParam = "0";
			if(Request.Params["Advid"]!=null && _public.IsNumeric(Request.Params["Advid"].ToString()))
				strParam = _public.ReplaceString(Request.Params["Advid"].ToString());

			// The inner joins count the record only when it has matching account and basic rows.
			// Without them, the detail is never bound.
			string strSQL = "Select Advid From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where Advid="+strParam.ToString();
			// A null reader is treated as no matching record and leads to the error redirect
			// below.
			SqlDataReader objRead = _sql.ReaderRow(strSQL);
			if(objRead!=null)
			{
				// The detail is bound while the existence reader is still open; it is closed only
				// afterwards.
				Get_Initpict(strParam);
				objRead.Close();
			}
			else
				Response.Redirect("../c_Public/Error.aspx?Param=4002&PrevUrl=../c_Headhunt/");
		}

		/// <summary>
		///初始化数据
		/// </summary>
		protected void Get_Initpict(string InitVarPersId)
		{
			
			// DataBind raises PersonDetail_ItemDataBound for every row before the view is
			// disposed.
			DataView myDataView = _pe.Person_Advance_Detail(InitVarPersId);
		
			lit_PersonDetail.DataSource=myDataView;
			lit_PersonDetail.DataBind();

			myDataView.Dispose();
		}

		/// <summary>
		/// 题目
		/// </summary>
		protected void PersonDetail_ItemDataBound(Object sender, DataListItemEventArgs e) 
		{  
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are filled.
			if ((e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item))
			{
				Label lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				Label lbl_Marriage = (Label) e.Item.FindControl("lbl_Marriage");
				Label lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");
				Label lbl_HomePlace = (Label) e.Item.FindControl("lbl_HomePlace");
				Label lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				Label lbl_Photo = (Label) e.Item.FindControl("lbl_Photo");
				Label lbl_WishTrade = (Label) e.Item.FindControl("lbl_WishTrade");
				Label lbl_WishJob = (Label) e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace = (Label) e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_WishPay = (Label) e.Item.FindControl("lbl_WishPay");
				Label lbl_EduDesc = (Label) e.Item.FindControl("lbl_EduDesc");
				Label lbl_WorkDesc = (Label) e.Item.FindControl("lbl_WorkDesc");
				Label lbl_Achievement = (Label) e.Item.FindControl("lbl_Achievement");
				Label lbl_Appraise = (Label) e.Item.FindControl("lbl_Appraise");
				Label lbl_Contact1 = (Label) e.Item.FindControl("lbl_Contact1");
				Label lbl_Contact2 = (Label) e.Item.FindControl("lbl_Contact2");
				Label lbl_Contact3 = (Label) e.Item.FindControl("lbl_Contact3");
				
				// Every column goes through ToString. A database null therefore becomes the same
				// text as DBNull.Value.ToString(), which the checks below compare against.
				string strSex = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Sex].ToString();
				string strMarriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Marriage].ToString();
				string strDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Degree].ToString();
				string strWorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.WorkYears].ToString(); 
				
				string strPlace1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Place1].ToString();
				string strCon1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Con1].ToString();
				string strPlace2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Place2].ToString();
				string strCon2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Con2].ToString();

				string strPhoto = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Photo].ToString();//存照片名
				string strUpload = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Upload].ToString();//判断照片是否存在

				string strWishTrade = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.WishTrade].ToString(); 
				string strWishJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.WishJobType].ToString(); 
				string strWishWorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.WishWorkPlace].ToString(); 
				string strIntendPayType = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.IntendPayType].ToString(); 
				
				string strIntendPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.IntendPay].ToString();   
				string strCurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Currency].ToString();   
				string strAgreement = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Agreement].ToString(); 
				string strEduDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.EduDesc].ToString();   
				string strWorkDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.WorkDesc].ToString(); 
				string strAchievement = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Achievement].ToString();  
				string strAppraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Appraise].ToString(); 

				string strWay1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.ContactWay1].ToString();
				string strWay2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.ContactWay2].ToString();
				string strWay3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.ContactWay3].ToString();
				string strContact1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Contact1].ToString();
				string strContact2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Contact2].ToString();
				string strContact3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[(int)Person_Detail_Item.Contact3].ToString();
				
				lbl_Sex.Text = _public.Person_Sex(strSex);
				lbl_Degree.Text = _sy.System_Degree_Read(strDegree,"1");
				lbl_Marriage.Text = _public.Person_Marriage(strMarriage);
				lbl_WorkYears.Text = _public.Public_WorkYears(strWorkYears); 
				// Work and home place each need both the place code and the sub code; otherwise
				// the label keeps its template text.
				if(strPlace1!=System.DBNull.Value.ToString() && strCon1!=System.DBNull.Value.ToString() )
					lbl_WorkPlace.Text = _sy.System_Place_Read(strPlace1,strCon1,"1");			
				if(strPlace2!=System.DBNull.Value.ToString() && strCon2!=System.DBNull.Value.ToString() )
					lbl_HomePlace.Text = _sy.System_Place_Read(strPlace2,strCon2,"1");
				// The uploaded photo is shown only when the upload flag is "1" and a file name
				// exists. The name is HTML-encoded before it goes into the src attribute; every
				// other case shows the default picture.
				if(strUpload=="1" && strPhoto.Length>0)
					lbl_Photo.Text = "<img src=\"../UpLoadfiles/Person/PhotoFile/" + Server.HtmlEncode(strPhoto.ToString()) + "\" width=100 height=120>";
				else
					lbl_Photo.Text = "<img src=../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				
				if (strWishTrade!= System.DBNull.Value.ToString())
				{        
					string[] arrList1;
					string strListRead;
					int i=0;
					// For example, "3|7|" splits into "3", "7" and "". The loop stops one short of
					// the end, so it looks up 3 and 7 and drops the empty piece after the trailing
					// bar.
					arrList1 = strWishTrade.Split(Convert.ToChar("|"));//第1元替符
					for(i=0;i<arrList1.Length-1;i++)
					{
						strListRead = "";
						strListRead = _sy.System_Trade_Read(arrList1[i].ToString(),"1");
						// Lookups that return empty text are skipped, so no blank lines are added.
						if(strListRead!="")
							lbl_WishTrade.Text = lbl_WishTrade.Text +strListRead + "<br>";
					}
				}
				if (strWishJobType!= System.DBNull.Value.ToString())
				{        
					string[] arrList2,arrList3;
					string strListRead;
					int i=0;
					arrList2 = strWishJobType.Split(Convert.ToChar("|"));//第1元替符
					for(i=0;i<arrList2.Length-1;i++)
					{
						// Each entry holds two codes joined by "-", and both halves are passed to
						// System_JobType_Read.
						arrList3 = arrList2[i].Split(Convert.ToChar("-"));//第2元替符
						strListRead = "";
						strListRead = _sy.System_JobType_Read(arrList3[0].ToString(),arrList3[1].ToString(),"1");
						if(strListRead!="")
							lbl_WishJob.Text = lbl_WishJob.Text +strListRead + "<br>";
					}
				}
				if (strWishWorkPlace!= System.DBNull.Value.ToString())
				{        
					string[] arrList4,arrList5;
					string strListRead2;
					int i=0;
					// Same bar-then-dash format as the job types, but the names are joined on one
					// line instead of with line breaks.
					arrList4 = strWishWorkPlace.Split(Convert.ToChar("|"));//第1元替符
					for(i=0;i<arrList4.Length-1;i++)
					{
						arrList5 = arrList4[i].Split(Convert.ToChar("-"));//第2元替符
						strListRead2 = "";
						strListRead2 = _sy.System_Place_Read(arrList5[0].ToString(),arrList5[1].ToString(),"1");
						if(strListRead2!="")
							lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text + "、"+strListRead2;
					}
					// Every name is added with a leading separator, so the first character is cut.
					// For example, places A and B build "、A、B", which becomes "A、B".
					if(lbl_WishWorkPlace.Text.Length>0)
						lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text.Substring(1).ToString();
				}

				// The pay line is the pay-type text, then the HTML-encoded amount, then the
				// currency text. When Agreement is "1", a fixed suffix is added even if no amount
				// is set.
				if(strIntendPay.Length>0)
					lbl_WishPay.Text = _public.Public_PayType(strIntendPayType)+Server.HtmlEncode(strIntendPay)+_public.Public_PayCurrency(strCurrency);
				if(strAgreement=="1")
					lbl_WishPay.Text += " 面议";				
				if(strEduDesc!=System.DBNull.Value.ToString() && strEduDesc!="")
				{
					// Encoding has to happen before the <br> and &nbsp; are inserted, or that
					// markup would be escaped too.
					strEduDesc = Server.HtmlEncode(strEduDesc);
					strEduDesc = strEduDesc.Replace("\n","<br>");		
					strEduDesc = strEduDesc.Replace(" ","&nbsp;");
					lbl_EduDesc.Text = strEduDesc;
				}
				// The other three free-text fields get the same encode, line-break and space
				// treatment as EduDesc.
				if(strWorkDesc!=System.DBNull.Value.ToString() && strWorkDesc!="")
				{
					strWorkDesc = Server.HtmlEncode(strWorkDesc);
					strWorkDesc = strWorkDesc.Replace("\n","<br>");		
					strWorkDesc = strWorkDesc.Replace(" ","&nbsp;");
					lbl_WorkDesc.Text = strWorkDesc;
				}
				if(strAchievement!=System.DBNull.Value.ToString() && strAchievement!="")
				{
					strAchievement = Server.HtmlEncode(strAchievement);
					strAchievement = strAchievement.Replace("\n","<br>");		
					strAchievement = strAchievement.Replace(" ","&nbsp;");
					lbl_Achievement.Text = strAchievement;
				}
				if(strAppraise!=System.DBNull.Value.ToString() && strAppraise!="")
				{
					strAppraise = Server.HtmlEncode(strAppraise);
					strAppraise = strAppraise.Replace("\n","<br>");		
					strAppraise = strAppraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text = strAppraise;
				}

				// A contact line appears only when its way code is present and the value is
				// non-empty. It shows the looked-up way name, then the encoded value, and ends
				// with a line break.
				if(strWay1!=System.DBNull.Value.ToString() && strContact1.Length>0)
				{
					string myRead = _sy.System_Contactway_Read(strWay1,"1");
					lbl_Contact1.Text = myRead+"："+Server.HtmlEncode(strContact1)+"<br>";
				}
				if(strWay2!=System.DBNull.Value.ToString() && strContact2.Length>0)
				{
					string myRead = _sy.System_Contactway_Read(strWay2,"1");
					lbl_Contact2.Text = myRead+"："+Server.HtmlEncode(strContact2)+"<br>";
				}
				if(strWay3!=System.DBNull.Value.ToString() && strContact3.Length>0)
				{
					string myRead = _sy.System_Contactway_Read(strWay3,"1");
					lbl_Contact3.Text =  myRead+"："+Server.HtmlEncode(strContact3)+"<br>"; 
				}
				
			}
		}
		
	
		/// <summary>
		/// 行业列表
		/// </summary>
		protected void Get_Area1()
		{	
			// Adds one item per trade, with the name as text and TID as value, in Orderid order.
			// The items are appended after any already declared in the markup.
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader objRead = _sql.ReaderRows(strSQL);
			while(objRead.Read())
			{
				ddl_Trade.Items.Add(new ListItem(objRead["cnName"].ToString(),objRead["TID"].ToString()));
			}
			objRead.Close();
		}			

		/// <summary>
		/// 地区一级列表
		/// </summary>
		protected void Get_Place()
		{	
			// Only top-level places (Parentid 0) whose Pid is above the bound in the query are
			// listed, in Orderid order.
			string strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader objRead = _sql.ReaderRows(strSQL);
			while(objRead.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(objRead["cnPlaceName"].ToString(),objRead["Pid"].ToString()));
			}
			objRead.Close();
		}			
	}
}
