/*
 * Renders a signed-in person's own resume for review. On the first request it sends anonymous
 * visitors to the login page and stops with the site's closing notice when the site parameters
 * mark the site closed. It then checks that the requested Resid belongs to the Perid held in
 * session and shows only the sections whose state flags are "1". Display reads those flags and
 * calls one list method per enabled section; each binds a DataList whose per-item handler turns
 * stored codes into text through dsql and sys. Basic_Wish_Info binds the basic-information and
 * job-wish row to lit_MyResume, and that row's handler also fills the page-level self-description
 * and skill labels. The methods that need Resid and Perid each re-read them from the request and
 * the session instead of sharing them.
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

namespace DranoVio.Resume
{
	/// <summary>
	///		Res_Resume_Update 的摘要说明。
	/// </summary>
	public class Res_Resume_Update : System.Web.UI.Page
	{
		/// <summary>
		/// Site name copied from the WebName parameter by Basic_Info; no other code in this class
		/// reads it.
		/// </summary>
		public string pub_WebName; 
        /// <summary>
        /// Set by Display only after the Resid has passed the integer check and matched a resume of
        /// the session's Perid; it stays null until Display reaches that point.
        /// </summary>
        public string pub_Resid;
		//初始化对象
		private Publics       dsql=new Publics();
		/// <summary>
		/// Used only by Display, for the query that ties the Resid to the session's Perid.
		/// </summary>
		private Database      data=new Database();
		/// <summary>
		/// Turns stored codes into display names in the item handlers (places, degrees, trades, job
		/// types, languages, IT skills, certificates); Basic_Info uses its own local instance
		/// instead of this one.
		/// </summary>
		private Systems       sys=new Systems();
		/// <summary>
		/// Supplies the resume state flags and each section's DataView; Basic_Wish_Info creates a
		/// separate local ResumeDB rather than using this field.
		/// </summary>
		private ResumeDB      pub=new ResumeDB();

		/// <summary>
		/// Bound by Basic_Wish_Info with the basic-information and job-wish data.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_MyResume;
		protected System.Web.UI.WebControls.DataList lit_Educate;
		/// <summary>
		/// Display hides every pan_ panel first and shows one only when its state flag is "1"; the
		/// matching lit_ list is bound only at that moment, so the data of hidden sections is never
		/// queried.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Educate;
		protected System.Web.UI.WebControls.DataList lit_Work;
		protected System.Web.UI.WebControls.Panel pan_Work;
		protected System.Web.UI.WebControls.DataList lit_Language;
		protected System.Web.UI.WebControls.Panel pan_Language;
		protected System.Web.UI.WebControls.Panel pan_Skill;
		protected System.Web.UI.WebControls.Panel pan_Train;
		protected System.Web.UI.WebControls.DataList lit_Train;
		protected System.Web.UI.WebControls.DataList lit_ItSkill;
		protected System.Web.UI.WebControls.Panel pan_ItSkill;
		protected System.Web.UI.WebControls.Panel pan_Item;
		protected System.Web.UI.WebControls.DataList lit_Item;
		protected System.Web.UI.WebControls.DataList lit_Cert;
		protected System.Web.UI.WebControls.Panel pan_Cert;
		protected System.Web.UI.WebControls.Panel pan_Addons;
		protected System.Web.UI.WebControls.Panel pan_Appraise;
		protected System.Web.UI.WebControls.DataList lit_Addons;
		/// <summary>
		/// Page-level labels written by lit_MyResume_ItemDataBound rather than by the section code
		/// in Display, which only toggles their panels.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_SkillDesc;
		protected System.Web.UI.WebControls.Label lbl_Appraise;

		#region  Web 窗体设计器生成的代码 
		override protected void OnInit(EventArgs e)
		{
			//
			// 需要使用 ASP.NET Web 窗体设计器。
			// 
			InitializeComponent();
			// InitializeComponent runs before base.OnInit raises Init, so the Load handler is
			// attached before the page reaches its Load stage. Only the Load event is wired here.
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
		/// Drives the whole page in a fixed order. Login check first, then the site-open check,
		/// then the ownership check and section display, then the basic information. A Redirect or
		/// End in an earlier step ends the request, so later steps never run for a visitor who
		/// fails one.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// None of the steps runs on a postback; they all belong to the first request.
			if (!this.Page.IsPostBack) 	
			{
                // Must stay first, so that no step below reads Session["Perid"] before it is known
                // to be present.
                Check_Users();
                Basic_Info();
                Display(); 
                Basic_Wish_Info();   
            }		
		}

		#region 用户验证 过程
		/// <summary>
		/// Sends a visitor without both session keys, Perid and perUsername, to the login page,
		/// with a Prevurl that returns to this page and resume.
		/// </summary>
		private void Check_Users()
		{
			// Resid is read here only to build the return address; "0" is used when the parameter
			// is missing or empty.
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="" )
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}

			//验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				// With a current path of /Resume/Res_Resume_Update.aspx and Resid 5, Prevurl
				// becomes "/Resume/Res_Resume_Update.aspx?Resid=5". The value holds no '&', so the
				// login page receives it whole as one query value.
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			
			}
		}
		#endregion 
        #region 函数过程
        /// <summary>
        /// Reads the site parameters with the fixed argument "0" and ends the request with the
        /// closing notice when WebState is "False"; otherwise it only records the site name. A null
        /// reader skips both steps and leaves pub_WebName unset.
        /// </summary>
        private void Basic_Info()
		{		
            
			//定义变量
			int    Pcompayment=0;
            
			//实例化相应的类.
			Systems sys=new Systems();
             

			//获得参数表
			SqlDataReader pcReader=sys.System_Parameter_Title(Pcompayment.ToString());

			//读取数据信息
			if (pcReader!=null)
			{
                               
				//判断网站是否关闭
				if (pcReader["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End because nothing after End runs in
					// this request; the visitor sees only CloseInfo and no resume data.
					Response.Write(pcReader["CloseInfo"].ToString());
					pcReader.Close();
					Response.End();	
				}
			

				//显示详细资讯
				pub_WebName=pcReader["WebName"].ToString();

				//调用完毕，释放资源
				pcReader.Close();
			}
		}
		#endregion

        #region 显示简历信息
        /// <summary>
        /// Validates the Resid against the session's Perid and redirects to the error page when no
        /// matching resume exists. It then hides all ten section panels and reopens each one whose
        /// state column is "1", binding that section's list as it goes. Self-description and skills
        /// get their text elsewhere, so here they only change visibility.
        /// </summary>
        private void  Display()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				// Response.Redirect ends the request, which keeps the Session reads below from
				// running when the keys are missing.
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
			string  Username=Session["perUsername"].ToString();	

			//定义变量
			string strSql=""; 

			int residValue;
			// Any text that is not a whole integer becomes "0" before it reaches the SQL text. For
			// example "42" stays "42", while "42abc" or "" becomes "0". Only this method applies
			// the check; the other methods use ReplaceString output as is.
			if (!int.TryParse(Resid, out residValue))
			{
				Resid="0";
			}
            
            //根据参数进行验证			
			strSql= "Select Resid From [bst_Person_Resume] Where Perid="+Perid.ToString() +" And Resid="+Resid.ToString();
			// ReaderFlag decides whether the query returned a row. With no resume of this Perid
			// carrying this Resid, the visitor goes to the error page with code 1001 and a return
			// link to the resume index.
			if (!data.ReaderFlag(strSql))
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}  
            //传递参数
            pub_Resid=Resid;

			//初始化
			pan_Appraise.Visible=false;
			// Every section, pan_Appraise included, starts hidden, so a missing state row or any
			// flag other than "1" leaves that section off.
			pan_Educate.Visible=false;
			pan_Work.Visible=false;
			pan_Language.Visible=false;
			pan_Skill.Visible=false;
			pan_Train.Visible=false;
			pan_ItSkill.Visible=false;
			pan_Item.Visible=false;
			pan_Cert.Visible=false;
			pan_Addons.Visible=false;

			//读取简历相关的显示状态		
			SqlDataReader dr=pub.Person_Resume_ReadState(Perid,Username,Resid);

			//读取数据信息并判断每项的状态
			if (dr.Read())
			{
				//自我描述
			  if(dr["StateAppraise"].ToString()== "1")
			  {
				  // No list is bound for the self-description; lbl_Appraise is filled from the
				  // lit_MyResume row by Basic_Wish_Info.
				  pan_Appraise.Visible=true;			      
			  }

				//教育培训
			  if(dr["StateEducate"].ToString()== "1")
			  {
				  pan_Educate.Visible=true;
				  // Each list method repeats the session check and re-reads Resid before querying
				  // its own section.
				  EducateListShow();
			  }

				//工作经验
			  if(dr["StateWork"].ToString()== "1")
			  {
				  pan_Work.Visible=true;
				  WorkListShow();
			  }

				//语言能力
			  if(dr["StateLanguage"].ToString()== "1")
			  {
				  pan_Language.Visible=true;
				  LanguageListShow();
			  }

				//专业技能
			  if(dr["StateSkill"].ToString()== "1")
			  {
				  // Like the self-description, the skill text comes from the lit_MyResume row, so
				  // only visibility is set here.
				  pan_Skill.Visible=true;
			  }

				//培训经历
			  if(dr["StateTrain"].ToString()== "1")
			  {
				  pan_Train.Visible=true;
				  TrainListShow();
			  }

				//IT技能
			  if(dr["StateIt"].ToString()== "1")
			  {
				  pan_ItSkill.Visible=true;
				  ItSkillListShow();
			  }

			  //项目经验
			  if(dr["StateItem"].ToString()== "1")
			  {
				  pan_Item.Visible=true;
				  ItemListShow();
			  }

				//持有证书
			  if(dr["StateCert"].ToString()== "1")
			  {
				  pan_Cert.Visible=true;
				  CertListShow();
			  }

				//附加栏目
			  if(dr["StateAddons"].ToString()== "1")
			  {
				  pan_Addons.Visible=true;
				  AddonsListShow();
			  }
		  }

			//调用完毕，释放资源
			dr.Close();
		}
		#endregion

        #region 基本信息与求职意向
        /// <summary>
        /// Loads the basic-information and job-wish data for the session's Perid, perUsername and
        /// the request's Resid and binds it to lit_MyResume. It runs after Display, whose ownership
        /// check has already ended the request for a resume that is not the visitor's.
        /// </summary>
        private void Basic_Wish_Info()
		{		
            //获得简历参数
			string Resid="0";
            // This local ResumeDB shadows the pub field for the rest of the method.
            ResumeDB pub=new ResumeDB();
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
			string  Username=Session["perUsername"].ToString();	
            DataView sReader=new DataView();
            // The empty DataView created above is simply replaced by the one returned here.
            sReader=pub.Person_Resume_ReadBasicWish(Perid,Username,Resid);         
			lit_MyResume.DataSource=sReader;
            lit_MyResume.DataBind();
            // DataBind has already built the list items from the view, so disposing it afterwards
            // does not change what is rendered.
            sReader.Dispose();
        }
        /// <summary>
        /// Formats one bound row of basic and job-wish data. It reads columns by ordinal from the
        /// row's ItemArray and converts code values to text through dsql and sys lookups, passing
        /// "1" as the last argument to every sys lookup. It writes labels found inside the item and
        /// also the page-level lbl_Appraise and lbl_SkillDesc.
        /// </summary>
        protected void lit_MyResume_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            // Header, footer, separator and other item types carry no data row, so only Item and
            // AlternatingItem are formatted.
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            { 
                #region 绑定相关信息
                
                //辅助信息  
                Label lbl_Flag=(Label)e.Item.FindControl("lbl_Flag");      
                Label lbl_ResumeLevel=(Label)e.Item.FindControl("lbl_ResumeLevel"); 
                Label lbl_VisitState=(Label)e.Item.FindControl("lbl_VisitState"); 
                Label lbl_Sex=(Label)e.Item.FindControl("lbl_Sex"); 
                Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace"); 
                Label lbl_HomePlace=(Label)e.Item.FindControl("lbl_HomePlace"); 
                Label lbl_Degree=(Label)e.Item.FindControl("lbl_Degree"); 
                Label lbl_Contact1=(Label)e.Item.FindControl("lbl_Contact1");
                //绑定需要评测的值
                string str_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();    
                string str_ResumeLevel,str_RefreshDate,str_SynchDate,str_JobFlag;          
                string str_VisitState=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();               
                str_ResumeLevel=((DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString();
                str_RefreshDate=((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();
                str_SynchDate=((DataRowView)e.Item.DataItem).Row.ItemArray[62].ToString();
                str_JobFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString();
                string str_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();            
                string str_M_WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                string str_HomePlace=((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();                
                string str_M_HomePlace=((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                string str_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();                 
                string str_Contact1=((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
                //求职状态
                if(str_JobFlag=="1")
                {
                    // A job flag of "1" is shown as plain text; any other value is wrapped in an
                    // orange font tag.
                    lbl_Flag.Text=dsql.FlagSate(str_JobFlag);                
                }
                else
                {
                    lbl_Flag.Text="<font color=#ff6600>"+dsql.FlagSate(str_JobFlag)+"</font>";                      
                }
                //简历级别
                if(str_RefreshDate!="1" && str_SynchDate!="1")
                {
                    // Resume level from the refresh flag (column 61) and the sync flag (column
                    // 62). Neither is "1" gives "0"; exactly one is "1" gives "1"; both "1" keeps
                    // column 28. For example refresh "1" with sync "0" gives level "1", and both
                    // "1" with column 28 "3" keeps "3".
                    str_ResumeLevel="0";  
                }
                else if(str_RefreshDate!="1" || str_SynchDate!="1")
                {
                    str_ResumeLevel="1";
                }
                // The level picks the star image by file name (level 3 gives Star1_3.gif) and its
                // text from Resume_Level becomes the alt text.
                lbl_ResumeLevel.Text="<img src=../Images/Resume/Star1_"+str_ResumeLevel+".gif width=55 height=10 alt=简历完整度："+dsql.Resume_Level(str_ResumeLevel)+">";
                //简历开放状态
                lbl_VisitState.Text=dsql.Resume_VisitState(str_VisitState);
                //性别
                lbl_Sex.Text=dsql.Person_Sex(str_Sex);
                //现居住地
                lbl_WorkPlace.Text=sys.System_Place_Read(str_WorkPlace,str_M_WorkPlace,"1");
                //户口所在地
                lbl_HomePlace.Text=sys.System_Place_Read(str_HomePlace,str_M_HomePlace,"1");
                //学历
                lbl_Degree.Text=sys.System_Degree_Read(str_Degree,"1");
                //联系方式
                lbl_Contact1.Text=sys.System_Contactway_Read(str_Contact1,"1");
                #endregion

                #region 绑定求职意向的相关信息
                //辅助信息        
                Label lbl_CurrentTrade=(Label)e.Item.FindControl("lbl_CurrentTrade");      
                Label lbl_CurrentJob=(Label)e.Item.FindControl("lbl_CurrentJob"); 
                Label lbl_CurrentJobLevel=(Label)e.Item.FindControl("lbl_CurrentJobLevel"); 
                Label lbl_WorkYears=(Label)e.Item.FindControl("lbl_WorkYears"); 
                Label lbl_CurrentPay=(Label)e.Item.FindControl("lbl_CurrentPay"); 
                Label lbl_Abroad=(Label)e.Item.FindControl("lbl_Abroad");       
                Label lbl_WishJobProperty=(Label)e.Item.FindControl("lbl_WishJobProperty"); 
                Label lbl_WishTrade=(Label)e.Item.FindControl("lbl_WishTrade"); 
                Label lbl_WishJob=(Label)e.Item.FindControl("lbl_WishJob"); 
                Label lbl_WishWorkPlace=(Label)e.Item.FindControl("lbl_WishWorkPlace"); 
                Label lbl_WishPay=(Label)e.Item.FindControl("lbl_WishPay"); 
                Label lbl_OnJobDate=(Label)e.Item.FindControl("lbl_OnJobDate"); 
                //绑定需要评测的值
                string str_Trade=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();    
                string str_JobType=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string str_JobOne=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();            
                string str_CurrentJobLevel=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();  
                string str_WorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();  
                string str_CurrentPayType=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();   
                string str_CurrentPay=((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();   
                string str_CurrentPayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();   
                string str_Abroad=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();   
                string str_JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();                 
                string str_DesireTrade=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();   
                string str_DesireTypeOne=((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();    
                string str_DesireWorkCity=((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();   
                string str_DesirePayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();  
                string str_DesirePay=((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();  
                string str_DesirePayType=((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString(); 
                string str_DesirePayAgree=((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();   
                string str_OnJobDateType=((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();  
                string str_OnJobDate=((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
                //从事行业
                lbl_CurrentTrade.Text=sys.System_Trade_Read(str_Trade,"1");
                lbl_CurrentJob.Text=sys.System_JobType_Read(str_JobType,str_JobOne,"1");
                lbl_CurrentJobLevel.Text=dsql.Person_CurrentJobLevel(str_CurrentJobLevel);
                lbl_WorkYears.Text=dsql.Public_WorkYears(str_WorkYears);
                // Current pay is shown only when its amount text is non-empty, as pay type, amount
                // and currency text joined with no separators.
                if (str_CurrentPay.Length>0)
                {
                    lbl_CurrentPay.Text=dsql.Public_PayType(str_CurrentPayType)+str_CurrentPay+dsql.Public_PayCurrency(str_CurrentPayCurrency);                            
                }
                lbl_Abroad.Text=dsql.Person_Abroad(str_Abroad); 
                lbl_WishJobProperty.Text=dsql.Public_JobProperty(str_JobProperty);
                //多行业
                if(str_DesireTrade!=System.DBNull.Value.ToString())
                {  
                    // Values are stored as codes each followed by '|'. "3|7|" splits into "3", "7"
                    // and a trailing empty entry.
                    string[]   strArray=str_DesireTrade.Split('|');                
                    // The loop stops one short of the array length, skipping the entry after the
                    // last '|'. For "3|7|" it reads "3" and "7"; for "3|7" only "3" would be read.
                    for (int i=0;i<strArray.Length-1;i++)
					{
                        string strOneType="";                      
                        strOneType=sys.System_Trade_Read(strArray[i].ToString(),"1");
                        if (strOneType!="")
                        {
                            // Trades whose lookup returns an empty name are left out; each kept
                            // name ends with a line break.
                            lbl_WishTrade.Text=lbl_WishTrade.Text+strOneType+"<br>";
                        } 
					}
                }
                //多职能
                if(str_DesireTypeOne!=System.DBNull.Value.ToString())
                {   
                    string[]   strArray=str_DesireTypeOne.Split('|');
                    string[]   strArray2;
                    for (int i=0;i<strArray.Length-1;i++)
					{
                        string OneType="";
                        // Each job-type entry holds two codes separated by '-', as in "12-5",
                        // passed as the two arguments of System_JobType_Read; an entry without '-'
                        // makes strArray2[1] throw.
                        strArray2=strArray[i].Split('-');
                        OneType=sys.System_JobType_Read(strArray2[0].ToString(),strArray2[1].ToString(),"1");
                        if (OneType!="")
                        {
                            lbl_WishJob.Text=lbl_WishJob.Text+OneType+"<br>";
                        }
					}
                }
                //多城市
                if(str_DesireWorkCity!=System.DBNull.Value.ToString())
                {   
                    string[]   strArray=str_DesireWorkCity.Split('|');
                    string[]   strArray2;
                    for (int i=0;i<strArray.Length-1;i++)
					{
                        string strOneType="";
                        strArray2=strArray[i].Split('-');
                        strOneType=sys.System_Place_Read(strArray2[0].ToString(),strArray2[1].ToString(),"1");
                        if (strOneType!="")
                        {
                            // Each city name is prefixed with "、", giving for example "、A、B" for
                            // two cities.
                            lbl_WishWorkPlace.Text=lbl_WishWorkPlace.Text+"、"+strOneType;
                        }
					}
                    if (lbl_WishWorkPlace.Text.Length>0)               
                    {
                       // Dropping the first character removes the leading "、", turning "、A、B" into
                       // "A、B". The length check keeps Substring from running on an empty label.
                       lbl_WishWorkPlace.Text=lbl_WishWorkPlace.Text.Substring(1).ToString();
                    }
                }
                if (str_DesirePay.Length>0)
                {
                    lbl_WishPay.Text=dsql.Public_PayType(str_DesirePayType)+str_DesirePay+dsql.Public_PayCurrency(str_DesirePayCurrency);                            
                }
                // " 面议" is appended whether or not an amount was set, so a wish with no amount and
                // the agree flag "1" shows only " 面议".
                if(str_DesirePayAgree=="1")
                {
                    lbl_WishPay.Text+=" 面议";
                }
                // A non-zero date type is shown as the text from Person_OnDateType; type "0" shows
                // the stored date text, HTML-encoded.
                if (str_OnJobDateType!="0")
                {
                    lbl_OnJobDate.Text=dsql.Person_OnDateType(str_OnJobDateType);            
                }
                else
                {
                    lbl_OnJobDate.Text=HttpUtility.HtmlEncode(str_OnJobDate);            
                }
                #endregion

                #region 绑定简历描述
                // lbl_Appraise is a page-level label, not one found in the item, so if more than
                // one row were bound the last row with non-empty text would win.
                string str_Appraise=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                if (str_Appraise.Length>0)
                {
                    // The text is encoded before <br> and &nbsp; are inserted, so the markup added
                    // here stays live while the user's own text is escaped. Swapping these steps
                    // would show the tags as plain text.
                    str_Appraise=HttpUtility.HtmlEncode(str_Appraise);
                    str_Appraise=str_Appraise.Replace("\n", "<br>");
                    str_Appraise=str_Appraise.Replace(" ", "&nbsp;");
                    lbl_Appraise.Text=str_Appraise;
                }
                #endregion
                #region 绑定专业技能
                string str_SkillDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[60].ToString();
                if (str_SkillDesc.Length>0)
                {
                    // The skill text goes through the same escape-then-format sequence as the
                    // self-description above, so only the added line breaks and spaces remain
                    // markup.
                    str_SkillDesc=HttpUtility.HtmlEncode(str_SkillDesc);
                    str_SkillDesc=str_SkillDesc.Replace("\n", "<br>");
                    str_SkillDesc=str_SkillDesc.Replace(" ", "&nbsp;");
                    lbl_SkillDesc.Text=str_SkillDesc;
                }
                #endregion
            }
		}
        #endregion

        #region 教育经历
        /// <summary>
        /// Binds the education entries of the session's Perid and the request's Resid to
        /// lit_Educate. Display calls it only when StateEducate is "1".
        /// </summary>
        private void EducateListShow()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Educate1   = pub.Person_Educate_List(Perid,Resid,"1");
            lit_Educate.DataSource=lit_Educate1;
            lit_Educate.DataBind();
			// The view is released right after DataBind, which has already created the items from
			// it.
			lit_Educate1.Dispose();
		}

		/// <summary>
		/// Formats the date range and degree of one education item; begin and end year and month
		/// come from columns 3 to 6 and the degree code from column 8.
		/// </summary>
		protected void lit_Educate_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {               
                //辅助信息
                Label lbl_EducateDate=(Label)e.Item.FindControl("lbl_EducateDate");               
                Label lbl_EducateDegree=(Label)e.Item.FindControl("lbl_EducateDegree");               
                //绑定需要评测的值
                string str_BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string str_BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string str_EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string str_EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string str_EducateDegree=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                lbl_EducateDate.Text=str_BeginYear+"年"+str_BeginMonth+"月 - ";
                // An end year of "0" means the entry is ongoing. Begin Y and M with end year "0"
                // gives "Y年M月 - 至今"; any other end year gives "Y年M月 - Y2年M2月" from the end
                // columns.
                if(str_EndYear=="0")
                {
                    lbl_EducateDate.Text+="至今";
                }
                else
                {
                    lbl_EducateDate.Text+=str_EndYear+"年"+str_EndMonth+"月";
                }
                // The degree code is converted to its name by the same lookup that the basic row
                // uses.
                lbl_EducateDegree.Text=sys.System_Degree_Read(str_EducateDegree,"1");
            }
		}    
        #endregion

        #region 工作经历
        /// <summary>
        /// Binds the work entries of the session's Perid and the request's Resid to lit_Work;
        /// called only when StateWork is "1".
        /// </summary>
        private void WorkListShow()
		{
             //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Work1   = pub.Person_Work_List(Perid,Resid,"1");
            lit_Work.DataSource=lit_Work1;
            lit_Work.DataBind();
			lit_Work1.Dispose();
		}

		/// <summary>
		/// Builds the work date range from columns 3 to 6, treating an end year of "0" as ongoing
		/// ("至今").
		/// </summary>
		protected void lit_Work_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {               
                //辅助信息
                Label lbl_WorkDate=(Label)e.Item.FindControl("lbl_WorkDate");               
                //绑定需要评测的值
                string str_BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string str_BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string str_EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string str_EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                lbl_WorkDate.Text=str_BeginYear+"年"+str_BeginMonth+"月 - ";
                if(str_EndYear=="0")
                {
                    lbl_WorkDate.Text+="至今";
                }
                else
                {
                    lbl_WorkDate.Text+=str_EndYear+"年"+str_EndMonth+"月";
                }
            }
		}    
        #endregion

        #region 语言能力
        /// <summary>
        /// Binds the language entries of the session's Perid and the request's Resid to
        /// lit_Language; called only when StateLanguage is "1".
        /// </summary>
        private void LanguageListShow()
		{
             //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Language1   = pub.Person_Language_List(Perid,Resid,"1");
            lit_Language.DataSource=lit_Language1;
            lit_Language.DataBind();
			lit_Language1.Dispose();
		}

		/// <summary>
		/// Shows one language's name, from the code in column 3, and its mastery level, from column
		/// 4.
		/// </summary>
		protected void lit_Language_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {               
                //辅助信息
                Label lbl_LanguageName=(Label)e.Item.FindControl("lbl_LanguageName");      
                Label lbl_Mastery=(Label)e.Item.FindControl("lbl_Mastery");               
                //绑定需要评测的值
                string str_LanguageType=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();                
                string str_Mastery=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                lbl_LanguageName.Text=sys.System_Language_Read(str_LanguageType,"1");
                lbl_Mastery.Text=dsql.Person_LanguageMastery(str_Mastery);
            }
		}    
        #endregion

        #region 培训情况
        /// <summary>
        /// Binds the training entries of the session's Perid and the request's Resid to lit_Train;
        /// called only when StateTrain is "1".
        /// </summary>
        private void TrainListShow()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Train1   = pub.Person_Train_List(Perid,Resid,"1");
            lit_Train.DataSource=lit_Train1;
            lit_Train.DataBind();
			lit_Train1.Dispose();
		}

		/// <summary>
		/// Builds the training date range from columns 3 to 6; an end year of "0" shows "至今" in
		/// place of an end date.
		/// </summary>
		protected void lit_Train_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {               
                //辅助信息
                Label lbl_TrainDate=(Label)e.Item.FindControl("lbl_TrainDate");               
                //绑定需要评测的值
                string str_BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string str_BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string str_EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string str_EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                lbl_TrainDate.Text=str_BeginYear+"年"+str_BeginMonth+"月 - ";
                if(str_EndYear=="0")
                {
                    lbl_TrainDate.Text+="至今";
                }
                else
                {
                    lbl_TrainDate.Text+=str_EndYear+"年"+str_EndMonth+"月";
                }
            }
		}    
        #endregion

        #region IT技能
        /// <summary>
        /// Binds the IT skill entries of the session's Perid and the request's Resid to
        /// lit_ItSkill; called only when StateIt is "1".
        /// </summary>
        private void ItSkillListShow()
		{
             //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_ItSkill1   = pub.Person_ItSkill_List(Perid,Resid,"1");
            lit_ItSkill.DataSource=lit_ItSkill1;
            lit_ItSkill.DataBind();
			lit_ItSkill1.Dispose();
		}

		/// <summary>
		/// Shows one IT skill's name from its two codes (columns 3 and 4) and its mastery from
		/// column 5.
		/// </summary>
		protected void lit_ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {               
                //辅助信息
                Label lbl_SkillName=(Label)e.Item.FindControl("lbl_SkillName");      
                Label lbl_ItSkillMastery=(Label)e.Item.FindControl("lbl_ItSkillMastery");               
                //绑定需要评测的值
                string str_SkillOne=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();    
                string str_SkillTwo=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();                
                string str_Mastery=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                lbl_SkillName.Text=sys.System_ItSkill_Read(str_SkillOne,str_SkillTwo,"1");
                // IT skill mastery goes through the same Person_LanguageMastery conversion as
                // language mastery, so both sections share one set of level texts.
                lbl_ItSkillMastery.Text=dsql.Person_LanguageMastery(str_Mastery);
            }
		}    
        #endregion
         #region 项目经验
        /// <summary>
        /// Binds the project entries of the session's Perid and the request's Resid to lit_Item;
        /// called only when StateItem is "1".
        /// </summary>
        private void ItemListShow()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Item1   = pub.Person_Item_List(Perid,Resid,"1");
            lit_Item.DataSource=lit_Item1;
            lit_Item.DataBind();
			lit_Item1.Dispose();
		}

		/// <summary>
		/// Builds the project date range from columns 3 to 6 with the same "0" end-year rule as the
		/// other dated sections.
		/// </summary>
		protected void lit_Item_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {            
                //辅助信息
                Label lbl_ItemDate=(Label)e.Item.FindControl("lbl_ItemDate");               
                //绑定需要评测的值
                string str_BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string str_BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string str_EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string str_EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                lbl_ItemDate.Text=str_BeginYear+"年"+str_BeginMonth+"月 - ";
                if(str_EndYear=="0")
                {
                    lbl_ItemDate.Text+="至今";
                }
                else
                {
                    lbl_ItemDate.Text+=str_EndYear+"年"+str_EndMonth+"月";
                }
            }
		}    
        #endregion
        #region 持有证书
        /// <summary>
        /// Binds the certificate entries of the session's Perid and the request's Resid to
        /// lit_Cert; called only when StateCert is "1".
        /// </summary>
        private void CertListShow()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Cert1   = pub.Person_Certificate_List(Perid,Resid,"1");
            lit_Cert.DataSource=lit_Cert1;
            lit_Cert.DataBind();
			lit_Cert1.Dispose();
		}

		/// <summary>
		/// Shows when a certificate was obtained and its name, where a typed-in name takes
		/// precedence over the coded one.
		/// </summary>
		protected void lit_Cert_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {                
                //辅助信息
                Label lbl_ObtainDate=(Label)e.Item.FindControl("lbl_ObtainDate");      
                Label lbl_CertName=(Label)e.Item.FindControl("lbl_CertName");               
                //绑定需要评测的值
                string str_Year=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();    
                string str_Month=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();                
                // Column 6 holds the id and column 5 the type; System_Certificate_Read takes the
                // type first and the id second.
                string str_Id=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string str_CertType=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string str_CertName=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();        
                //获得时间
                lbl_ObtainDate.Text=str_Year+"年"+str_Month+"月";
                // A non-empty custom name in column 7 is shown HTML-encoded; only when it is empty
                // is the name looked up from the type and id codes.
                if(str_CertName.Length>0)
                {
                    lbl_CertName.Text=HttpUtility.HtmlEncode(str_CertName);
                }     
                else
                {
                    lbl_CertName.Text=sys.System_Certificate_Read(str_CertType,str_Id,"1");
                }
            }
		}    
        #endregion

        #region 附加栏目
        /// <summary>
        /// Binds the additional-section entries of the session's Perid and the request's Resid to
        /// lit_Addons; called only when StateAddons is "1".
        /// </summary>
        private void AddonsListShow()
		{
            //获得简历参数
			string Resid="0";
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
			{
				//获得简历ID并判断其数值类型.
				Resid=dsql.ReplaceString(Request.Params["Resid"].ToString());
			}
           
            //验证判断
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+
                    Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());			            
			}
            
			string  Perid=Session["Perid"].ToString();	
            
            DataView        lit_Addons1   = pub.Person_Addons_List(Perid,Resid,"1");
            lit_Addons.DataSource=lit_Addons1;
            lit_Addons.DataBind();
			lit_Addons1.Dispose();
		}

		/// <summary>
		/// Shows each additional entry's topic, converting the code in column 3 through
		/// Person_AddonsTopic.
		/// </summary>
		protected void lit_Addons_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {       
                //辅助信息
                Label lbl_Topic=(Label)e.Item.FindControl("lbl_Topic");                           
                //绑定需要评测的值
                string str_Topic=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();    
                lbl_Topic.Text=dsql.Person_AddonsTopic(str_Topic);
            }
		}    
        #endregion
	}
}
