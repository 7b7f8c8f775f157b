/*
 * Shows one résumé in detail, chosen by the Advid request value, to a session holding SuperName or
 * to a logged-in company account. Page_Load runs only on the first request and calls its steps in
 * order. The permission check can redirect away, and the site-parameter read can end the response.
 * PersonInfo then confirms that the résumé exists before binding it, and the trade and work-place
 * dropdowns are filled last. PersonDetail_ItemDataBound reads the bound row's columns by position
 * and turns the coded values into labels through Publics and Systems lookups. It HTML-encodes the
 * free text before adding line-break markup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Headhunt
{
	/// <summary>
	/// PersonDetail 的摘要说明。
	/// </summary>
	public class Person_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_PersonDetail;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;

		Publics			bsPublics		= new Publics();
		Systems			bsSystems		= new Systems();
		Database		bsDatabase		= new Database();
		/// <summary>
		/// Supplies the detail view bound in ltr_BindPersonDetail.
		/// </summary>
		PersonDB		bsPersonDB		= new PersonDB();
		public	string	pub_WebName;
		public	string	pub_WebDomain;
		public	string	pub_JobName;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// Must run first: Response.Redirect with a single argument ends the response, so a
				// visitor who fails the check never reaches the queries below.
				fun_CheckPermission();
				fun_GetPageBasicParam();
				PersonInfo();
				ddl_BindTrade();
				ddl_BindWorkPlace();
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
		/// 检测浏览权限
		/// </summary>
		/// <returns></returns>
		private void fun_CheckPermission()
		{
			string	strID	= "0";
			// Advid is kept only when it is present and numeric; otherwise strID stays "0", and
			// that value goes into the login return URL.
			if ( Request.Params["Advid"]!=null && bsPublics.IsNumeric(Request.Params["Advid"].ToString()) )
			{
				strID		= bsPublics.ReplaceString(Request.Params["Advid"].ToString()); 
			}
			
			// A SuperName session skips every company check below.
			if ( Session["SuperName"] == null )
			{
				// All four company session values must exist. Otherwise the visitor is sent to the
				// company login with a return URL for this page and the same Advid; the redirect
				// ends the response, so the reads below never see a null session value.
				if ( Session["Comid"]==null || Session["comUsername"]==null || 
					 Session["comSetting"]==null || Session["comTerm"]==null )
				{
					Response.Redirect("../Company/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Advid=" + strID.ToString());
				}
				string	strCompSetting	= Session["comSetting"].ToString();
				string	strCompTerm		= Session["comTerm"].ToString();
				// The setting only needs to contain "12" somewhere, so both "3,12" and "112" pass.
				// The term must not be exactly "0". Failing either test redirects to the error
				// page with code 2912.
				if ( strCompSetting.IndexOf("12")<0 || strCompTerm=="0" )
				{
					Response.Redirect("../Public/Error.aspx?Param=2912&PrevUrl=../Company/"); 
				}
			}
		}
		
		/// <summary>
		/// 获取当前页面基本参数
		/// </summary>
		/// <returns></returns>
		private void fun_GetPageBasicParam()
		{
			int RootID = 0;
			Systems bsSystem		= new Systems();
			SqlDataReader bsReader	= bsSystem.System_Parameter_Title(RootID.ToString());
			
			if ( bsReader != null )
			{
				// The flag is compared as text, so only the exact string "False" closes the site.
				// The reader is closed before Response.End because End stops the page and the
				// later Close would never run.
				if ( bsReader["WebState"].ToString() == "False" )
				{
					Response.Write(bsReader["CloseInfo"].ToString());
					bsReader.Close();
					Response.End();
				}
				this.pub_WebName	= bsReader["WebName"].ToString();
				this.pub_WebDomain	= bsReader["WebDomain"].ToString();
				bsReader.Close();
			}
		}

		/// <summary>
		/// 个人简历
		/// </summary>
		/// <returns></returns>
		private void PersonInfo()
		{
			string	strID	= "0";
			// Parses Advid the same way as fun_CheckPermission; a missing or non-numeric value
			// becomes 0.
			if ( Request.Params["Advid"]!=null && bsPublics.IsNumeric(Request.Params["Advid"].ToString()) )
			{
				strID		= bsPublics.ReplaceString(Request.Params["Advid"].ToString()); 
			}

			//检测个人简历是否存在
			string strSQL		= "Select Advid From [bst_Person_Advance] As d" +
				" Inner Join [bst_Person_Account] As a On d.Perid=a.Perid" +
				" Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid" +
				" Where Advid=" + strID.ToString();
			// The existence query uses the same two joins, so a résumé missing its account or
			// basic row counts as absent. A null reader is the not-found signal and leads to error
			// code 4002.
			SqlDataReader bsReader	= bsDatabase.ReaderRow(strSQL);
			if ( bsReader != null )
			{
				//显示个人简历
				ltr_BindPersonDetail(strID);
				bsReader.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=4002&PrevUrl=../Headhunt/"); 	
			}
		}
		
		/// <summary>
		/// 绑定简历明细
		/// </summary>
		/// <returns></returns>
		private void ltr_BindPersonDetail(string ID)
		{
			// The handler below reads each row by column position, so its indexes must follow the
			// column order that Person_Advance_Detail returns.
			DataView dsList		= bsPersonDB.Person_Advance_Detail(ID);
			this.lit_PersonDetail.DataSource = dsList;
			this.lit_PersonDetail.DataBind();
			dsList.Dispose();
		}
		
		/// <summary>
		/// 显示简历明细
		/// </summary>
		protected void PersonDetail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and
			// alternating-item rows are filled.
			if ( e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item )
			{
				Label lbl_Sex			= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Marriage		= (Label)e.Item.FindControl("lbl_Marriage");
				Label lbl_Degree		= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears		= (Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_HomePlace		= (Label)e.Item.FindControl("lbl_HomePlace");
				Label lbl_WorkPlace		= (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_Photo			= (Label)e.Item.FindControl("lbl_Photo");
				Label lbl_WishTrade		= (Label)e.Item.FindControl("lbl_WishTrade");
				Label lbl_WishJob		= (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace	= (Label)e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_WishPay		= (Label)e.Item.FindControl("lbl_WishPay");
				Label lbl_EduDesc		= (Label)e.Item.FindControl("lbl_EduDesc");
				Label lbl_WorkDesc		= (Label)e.Item.FindControl("lbl_WorkDesc");
				Label lbl_Achievement	= (Label)e.Item.FindControl("lbl_Achievement");
				Label lbl_Appraise		= (Label)e.Item.FindControl("lbl_Appraise");
				Label lbl_Contact1		= (Label)e.Item.FindControl("lbl_Contact1");
				Label lbl_Contact2		= (Label)e.Item.FindControl("lbl_Contact2");
				Label lbl_Contact3		= (Label)e.Item.FindControl("lbl_Contact3");
				
				// ItemArray positions depend on the view's column order. For example, 13/14 and
				// 11/12 are the key pairs for the home and work place lookups, and 26/27 are the
				// photo file and its show flag.
				string strSex				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strDegree			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string strMarriage			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strWorkYears			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString();
				string strHTPID				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string strHTMID				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string strWKPID				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strWKMID				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string strWishTrade			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[30].ToString();
				string strWishJob			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				string strWishWorkPlace		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				string strWishPayCurrency	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string strWishPayType		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				string strWishPay			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string strbShowPay			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string strEduDesc			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				string strWorkDesc			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string strAchievement		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string strAppraise			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string strIsShowPic			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
				string strPicFile			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
				string strPhone				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string strMobile			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string strEMail				= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string strPhoneDesc			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string strMobileDesc		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string strEmailDesc			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();

				//性别
			    lbl_Sex.Text			= bsPublics.Person_Sex(strSex);
				//学历
			    lbl_Degree.Text			= bsSystems.System_Degree_Read(strDegree,"1");
				//婚否
			    lbl_Marriage.Text		= bsPublics.Person_Marriage(strMarriage);
				//工作年限
			    lbl_WorkYears.Text		= bsPublics.Public_WorkYears(strWorkYears);

				//户口所在
				if ( strHTPID != System.DBNull.Value.ToString() && strHTMID != System.DBNull.Value.ToString() )
				{
					// The place lookup needs both keys; a null in either one leaves the label
					// unchanged.
					lbl_HomePlace.Text	= bsSystems.System_Place_Read(strHTPID,strHTMID,"1");
				}
				
				//工作地区
				if ( strWKPID != System.DBNull.Value.ToString() && strWKMID != System.DBNull.Value.ToString() )
				{
					lbl_WorkPlace.Text	= bsSystems.System_Place_Read(strWKPID,strWKMID,"1");
				}

				//照片
				if ( strIsShowPic=="1" && strPicFile.Length>0 )
				{
					// The photo is shown only when the flag is "1" and a file name exists. The
					// name is attribute-encoded because it sits inside the src value.
					lbl_Photo.Text		= "<img src=\"../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(strPicFile.ToString()) + "\" width=100 height=120>";
				}
				else
				{
					// Every other case falls back to the default photo at the same 100x120 size.
					lbl_Photo.Text		= "<img src=../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				}
				
				//期望行业
				if ( strWishTrade != System.DBNull.Value.ToString() )
				{
					// The loop skips the last element, so it expects a trailing pipe: "3|7|"
					// splits into "3", "7" and "", and only 3 and 7 are looked up. Names that
					// resolve to empty text are dropped, and each kept name is followed by <br>.
					string[] arrWTrade	= strWishTrade.Split('|');
					string strWTName	= "";
					for ( int w=0; w<arrWTrade.Length-1; w++ )
					{
						strWTName		= "";
						strWTName		= bsSystems.System_Trade_Read(arrWTrade[w].ToString(),"1");
						if ( strWTName!="" )
						{
							lbl_WishTrade.Text	= lbl_WishTrade.Text + strWTName + "<br>";
						}
					}
				}

				//期望职位
				if ( strWishJob != System.DBNull.Value.ToString() )
				{
					// Each entry is a hyphen pair passed as the two lookup keys, so "5-12|" gives
					// keys 5 and 12. As with trades, the element after the last pipe is ignored.
					string[] arrWJob	= strWishJob.Split('|');
					string[] arrmJob	= null;
					string strWJName	= "";

					for ( int j=0; j<arrWJob.Length-1; j++ )
					{
						arrmJob			= arrWJob[j].Split('-');
						strWJName		= "";
						strWJName		= bsSystems.System_JobType_Read(arrmJob[0].ToString(),arrmJob[1].ToString(),"1");
						if ( strWJName!="" )
						{
							lbl_WishJob.Text	= lbl_WishJob.Text + strWJName + "<br>";
						}
					}
				}

				//期望地区
				if ( strWishWorkPlace != System.DBNull.Value.ToString() )
				{
					string[] arrWPlace	= strWishWorkPlace.Split('|');
					string[] arrmPlace	= null;
					string strWPName	= "";
					for ( int pl=0; pl<arrWPlace.Length-1; pl++ )
					{
						arrmPlace		= arrWPlace[pl].Split('-');
						strWPName		= "";
						strWPName		= bsSystems.System_Place_Read(arrmPlace[0].ToString(),arrmPlace[1].ToString(),"1");
						if ( strWPName!="" )
						{
							// Each name gets a leading 、 separator, and the Substring(1) below
							// removes the first one: names A and B build "、A、B", which becomes
							// "A、B".
							lbl_WishWorkPlace.Text	= lbl_WishWorkPlace.Text + "、" + strWPName;
						}
					}
					if ( lbl_WishWorkPlace.Text .Length>0 )
					{
						lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text.Substring(1).ToString();
					}
				}

				//期望薪水
				if ( strWishPay.Length>0 )
				{
					// Written as pay-type text, then the amount, then currency text; nothing is
					// written when the amount is empty.
					lbl_WishPay.Text		= bsPublics.Public_PayType(strWishPayType) + strWishPay + bsPublics.Public_PayCurrency(strWishPayCurrency);
				}
				// This flag is checked separately, so with no amount the label holds only the
				// suffix.
				if ( strbShowPay=="1" )
				{
					lbl_WishPay.Text		+= " 面议";
				}

				//教育程度
				if ( strEduDesc!=System.DBNull.Value.ToString() && strEduDesc!="" )
				{
					// Encoding comes first so that the <br> and &nbsp; added next stay as markup;
					// encoding afterwards would show them as text. Spaces become &nbsp; so that
					// runs of spaces survive HTML whitespace collapsing.
					strEduDesc				= HttpUtility.HtmlEncode(strEduDesc);
					strEduDesc				= strEduDesc.Replace("\n","<br>");
					strEduDesc				= strEduDesc.Replace(" ","&nbsp;");
					lbl_EduDesc.Text		= strEduDesc;
				}

				//工作经验
				if ( strWorkDesc!=System.DBNull.Value.ToString() && strWorkDesc!="" )
				{
					// Uses the same encode-then-format steps as the education text.
					strWorkDesc				= HttpUtility.HtmlEncode(strWorkDesc);
					strWorkDesc				= strWorkDesc.Replace("\n","<br>");
					strWorkDesc				= strWorkDesc.Replace(" ","&nbsp;");
					lbl_WorkDesc.Text		= strWorkDesc;
				}

				//培训情况
				if ( strAchievement!=System.DBNull.Value.ToString() && strAchievement!="" )
				{
					// Uses the same steps for the training text.
					strAchievement			= HttpUtility.HtmlEncode(strAchievement);
					strAchievement			= strAchievement.Replace("\n","<br>");
					strAchievement			= strAchievement.Replace(" ","&nbsp;");
					lbl_Achievement.Text		= strAchievement;
				}

				//自我评价
				if ( strAppraise!=System.DBNull.Value.ToString() && strAppraise!="" )
				{
					// Uses the same steps for the self-appraisal text.
					strAppraise				= HttpUtility.HtmlEncode(strAppraise);
					strAppraise				= strAppraise.Replace("\n","<br>");
					strAppraise				= strAppraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text		= strAppraise;
				}
				
				//联系方式之电话
				if ( strPhone != System.DBNull.Value.ToString() && strPhoneDesc.Length>0 )
				{
					// strPhone holds a contact-way code whose display name comes from
					// System_Contactway_Read. The line appears only when the description is
					// non-empty, and the description is HTML-encoded.
					string strContactWayName	= bsSystems.System_Contactway_Read(strPhone,"1");
					lbl_Contact1.Text			= strContactWayName + "：" + HttpUtility.HtmlEncode(strPhoneDesc) + "<br>";
				}

				//联系方式之移动电话
				if ( strMobile != System.DBNull.Value.ToString() && strMobileDesc.Length>0 )
				{
					// Follows the same rule for the second contact slot.
					string strContactWayName	= bsSystems.System_Contactway_Read(strMobile,"1");
					lbl_Contact2.Text			= strContactWayName + "：" + HttpUtility.HtmlEncode(strMobileDesc) + "<br>";
				}

				//联系方式之ｅ－ｍａｉｌ
				if ( strEMail != System.DBNull.Value.ToString() && strEmailDesc.Length>0 )
				{
					// Follows the same rule for the third contact slot.
					string strContactWayName	= bsSystems.System_Contactway_Read(strEMail,"1");
					lbl_Contact3.Text			= strContactWayName + "：" + HttpUtility.HtmlEncode(strEmailDesc) + "<br>";
				}
			}
		}
		
		/// <summary>
		/// 绑定行业
		/// </summary>
		/// <returns></returns>
		private void ddl_BindTrade()
		{
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader bsReader = bsDatabase.ReaderRows(strSQL);
			// Appends to any items already in the list; Page_Load calls this only on the first
			// request.
			while (bsReader.Read()) 
			{
				this.ddl_Trade.Items.Add(new ListItem(bsReader["cnName"].ToString(),bsReader["TID"].ToString()));
			}
			bsReader.Close();
		}
		/// <summary>
		/// 绑定工作地区
		/// </summary>
		/// <returns></returns>
		private void ddl_BindWorkPlace()
		{
			// Lists only places with Parentid 0 and Pid above 1000, in Orderid order, with Pid as
			// each option value.
			string strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader bsReader = bsDatabase.ReaderRows(strSQL);
			while (bsReader.Read()) 
			{
				this.ddl_WorkPlace.Items.Add(new ListItem(bsReader["cnPlaceName"].ToString(),bsReader["Pid"].ToString()));
			}
			bsReader.Close();
		}
		
	}
}
