/*
 * Lets a signed-in company edit its name, address, phone and map id for the site held in
 * Session["Subid"], then regenerates the company's generated pages. The first request checks
 * access, loads the site settings and fills the inputs. A postback to btn_Submit_Click saves the
 * inputs, then rebuilds the company page and each of its job pages. Every step takes its identity
 * from session values, not from the request.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.EMap
{
	public class Com_Account_CMap : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Set from the session on every request, postbacks included, so btn_Submit_Click can pass
		/// it to the page builders.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.HtmlControls.HtmlInputText cityName;
		protected System.Web.UI.HtmlControls.HtmlInputText name;
		protected System.Web.UI.HtmlControls.HtmlInputText address;
		protected System.Web.UI.HtmlControls.HtmlInputText phone;
		protected System.Web.UI.HtmlControls.HtmlInputText nid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		Publics         dll = new Publics();
		Database        Dt = new Database();
		CompanyDB       DbComp = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a site id in the session nothing else runs, because Response.Redirect given
			// only a URL also ends the response.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else 
			{
				pub_Subid= Session["Subid"].ToString();

				// The checks and prefilling run only on the first request, so a postback keeps the
				// values the user typed. On a postback pub_WebName and pub_WebDomain stay unset.
				if(!Page.IsPostBack)
				{
					Check_User();
					Param_Setting();
					Check_UserInfo();
				}
			}
		}

		private void Check_User()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string myComSetting,myComTerm;
			myComSetting=Session["comSetting"].ToString();
			myComTerm=Session["comTerm"].ToString();

			// IndexOf is a substring test, so a setting string such as "1,24,3" passes. A term of
			// "0" fails even when the setting matches.
			if(myComSetting.IndexOf("24")<0 || myComTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=2925&PrevUrl=../Company/");
		}
		private void Param_Setting()
		{
			Systems aa=new Systems();
			SqlDataReader dr=aa.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// A site marked closed gets only its CloseInfo text, and Response.End stops the
				// page before the remaining loading steps.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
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


		private void Check_UserInfo()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Sql;
			string myComid=Session["Comid"].ToString();

			Sql="Select CompanyName,LocusArea,LocusCity,Phone,Address,Mapid From [bst_Company_Account] Where Comid="+myComid;
			SqlDataReader dr=Dt.ReaderRows(Sql);
			if(dr.Read())
			{
				string CityId=dr["LocusCity"].ToString();
				// The city name is looked up only when LocusCity is numeric, so an empty or
				// non-numeric value leaves cityName blank.
				if(dll.IsNumeric(CityId))
				{
					Sql="Select cnPlaceName From [bst_System_Place] Where Pid="+CityId;	
					SqlDataReader rs=Dt.ReaderRows(Sql);
					if(rs.Read())cityName.Value=rs["cnPlaceName"].ToString();
					rs.Close();
				}
				name.Value=dr["CompanyName"].ToString();
				address.Value=dr["Address"].ToString();
				phone.Value=dr["Phone"].ToString();
				nid.Value=dr["Mapid"].ToString();
			}
			dr.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string Sql;
			string myComid=Session["Comid"].ToString();
			string myUsername=Session["comUsername"].ToString();
			string myCompanyName=dll.ReplaceString(name.Value.ToString());
			string myPhone=dll.ReplaceString(phone.Value.ToString());
			string myAddress=dll.ReplaceString(address.Value.ToString());
			string myMapid=dll.ReplaceString(nid.Value.ToString());		        
			// A map position is required: with an empty map id nothing is saved, and the label
			// asks the user to mark the map first.
			if(myMapid=="") 
			{
				lbl_Error.Text="<br>请先标注地图位置！";
				return;
			}

			string tempHtml;
			// The row is updated before the rebuild calls, which receive only the ids and not the
			// edited values.
			Sql="Update [bst_Company_Account] Set CompanyName='"+myCompanyName+"',Address='"+myAddress+"',Phone='"+myPhone+"',Mapid='"+myMapid+"' Where Comid="+myComid;
			Dt.UpdateData(Sql);

			//自动更新公司信息页面
			tempHtml = DbComp.Build_HtmlCompany(myComid,pub_Subid); 

			//自动更新职位信息页面
			SqlDataReader dr=Dt.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+myComid.ToString());
			// Each job of this company gets its detail page rebuilt with the same site id.
			while(dr.Read())
			{
				tempHtml = DbComp.Build_HtmlJobDetail(myComid,dr["Jobid"].ToString(),pub_Subid);
			}
			dr.Close();
		}
	}
}
