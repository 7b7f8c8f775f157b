/*
 * Lets a signed-in person add, edit and delete the certificates on one of their resumes, chosen by
 * the Resid query value. On the first request Page_Load fills the certificate list, the year,
 * month and category lists and wires client handlers, then BindList checks that the resume belongs
 * to the person and acts on the Action value: delete, show the edit form, or show the add form. A
 * request carrying certid is answered by Res_Child with the child categories as plain text and
 * ends there. After each successful change the code refreshes the resume's and account's update
 * times, rebuilds the HTML resume and redirects back with only Resid.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components ;

namespace DranoVio.c_Resume
{
	public class Res_Resume_Cert : System.Web.UI.Page
	{
		Publics Pub     = new Publics(); 
		Database Data   = new Database();
		Systems Sys     = new Systems();
		ResumeDB Pub_ResumeDB = new ResumeDB();
			
		#region "---------- 成员定义 ----------"
		public string pub_WebName;
        public string pub_Subid;
	
        /// <summary>
        /// A value kept in ViewState wins over the request value; with neither present the result
        /// is the empty string, which Page_Load treats as an ordinary page request. Request[...]
        /// looks through the query string, form, cookies and server variables.
        /// </summary>
        private string pub_certid
        {
            get
            {
                if (ViewState["certid"] != null && ViewState["certid"].ToString() != "") return ViewState["certid"].ToString();
                else if (Request["certid"] != null && Request["certid"].ToString() != "") return Request["certid"];
                else return "";
            }
            set { this.ViewState["certid"] = value; }

        }        
		#endregion
		
		#region "---------- 窗体加载 ----------"	
		private void Page_Load(object sender, System.EventArgs e)
		{
	         if(Session["Subid"] == null ) 
		          Response.Redirect("../Index.aspx");
		     else
		     {
			   pub_Subid = Session["Subid"].ToString();
		       if (!Page.IsPostBack) 
                {   
                   // Each of these runs only on the first request.
                   CheckLogin();  //检测用户登录		
				   BindWebParam();//读取系统信息	
				   BindMyCertificate();  //读取证书列表
				   // BindCertTitle and BindCertType must fill the year, month and category lists
				   // before BindList runs, because its edit branch selects stored values in them.
				   BindCertTitle();
                   BindCertType();  
				   // Picking a category calls the client function XmlPost_Cert with the list
				   // element.
				   ddl_CertType.Attributes.Add("onchange","XmlPost_Cert(this);");
				   // The child list is filled in the browser, so its choice is copied into
				   // hid_CertSub, which both save handlers read instead of ddl_CertSub.
				   ddl_CertSub.Attributes.Add("onchange","javascript:document.Form1.hid_CertSub.value=this.options[this.selectedIndex].value;");				   
				}
			    // Checked on every request, postbacks included. Res_Child writes its reply and
			    // ends the response, so nothing else on the page runs for such a request;
			    // otherwise the child list gets a placeholder entry with value 1000.
			    if (pub_certid!="") Res_Child(pub_certid);
			    else ddl_CertSub.Items.Add(new ListItem("请选择","1000")); 
				// Kept to the first request; on a postback, running the edit branch again would
				// reset the fields the person just changed.
				if (!Page.IsPostBack) BindList();			        
		     }
		}
		#endregion
		
		#region "---------- 用户检测 ----------"
		private void CheckLogin()
		{
		    string UrlPre="0";
		    // The return address keeps the resume id, which defaults to 0 when none was given.
		    if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")  UrlPre= Pub.ReplaceString(Request.Params["Resid"].ToString()) ;
		    if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString() + "?Resid="+ UrlPre.ToString() );
		}
		#endregion
		
		#region "---------- 基本设置 ----------"
		private void BindWebParam()
		{
		   DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();		   
		   SqlDataReader rd = Sys.System_Parameter_Title(pub_Subid);
		   if (rd!=null)
		   {
		     // A closed site gets only its closing message; Response.End stops the page before
		     // WebName is read.
		     if (rd["WebState"].ToString()=="False")  
		     {
			    Response.Write(rd["CloseInfo"].ToString());
			    rd.Close();
			    Response.End();  			     
		     }
		     pub_WebName = rd["WebName"].ToString();
		     rd.Close();
		   }
		}
		#endregion  
		
		#region "---------- 页面OnInit ----------"
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();  	
			base.OnInit(e);
		}
			
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load); 
		}
		#endregion
		
		#region "---------- 证书信息 ----------"	
		/// <summary>
		/// Reads Resid, Mid and Action from the request, checks ownership of the resume, then picks
		/// one of three branches by Action: "delete", "update" or anything else (add mode).
		/// </summary>
		private void BindList()
		{
		    string wheresql;
            string ActionName="";
		    string SubId = pub_Subid;
		    string Perid;
	        string Perjobname;
  		    string ResId="0";
  		    string CertId="0";
			string CusInfo; 
			   
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")  ResId=Pub.ReplaceString(Request.Params["Resid"].ToString()) ;
			if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString()!="") CertId=Pub.ReplaceString(Request.Params["Mid"].ToString());
			if(Request.Params["Action"] != null ) ActionName = Request.Params["Action"].ToString();
			if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );	
			Perid=Session["Perid"].ToString();
			long ResNumber;
			// Any Resid that does not parse as a long becomes -1 before it goes into the SQL text,
			// so the ownership query stays numeric and matches no resume.
			if (!long.TryParse(ResId, out ResNumber)) ResId = "-1";
            Perjobname=Session["perUsername"].ToString();	
			
			wheresql="Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
			// Only a resume owned by the session person passes; any other Resid leads to error
			// 1001.
			if(!Data.ReaderFlag(wheresql)) 
			{
			   Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
			   Response.End();
			}
				
			if( ActionName == "delete" )
			{  
			    // Person_Certificate_Delete reports success as "1"; only then are the resume flags
			    // and times changed.
			    CusInfo = Pub_ResumeDB.Person_Certificate_Delete(Perid,ResId,CertId);
			    if (CusInfo == "1")
			    { 
			       // When no certificate row with Lang=1 is left for this resume, StateCert goes
			       // back to 0, the reverse of the StateCert=1 set in btn_Submit_Click.
			       wheresql="Select Mid From [bst_Person_Certificate] Where Lang=1 And Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
			       if(!Data.ReaderFlag(wheresql)) 
			       {
			           wheresql="Update [bst_Person_Resume] Set StateCert=0 Where Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
			           Data.UpdateData (wheresql);
			       }
			       // Both the resume's UpdateDate and the account's ResumeUpdateDate are
			       // refreshed, and the HTML resume is rebuilt for this person, resume and site.
			       wheresql="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
			       Data.UpdateData (wheresql);

			       wheresql="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
			       Data.UpdateData (wheresql);     
			       
			       string Resume_Html=Pub_ResumeDB.Build_HtmlResume(Perid,ResId,SubId);
			    }
			    // The redirect runs whether or not the delete succeeded and drops Action and Mid,
			    // so reloading the page cannot repeat the delete.
			    Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );                
			}
			else if(ActionName=="update")
			{
			    pan_Add.Visible =false ;
			    pan_Update.Visible = true;
			    lbl_Operate.Text="修改所获证书";
			    // Loads the one certificate named by Mid; when no row comes back the edit form
			    // keeps its bound defaults.
			    SqlDataReader rd2 = Pub_ResumeDB.Person_Certificate_Read(Perid,ResId,CertId);
				if(rd2.Read())
				{
			       string ObtainYear = rd2["ObtainYear"].ToString();
			       // DBNull.Value.ToString() is the empty string, so these tests skip blank or
			       // null columns. A value set through SelectedValue has to be one of the list's
			       // items, so a stored year must fall in the range BindCertTitle lists.
			       if (ObtainYear != System.DBNull.Value.ToString() ) ddl_BeginYear.SelectedValue = ObtainYear;
			       
			       string ObtainMonth = rd2["ObtainMonth"].ToString();
			       if (ObtainMonth!= System.DBNull.Value.ToString() ) ddl_BeginMonth.SelectedValue = ObtainMonth;
			       
			       string CertType =  rd2["CertType"].ToString();
			       string CertSub = rd2["CertSub"].ToString();
			       if (CertType != System.DBNull.Value.ToString() ) 
			       {
			           ddl_CertType.SelectedValue = CertType;
			           
			           // The child list is rebuilt for the stored category with the same "- "
			           // prefix Res_Child uses. The stored child is selected only when it is among
			           // those items, and hid_CertSub is set too, so saving without touching the
			           // list keeps it.
			           ddl_CertSub.Items.Clear();
                       wheresql="Select Mid,cnName From [bst_System_Certificate] Where Parentid=" + CertType + " Order by Orderid Asc";
                       SqlDataReader rd3= Data.ReaderRows(wheresql);
				       while(rd3.Read())
				       {
					      ddl_CertSub.Items.Add(new ListItem("- "+ rd3["cnName"].ToString(),rd3["Mid"].ToString()));
				       }
                       rd3.Close();
			           
			           if (CertSub != System.DBNull.Value.ToString() )
			           {
			               for(int j=0;j<ddl_CertSub.Items.Count;j++)
				           { 
					           if(ddl_CertSub.Items[j].Value.ToString() == CertSub)
					           {
						          ddl_CertSub.SelectedValue=CertSub;   
						          hid_CertSub.Value=CertSub;     
					           }
				           }			             
			           }
			       }
			              			       			         			       
			       txt_CertName.Text = rd2["CertName"].ToString() ; 
			       txt_Grade.Text = rd2["Grade"].ToString() ;  
			       chk_State.Checked = true;
			       // The State box is ticked unless the stored State is exactly "0".
			       if (rd2["State"].ToString()=="0") chk_State.Checked = false; 
			    }
			    rd2.Close();
			}
			else
			{
			    // Any other Action, or none, shows the empty add form.
			    pan_Add.Visible =true ;
			    pan_Update.Visible = false;
			    lbl_Operate.Text="新增所获证书";
			}		
		}
		
		/// <summary>
		/// Years run from the current year down to 70 years earlier, 71 entries, newest first;
		/// months are 1 to 12 with text equal to value. Both lists are appended to, so this must
		/// run once per page life, on the first request.
		/// </summary>
		private void BindCertTitle()
		{   
		    int i;
		    int StartYear,EndYear;
		    ListItem lisYear;

		    
            EndYear=Convert.ToInt32(DateTime.Now.Year.ToString());
            StartYear=Convert.ToInt32(DateTime.Now.Year.ToString()) - 70 ; 
		    for(i=EndYear;i>=StartYear;i=i-1)
            {
                lisYear = new ListItem(i.ToString(),i.ToString());                                   
                ddl_BeginYear.Items.Add(lisYear);
            }     
            
		    for(i=1;i<=12;i=i+1)
            {
                lisYear = new ListItem(i.ToString(),i.ToString());                                
                ddl_BeginMonth.Items.Add(lisYear);
            }                            																							   
		}
		
		private void BindCertType()
		{
		    DataView DataList;
            string sqlStr;

            // Top-level categories are the rows with Parentid 0, in Orderid order; each item's
            // value is its Mid and its text is cnName.
            sqlStr="Select Mid,cnName From [bst_System_Certificate] Where Parentid=0 Order By Orderid Asc";
            DataList=new DataView();
            DataList=Data.ReaderDataView(sqlStr);            
            ddl_CertType.DataSource=DataList;                  
            ddl_CertType.DataValueField="Mid" ;
            ddl_CertType.DataTextField="cnName";            
            ddl_CertType.DataBind();                   
            DataList.Dispose();  
        }	
        
        /// <summary>
        /// Writes the child categories of CertTypeId as one line of text and ends the response.
        /// Each row adds ",Mid|- cnName", and Substring(1) drops the leading comma: rows (5, A) and
        /// (6, B) give "5|- A,6|- B". With no rows the reply is empty.
        /// </summary>
        private void Res_Child(string CertTypeId)
        {
            string FlagStr="";
            int TypeNumber;
            // A non-integer id becomes -1, so the SQL text stays numeric.
            if (!int.TryParse(CertTypeId, out TypeNumber)) CertTypeId = "-1";
	        string sqlStr="Select Mid,cnName From [bst_System_Certificate] Where Parentid=" + CertTypeId + " Order By Orderid Asc";
	        DataSet rs = new DataSet();      
            rs=Data.ReaderDataSet(sqlStr);	
            if (rs.Tables[0].Rows.Count!= 0)
            { 	       
	            for(int i=0;i<rs.Tables[0].Rows.Count;i++)
	            {
				    FlagStr = FlagStr + "," + rs.Tables[0].Rows[i][0] + "|- " + rs.Tables[0].Rows[i][1];
		        }
	            FlagStr=FlagStr.Substring(1);
	        }
	        Response.Write(FlagStr);
            Response.End();
        }	        
		#endregion

		#region "---------- 详细信息 ----------"
		private void BindMyCertificate()
		{
 		    string ResId="0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")  ResId=Pub.ReplaceString(Request.Params["Resid"].ToString()) ;
			if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );			
			string Perid=Session["Perid"].ToString();
			
			// The list is keyed by the session Perid and the Resid query value, which is 0 when
			// missing.
			DataView DataList=Pub_ResumeDB.Person_Certificate_List(Perid,ResId,"1");
		    lit_MyCertificate.DataSource=DataList;            	
		    lit_MyCertificate.DataBind();   		    
		    DataList.Dispose();              			
		}		
		
        protected void lit_MyCertificate_ItemDataBound(object sender, DataListItemEventArgs e)
        {
		     // Header, footer and separator items carry no data row, so only Item and
		     // AlternatingItem are filled.
		     if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem) 
		     {
                  Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
                  Label lbl_CertDate=(Label)e.Item.FindControl("lbl_ObtainDate");
                  Label lbl_CertName=(Label)e.Item.FindControl("lbl_CertName");

                  // Columns are read by position 3 to 7, so this depends on the column order
                  // Person_Certificate_List returns.
                  string vCertYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();   
                  string vCertMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();   
				  string vCertType=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();        
                  string vCertSub=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();         
                  string vCertName=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();                     
     		
			      // ItemIndex starts at 0, so the shown order number starts at 1. When the
			      // certificate has no typed name, its name is looked up from its type and child
			      // type.
			      lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
			      lbl_CertDate.Text=vCertYear + "年" + vCertMonth+ "月";
			      if (vCertName.Length>0) lbl_CertName.Text = vCertName;
			      else lbl_CertName.Text=Sys.System_Certificate_Read(vCertType,vCertSub,"1");			      		      		    			     
             }		    
        }		
		#endregion
		
		#region "---------- 数据操作 ----------"
		/// <summary>
		/// Saves a new certificate from the add form. Any result other than "0" from
		/// Person_Certificate_Add counts as success: StateCert becomes 1, both update times are
		/// refreshed, the HTML resume is rebuilt and the page redirects; "0" shows the message in
		/// lbl_Error instead.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
		   string ResId="0";
		   string sqlStr;
		   string CusInfo=""; 
		   string FlagTemp="1";
		   string SubId = pub_Subid;

		   if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")  ResId=Pub.ReplaceString(Request.Params["Resid"].ToString()) ;
			if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );			
		   string Perid=Session["Perid"].ToString();
		   string Perjobname=Session["perUsername"].ToString();
		   string ObtainYear=Pub.ReplaceString(ddl_BeginYear.SelectedValue.ToString());
		   string ObtainMonth=Pub.ReplaceString(ddl_BeginMonth.SelectedValue.ToString());
		   string CertType=Pub.ReplaceString(ddl_CertType.SelectedValue.ToString());
		   // CertSub comes from hid_CertSub, because the child list is built in the browser.
		   string CertSub=Pub.ReplaceString(hid_CertSub.Value.ToString());
		   string CertName=Pub.ReplaceString(txt_CertName.Text.ToString());
		   string Grade=Pub.ReplaceString(txt_Grade.Text.ToString());
		   string CertState="1";
		   if (chk_State.Checked == false)
		   {
			   CertState="0";
		   }  		   		     
		   long ResNumber;
		   // Resid is forced to -1 when it is not a long, as in BindList.
		   if (!long.TryParse(ResId, out ResNumber)) ResId = "-1";
		   CusInfo=Pub_ResumeDB.Person_Certificate_Add(Perid,Perjobname,ResId,ObtainYear,ObtainMonth,CertType,CertSub,CertName,Grade,FlagTemp,CertState);
		   if (CusInfo != "0")
			{ 
		       sqlStr="Update [bst_Person_Resume] Set StateCert=1,UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
		       Data.UpdateData (sqlStr);
			   
               sqlStr="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
		       Data.UpdateData (sqlStr);     
		       
               string Resume_Html=Pub_ResumeDB.Build_HtmlResume(Perid,ResId,SubId);  
			   
			   Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );             
			}
			else
				lbl_Error.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";   			          				 
		}
		
		/// <summary>
		/// Saves changes to the certificate named by Mid. Unlike btn_Submit_Click it leaves
		/// StateCert unchanged, and on a "0" result it shows the message in lbl_Error2 inside the
		/// edit panel.
		/// </summary>
		protected void btn_Update_Click(object sender, System.EventArgs e)
		{
		   string ResId="0";
		   string CertId="0";
		   string sqlStr;
		   string CusInfo=""; 
		   string SubId = pub_Subid;
		   
		   if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString()!="")  ResId=Pub.ReplaceString(Request.Params["Resid"].ToString()) ;
		   if(Request.Params["Mid"] != null && Request.Params["Mid"].ToString()!="") CertId=Pub.ReplaceString(Request.Params["Mid"].ToString());
		   if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );				
		   string Perid=Session["Perid"].ToString();
		   string Perjobname=Session["perUsername"].ToString();		   
		   string ObtainYear=Pub.ReplaceString(ddl_BeginYear.SelectedValue.ToString());
		   string ObtainMonth=Pub.ReplaceString(ddl_BeginMonth.SelectedValue.ToString());
		   string CertType=Pub.ReplaceString(ddl_CertType.SelectedValue.ToString());
		   string CertSub=Pub.ReplaceString(hid_CertSub.Value.ToString());
		   string CertName=Pub.ReplaceString(txt_CertName.Text.ToString());
		   string Grade=Pub.ReplaceString(txt_Grade.Text.ToString());
		   string CertState="1";
		   if (chk_State.Checked == false)
		   {
			   CertState="0";
		   }  		   		   
		   long ResNumber;
		   if (!long.TryParse(ResId, out ResNumber)) ResId = "-1";
		   CusInfo=Pub_ResumeDB.Person_Certificate_Update(Perid,Perjobname,ResId,CertId,ObtainYear,ObtainMonth,CertType,CertSub,CertName,Grade,CertState);
		   if (CusInfo != "0")
		   {
			   sqlStr="Update [bst_Person_Resume] Set UpdateDate=Getdate() Where Perid=" + Perid.ToString() + " And Resid=" + ResId.ToString();
		       Data.UpdateData (sqlStr);

               sqlStr="Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + Perid.ToString();
		       Data.UpdateData (sqlStr);     
		       
               string Resume_Html=Pub_ResumeDB.Build_HtmlResume(Perid,ResId,SubId);  	   
			   Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Resid="+ ResId.ToString() );            
		   }
		   else
			      lbl_Error2.Text="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";   
		}

		#endregion

		#region "---------- Web 窗体设计器生成的代码 ----------"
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
		/// <summary>
		/// Holds the ddl_CertSub choice; it is written by that list's client onchange and by the
		/// edit branch of BindList.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CertSub;
		#endregion
	}
}
