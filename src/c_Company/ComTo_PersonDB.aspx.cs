/*
 * Lets a signed-in company file one or more résumés into its own résumé database under a chosen
 * category. On the first request, Page_Load fixes the Subid for the session. It then checks the
 * login and permission, reads the site parameters, lists the résumés named by the comma-separated
 * Resid query value as pre-checked boxes, and fills the category drop-down with the company's own
 * categories. On submit, btn_Submit_Click gathers the checked ids and re-reads the matching active
 * résumés. For each one it either updates the existing database row's category and date, or adds a
 * new row through CompanyDB.
 */
using System; 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Security;
using System.Security.Cryptography;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_ToPersonDB : System.Web.UI.Page
	{
		#region 自动代码
		/// <summary>
		/// pub_WebName and pub_WebDomain are set only by System_ParameterTitle on the first
		/// request. pub_Subid is set on every request.
		/// </summary>
		public string pub_WebName,pub_WebDomain,pub_Subid;
        protected System.Web.UI.WebControls.CheckBoxList chk_Resume;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.DropDownList ddl_DbClass;
		//类的实例
		Publics cPublic=new Publics();
        Database cSqlConn = new Database();
		CompanyDB cCompanyDb=new CompanyDB();
		
		//检查该页是否超时
		private void Page_Load(object sender, System.EventArgs e)
		{
			//取出可变数据
			pub_Subid="0";
			// A Subid already held in the session wins; a query value is used only when it is
			// numeric. The result, "0" by default, is written back so later requests reuse it. For
			// example, with an empty session and Subid=3 in the query, "3" is stored.
			if (Session["Subid"]!=null)
                pub_Subid = Session["Subid"].ToString();
            else if (Request.Params["Subid"] != null && cPublic.IsNumeric(Request.Params["Subid"].ToString()))
                pub_Subid = cPublic.ReplaceString(Request.Params["Subid"].ToString());
			Session["Subid"]=pub_Subid;

			// Binding happens only on the first request. On postback the checkbox and drop-down
			// items come back from view state, and the click handler reads them from there.
			if (!Page.IsPostBack)
			{
				// CheckUser runs first so that Response.End stops an unauthorised request before
				// any data is queried.
				CheckUser();
				System_ParameterTitle();
				User_ResumeBind();
				DbClass_Bind();
			}
		}
        //验证用户权限
        private void CheckUser()
        {
            // All four session keys must be present. Response.End ends the request here, so the
            // code below never reads a missing key.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
                Response.End();
            }
            string pub_Powers = Session["comSetting"].ToString();
            string pub_Term = Session["comTerm"].ToString();
            // Access needs "16" somewhere in the comSetting string, found by substring search (for
            // example "3,16,20"), and a term other than "0".
            if (pub_Powers.IndexOf("16") < 0 || pub_Term == "0")
            {
                Response.Write("<script>alert('您的帐号不具有该权限或已过期，暂时不能进行该操作！');window.close();</script>");
                Response.End();
            }
        }

		//系统参数赋值
		private void System_ParameterTitle()
		{
			DranoVio.Components.Systems cSystem=new DranoVio.Components.Systems();
			SqlDataReader cRead;
			// A null reader leaves pub_WebName and pub_WebDomain null. Otherwise the reader is
			// used without a Read call, so it already sits on the parameter row.
			cRead=cSystem.System_Parameter_Title(pub_Subid);
			if (cRead!=null)
			{	//系统参数赋值
				// When the site is closed, its CloseInfo text is written raw. The reader is closed
				// before Response.End, because execution stops there.
				if (cRead["WebState"].ToString()=="False")
				{
					Response.Write(cRead["CloseInfo"].ToString());
					cRead.Close();
					Response.End();
				}
				pub_WebName=cRead["WebName"].ToString();
				pub_WebDomain=cRead["WebDomain"].ToString();

				cRead.Close();				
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
		#endregion
        /// <summary>
        /// 绑定简历
        /// </summary>
        private void User_ResumeBind()
        {
            // Without a company session this method returns silently and the list stays empty.
            if (Session["Comid"] == null || Session["comUsername"] == null) return;
            string strExec;
            string pub_Comid = Session["Comid"].ToString();
            string pub_Username = Session["comUsername"].ToString();
            string pub_ReqID = "";
            int ReqFlag = 1;
            // ReqFlag becomes 0 when Resid is missing or empty; any other value is passed through
            // cPublic.ReplaceString.
            if (Request.Params["Resid"] != null)
                if (Request.Params["Resid"].ToString() != "")
                    pub_ReqID = cPublic.ReplaceString(Request.Params["Resid"].ToString());
                else
                    ReqFlag = 0;
            else
                ReqFlag = 0;

            if (ReqFlag == 0)
            {
                // The alert script is written, but the request is not ended, so Page_Load goes on
                // to DbClass_Bind.
                Response.Write("<script>alert('请选择简历！');window.close();</script>");
            }
            else
            {
                string strID = pub_ReqID;
                // The ids are split on commas and only numeric entries are kept. For example,
                // "12,abc,15" gives " And (r.Resid=12 or r.Resid=15)". A non-numeric first entry
                // becomes 0, so the parenthesis always opens with a term.
                string[] Strs = strID.Split(',');
                strExec = "Select r.Resid,b.RealName From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
                strExec += " And (r.Resid=" + (cPublic.IsNumeric(Strs[0].ToString()) ? Strs[0].ToString() : "0");
                for (int i = 1; i < Strs.Length; i++)
                    if (cPublic.IsNumeric(Strs[i].ToString()))
                        strExec += " or r.Resid=" + Strs[i].ToString();
                // Only Flag=1 résumés are listed, most recently updated first.
                strExec += ") Order By r.UpdateDate Desc";
                System.Data.SqlClient.SqlDataReader cRead = cSqlConn.ReaderRows(strExec);
                while (cRead.Read())
                {
                    this.chk_Resume.Items.Add(new ListItem(cRead["Realname"].ToString(), cRead["Resid"].ToString()));
                    // Every listed résumé starts checked, so a plain submit files all of them.
                    this.chk_Resume.Items[this.chk_Resume.Items.Count - 1].Selected = true;
                }
                cRead.Close();
            }   	
        }
		//招聘类别绑定
		private void DbClass_Bind()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) return;

			string strExec;
			string pub_Comid=Session["Comid"].ToString();
			string pub_Username=Session["comUsername"].ToString();
			// Only categories owned by the session's company are offered, in ascending Cid order.
			// Their Cid values become the item values.
			strExec="Select Cid,ClassName From [bst_Company_ResumeDbClass] Where Comid="+pub_Comid+" Order By Cid Asc";
			System.Data.SqlClient.SqlDataReader cRead=cSqlConn.ReaderRows(strExec);
			while (cRead.Read())
			{	// 显示列表      
				this.ddl_DbClass.Items.Add(new ListItem(cRead["ClassName"].ToString(),cRead["Cid"].ToString()));
			}
			cRead.Close();			
		}

		//确定
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// The session is checked again because it may have expired since the first request.
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Write("<script>alert('请先登录到网站在进行该操作！');window.close();</script>");
			else
			{	//----------
				string strpub_Exec,pub_Jobid,pub_PerId,pub_Comid,pub_Username,pub_Dbclass;
				string Classid="";
				pub_Comid=Session["Comid"].ToString();
				pub_Username=Session["comUsername"].ToString();
				int ChkFlag=0;
				// Despite its name, Classid collects the checked résumé ids: for example ",12,15"
				// here, which becomes "12,15" after the leading comma is cut.
				for (int i=0;i<this.chk_Resume.Items.Count;i++)
					if (this.chk_Resume.Items[i].Selected)
					{
						Classid+=","+this.chk_Resume.Items[i].Value.ToString();
						ChkFlag=1;
					}
				if (ChkFlag==0)
				{
					Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
				    return;
				}
				if (Classid.Length>0) Classid=Classid.Substring(1);
				//目前不限制入库栏目
				pub_Dbclass=cPublic.ReplaceString(this.ddl_DbClass.SelectedValue.ToString());
				if (!cPublic.IsNumeric(pub_Dbclass)) pub_Dbclass="0";

                string strID = Classid;
                string[] Strs = strID.Split(',');
                // The résumés are looked up again with the same numeric filter (entries trimmed
                // this time), so only active rows are filed and each one supplies its Perid.
                strpub_Exec = "Select r.Resid,r.Perid From [bst_Person_Resume] As r Where r.Flag=1 ";
                strpub_Exec += " And (r.Resid=" + (cPublic.IsNumeric(Strs[0].ToString().Trim()) ? Strs[0].ToString().Trim() : "0");
                for (int i = 1; i < Strs.Length; i++)
                    if (cPublic.IsNumeric(Strs[i].ToString().Trim()))
                        strpub_Exec += " or r.Resid=" + Strs[i].ToString().Trim();
                strpub_Exec += ")";
				System.Data.SqlClient.SqlDataReader cRead=cSqlConn.ReaderRows(strpub_Exec);
				while (cRead.Read())
				{	// 显示列表   
					pub_Jobid=cRead["Resid"].ToString();
					pub_PerId=cRead["Perid"].ToString();
				
					//读取记录是否存在
					strpub_Exec="Select Mid,UpdateDate From [bst_Company_ResumeDatabase] Where Comid="+pub_Comid+" And Perid="+pub_PerId+" And Resid="+pub_Jobid.ToString()+"";
					// ReaderFlag reports whether this company already holds this résumé for this
					// person. If so, the row is updated rather than added, which avoids a
					// duplicate.
					if (cSqlConn.ReaderFlag(strpub_Exec))
					{	//如果存在则更新类别
						strpub_Exec="Update [bst_Company_ResumeDatabase] Set Classid="+pub_Dbclass+",UpdateDate=Getdate() Where Comid="+pub_Comid+" And Perid="+pub_PerId+" And Resid="+pub_Jobid.ToString()+"";
						cSqlConn.UpdateData(strpub_Exec);
					}
					else
					{//如果不存在，增加该记录
                        // Otherwise CompanyDB adds the row with the company, user, person, résumé
                        // and category ids, passing "0" as the last argument.
                        cCompanyDb.Company_ResumeDatabase_Add(pub_Comid, pub_Username, pub_PerId, pub_Jobid, pub_Dbclass, "0");
					}
				}
				cRead.Close();
				// The success alert is written after the loop whether or not any résumé matched.
				Response.Write("<script>alert('加入人才库操作成功！');window.close();</script>");
			}	
		}
	}
}
