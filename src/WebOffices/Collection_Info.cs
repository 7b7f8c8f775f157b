/*
 * Collects articles from a numbered range of remote pages into the information tables, for
 * managers who pass the session check. A first load fills the main-category list and attaches
 * client onchange scripts. Any request that carries a typeid, from ViewState or the request, is
 * answered with a plain-text subcategory list and ended. On submit, the handler checks the ID
 * range, date range and category, then fetches each page in the range. It cuts title, content,
 * source and date out of the HTML by fixed markers, filters by date and keyword, and stores only
 * source IDs not yet collected for that site.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.IO;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{    
	/// <summary>
	/// 采集资讯
	/// </summary>

	public class Collection_Info : System.Web.UI.Page
	{
		#region 外部变量
		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.DropDownList ddl_SourceWeb;
		protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;
		protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
		protected System.Web.UI.WebControls.TextBox txt_IDMin;
		protected System.Web.UI.WebControls.TextBox txt_IDMax;
		protected System.Web.UI.WebControls.TextBox txt_DateMin;
		protected System.Web.UI.WebControls.TextBox txt_DateMax;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMin;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IDMax;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMin;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_IDMax;
		protected System.Web.UI.WebControls.TextBox txt_Key;

		#endregion

		#region 组件
		Publics Bll_Public=new Publics();
		Components.Offices Bll_Offices=new Components.Offices();
		Database Bll=new Database();
		InfoDB Bll_Info=new InfoDB();
		Systems Bll_System=new Systems();
		#endregion

		#region 属性
		/// <summary>
		/// The ViewState value wins over the request value; the result is empty when neither is
		/// present or non-empty.
		/// </summary>
		private string p_Typeid
		{
			get
			{
				if (this.ViewState["typeid"]!=null && this.ViewState["typeid"].ToString()!="")
					return this.ViewState["typeid"].ToString();
				else
				{
					if (Request["typeid"]!=null && Request["typeid"].ToString()!="")
						return Request["typeid"];
					else
						return "";
				}
			}
			set
			{this.ViewState["typeid"]=value;}
		}
		#endregion

		#region 页面载入时的动作
		private void Page_Load(object sender, System.EventArgs e)
		{
			//管理权限
			Check_Security();
			if(!this.Page.IsPostBack)
			{
				//资讯类别
				ReadInfo_Type();

				ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
				ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
			}
			// This runs on postbacks too, so a typeid in the request ends the response inside
			// ReadInfo_Typeid and the page never renders; without one, a "-" placeholder with
			// value 1000 is added.
			if (p_Typeid!="")
				ReadInfo_Typeid(p_Typeid);
			else			
				ddl_TypeSubid.Items.Add(new ListItem("-","1000"));  

		}
		#endregion
	
		#region Check_Security 管理权限校验
		/// <summary>
		/// All three session entries must exist. A user who fails validation loses the session and
		/// goes to login. A valid user whose SuperSet string lacks "1302" is sent to the error
		/// page. Response.Redirect ends the current response by default, so nothing after it runs.
		/// </summary>
		private void Check_Security()
		{
			//管理权限
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string m_SuperName=Session["SuperName"].ToString();
				string m_SuperCode=Session["SuperCode"].ToString();
				string m_SuperSet=Session["SuperSet"].ToString();//权限验证
				if (Bll_Offices.Security_Manage_Valid(m_SuperName,m_SuperCode)==true)
				{
					if (m_SuperSet.IndexOf("1302")<0)
					{ Response.Redirect("Error.aspx?Param=9001");}
				}
				else
				{
					Session.Abandon(); Response.Redirect("Login.aspx");
				}
			}
			else
			{Session.Abandon(); Response.Redirect("Login.aspx");}
		}
		#endregion
    
		#region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
		{
            this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion
	
		#region ReadInfo_Type 读主类别信息
		/// <summary>
		/// Main categories are the rows with Parentid 0, shown in Orderid order, with Mid as each
		/// item value.
		/// </summary>
		private void ReadInfo_Type()
		{
			string m_Sql="Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
			DataView Dv_InfoType=new DataView();
			Dv_InfoType=Bll.ReaderDataView(m_Sql);
			ddl_Typeid.DataSource=Dv_InfoType;
			ddl_Typeid.DataValueField="Mid";
			ddl_Typeid.DataTextField="TypeName";
			ddl_Typeid.DataBind();
			Dv_InfoType.Dispose();
		}
		#endregion

		#region ReadInfo_Typeid 读子类别信息
		/// <summary>
		/// Each row becomes "Mid|- TypeName" behind a comma. For example, rows (5,A) and (6,B) give
		/// ",5|- A,6|- B", and Substring(1) trims this to "5|- A,6|- B". A non-numeric parent or no
		/// rows writes an empty string.
		/// </summary>
		private void ReadInfo_Typeid(string p_Parentid)
		{
			string m_Info="";
			int m_ParentValue;
			if (int.TryParse(p_Parentid,out m_ParentValue))
			{
				string m_Sql="Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + m_ParentValue.ToString() + " Order By Orderid Asc";
				DataSet Ds_InfoType=new DataSet();
				Ds_InfoType=Bll.ReaderDataSet(m_Sql);
				if (Ds_InfoType.Tables[0].Rows.Count!=0)
				{
					for (int i=0;i<Ds_InfoType.Tables[0].Rows.Count;i++)
					{
						m_Info=m_Info + "," +Ds_InfoType.Tables[0].Rows[i][0].ToString() + "|- " + Ds_InfoType.Tables[0].Rows[i][1].ToString();
					}
					m_Info=m_Info.Substring(1);
				}
			}
			Response.Write(m_Info);
			Response.End();
		}
		#endregion

		#region btn_Submit_Click 登录INFO记录
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string m_ADDONNO="0";
			string m_Sql;
			string m_Nid;
			string m_HTML="";
			string m_Title;//资讯标题
			int i;
			//来源网站
			string m_SourceWeb=Bll_Public.ReplaceString(ddl_SourceWeb.SelectedValue.ToString());
			//资讯类别
			string m_Typeid=Bll_Public.ReplaceString(ddl_Typeid.SelectedValue.ToString());
			string m_TypeSubid=Bll_Public.ReplaceString(hid_TypeSubid.Value.ToString());
			//资讯ID范围
			string m_IDMin=Bll_Public.ReplaceString(txt_IDMin.Text.ToString());
			string m_IDMax=Bll_Public.ReplaceString(txt_IDMax.Text.ToString());
			//资讯更新日期范围
			string m_Date;
			string m_DateMin=Bll_Public.ReplaceString(txt_DateMin.Text.ToString());
			string m_DateMax=Bll_Public.ReplaceString(txt_DateMax.Text.ToString());
			//资讯关键词
			string m_Key=Bll_Public.ReplaceString(txt_Key.Text.ToString());

			// The range checks run only when both IDs are numeric. For 100 to 1200 the difference
			// is 1100 and is rejected; 100 to 1100 has a difference of 1000 and passes, covering
			// 1001 pages.
			if (Bll_Public.IsNumeric(m_IDMax) && Bll_Public.IsNumeric(m_IDMin))
			{
				if (Convert.ToInt32(m_IDMax)<Convert.ToInt32(m_IDMin))
				{Response.Write("<script>alert('截止ID不能小于起始ID！');history.back(-1);</script>");return;}
				if ((Convert.ToInt32(m_IDMax)-Convert.ToInt32(m_IDMin))>1000)
				{Response.Write("<script>alert('起止ID范围不能超过1000！');history.back(-1);</script>");return;}
			}
			// The two dates must be given together or left empty together.
			if ((m_DateMin!="" && m_DateMax=="") || (m_DateMin=="" && m_DateMax!=""))
			{Response.Write("<script>alert('请选择采集资讯的日期范围！');history.back(-1);</script>");return;}
			
			//类别与来源须为数字
			int m_TypeidValue,m_TypeSubidValue,m_SourceWebValue;
			// Only the parsed integers are embedded in the SQL below, and a non-numeric category,
			// subcategory or source stops the submit.
			if (!int.TryParse(m_Typeid,out m_TypeidValue) || !int.TryParse(m_TypeSubid,out m_TypeSubidValue) || !int.TryParse(m_SourceWeb,out m_SourceWebValue))
			{Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");return;}

			string m_FromAddress;
			string m_TypeName="";
			// The subcategory must belong to the chosen main category; its name is stored with
			// each record.
			m_Sql="Select TypeName From [bst_Information_Type] Where Parentid=" + m_TypeidValue.ToString() + " And Mid=" + m_TypeSubidValue.ToString();
			SqlDataReader sqlReader=Bll.ReaderRows(m_Sql);
			if (sqlReader.Read())
			{m_TypeName=sqlReader["TypeName"].ToString();}
			else
			{Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");return;}
			sqlReader.Close();
			
			int m_OK=0;			
			// Both ends of the ID range are fetched.
			for ( i=Convert.ToInt32(m_IDMin);i<=Convert.ToInt32(m_IDMax);i++)
			{
				string m_Content;//资讯内容
				string m_Author;//资讯来源

				//读取页面HTML
				m_FromAddress=String.Format(System.Configuration.ConfigurationManager.AppSettings["CollectionInfoUrl"] ?? "http://content.chinahr.com/Article({0})ArticleInfo.view", i);
				System.Net.WebRequest m_SourceWebrequest;
				System.Net.WebResponse m_SourceWebresponse=null;
				try
				{
				
				m_SourceWebrequest = System.Net.WebRequest.Create(m_FromAddress);
				m_SourceWebresponse = m_SourceWebrequest.GetResponse();
				// Encoding.Default decodes with the server's system code page. Any failure while
				// fetching skips the ID without notice.
				System.IO.StreamReader m_SourceWebreader = new System.IO.StreamReader  (m_SourceWebresponse.GetResponseStream(),System.Text.Encoding.Default);
				m_HTML=m_SourceWebreader.ReadToEnd();m_SourceWebresponse.Close();
				}
				catch
				{
					continue;
				}

			//资讯标题
			m_Title=Bll_Public.CutString(m_HTML,"size=\"4\">","</font");
			//资讯内容
			m_Content=Bll_Public.CutString(m_HTML,"<p>","</p>");
			//资讯来源
			m_Author=Bll_Public.CutString(m_HTML,"来源：","</div");

			// A page with no content or no title is skipped, and the inline Times New Roman
			// font-family text is removed from content.
			if (m_Content.Length>0)
			{
				m_Content=m_Content.Replace("FONT-FAMILY: 'Times New Roman'","");
			}
			else
			{continue;}

			if (m_Title.Length<=0)
			{continue;}
			
			//更新日期
			m_Date=Bll_Public.CutString(m_HTML,"span class=\"date\">","</span");
			DateTime m_DateValue,m_DateMinValue,m_DateMaxValue;
			// The date filter applies only when both bounds and the page date are non-empty. An
			// unparsable date, or a date outside the inclusive range, skips the page. A page with
			// no date passes.
			if (m_DateMin!="" && m_DateMax!="" && m_Date!="" && (!DateTime.TryParse(m_Date,out m_DateValue) || !DateTime.TryParse(m_DateMin,out m_DateMinValue) || !DateTime.TryParse(m_DateMax,out m_DateMaxValue) || m_DateValue<m_DateMinValue || m_DateValue>m_DateMaxValue))
			{continue;}

			//关键词
			if (m_Key.Length>0)
			{
					// The keyword is searched in the whole raw HTML, not just the extracted
					// fields, with case-sensitive matching.
					if (m_HTML.IndexOf(m_Key)<0)
					{continue;}
			}

			//判断该资讯是否已被采集

			m_Sql="Select Nid From [bst_Information_Base] Where SourceWeb=" + m_SourceWebValue.ToString() + " And SourceNewid=" + i.ToString();
			// A row with this source site and source ID means the page was collected before, so
			// running the same range again adds no duplicates.
			if (Bll.ReaderFlag(m_Sql)==false)
			{
					m_Nid=Bll_Info.Information_Base_Add(m_Title,m_Typeid,m_TypeSubid,m_TypeName,"1","0","0",m_Author,m_Author,"#333333",m_SourceWeb,i.ToString(),m_ADDONNO);

					// An Nid of "0" means the base record was not added, so no content is written
					// and nothing is counted.
					if (m_Nid!="0")
					{
						//修改Content
						m_Sql="Update [bst_Information_Base] Set Content='" + m_Content.Replace("'","''") + "' Where Nid=" + m_Nid.ToString();
						Bll.UpdateData(m_Sql);
						string m_FileName=Bll_Info.Build_Info(m_Nid);
						m_OK=m_OK+1;
					}
			}
			}
			// The count covers only newly added records, not skipped, failed or already-collected
			// pages.
			Response.Write("<script>alert('共采集到 " + m_OK.ToString() + " 条资讯！');history.back(-1);</script>");	
			}

		#endregion

	}

}
