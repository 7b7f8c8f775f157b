/*
 * Starts a paid service purchase for a logged-in company. It looks up the payment gateway settings
 * and the price of the chosen service level, then builds an order id and an MD5 signature over the
 * payment fields. It records the order as submitted but unpaid. All of this runs in Page_Load on
 * every request, and the results are left in protected fields. The order is recorded only after
 * the price lookup finds the level.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;


namespace DranoVio.Company 
{
	public class Com_Service_Send : System.Web.UI.Page
	{
		/// <summary>
		/// Gateway fields are filled by Page_Load and are protected, so the .aspx page, which
		/// derives from this class, can use them.
		/// </summary>
		protected string v_amount;
		protected string v_moneytype;
		protected string v_md5info;
		protected string v_mid;
		protected string v_url;
		protected string v_oid;
		protected string v_rcvname;
		protected string v_rcvaddr;
		protected string v_rcvtel;
		protected string v_rcvpost;
		protected string v_rcvemail;
		protected string v_rcvmobile;
		protected string v_ordername;
		protected string v_orderaddr;
		protected string v_ordertel;
		protected string v_orderpost;
		protected string v_orderemail;
		protected string v_ordermobile;
		protected string remark1;
		protected string remark2;
		
		DranoVio.Components.Publics Cbpub = new DranoVio.Components.Publics();   //公共函数
		
		DranoVio.Components.Database Cbdata = new DranoVio.Components.Database();   //数据库操作函数
		DranoVio.Components.CompanyDB Cbcom = new DranoVio.Components.CompanyDB();   //企业操作函数


		private void Page_Load(object sender, System.EventArgs e)
		{
			string strSql;  //SQL语句
			string strComid;
      string strUsername;
			string strSubid = "0";
			string inLevelid = "0";
      string strWebUrl = "";
			string strPayid = "0";
			string strPaykey = "";
			string strCurrencys = "0";
				
			// Levelid is taken only when it passes IsNumeric; otherwise it stays "0", and that
			// value goes into both the login redirect and the price query.
			if (Request.Params["Levelid"] != null && Cbpub.IsNumeric(Request.Params["Levelid"].ToString()) == true)
				inLevelid = Cbpub.ReplaceString(Request.Params["Levelid"].ToString());
				
			// Response.Redirect ends the request, so the session reads below run only for a
			// logged-in company; Prevurl carries the level so the user comes back to the same
			// choice.
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Levelid=" + inLevelid);
				
			strComid = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();
			
			strSql = "Select WebUrl,Payid,Paykey From [bst_System_Parameter] Where Subid=" + strSubid;
			SqlDataReader dr = Cbdata.ReaderRows(strSql);
			// Without a parameter row for Subid 0, WebUrl, Payid and Paykey keep their defaults of
			// "", "0" and "".
			if (dr.Read())
			{
        strWebUrl = dr["WebUrl"].ToString();
				strPayid = dr["Payid"].ToString();
				strPaykey = dr["Paykey"].ToString();
			}
			dr.Close();
			
			strSql = "Select Currencys From [bst_Company_Service] Where Levelid=" + inLevelid;
			dr = Cbdata.ReaderRows(strSql);
			if (dr.Read())
        strCurrencys = dr["Currencys"].ToString();
      else
      {
        Response.Write("<script>alert('系统内不存在您购买的服务项目，请重新选择服务项目！');location.href='Com_Service_NetPay.aspx';</script>");
        // Response.End stops the page here, so no order is recorded for a level that has no
        // service row.
        Response.End();
      }
			dr.Close();
			

			//定义要处理的信息    
			v_mid = strPayid;
			v_url = strWebUrl + "Company/Com_Service_Receive.aspx";
			string key = strPaykey;
			
			DateTime dt = DateTime.Now;
      string strOid = dt.ToString("yyyyMMdd");
      string strRandNum = dt.ToString("HHmmss");
      // The order id is date, merchant id, time and company id run together. With Payid "100" and
      // Comid "7" it is the eight-digit date, then "100", then the six-digit time, then "7".
      v_oid = strOid + v_mid + strRandNum + strComid;
			v_amount = strCurrencys;
			v_moneytype = "CNY";
						
			//生成v_md5info
			string str;
			// The signed string joins amount, currency, order id, merchant id, return URL and the
			// secret key in this order; the hash is turned into uppercase hex.
			str = v_amount + v_moneytype + v_oid + v_mid + v_url + key;
			v_md5info = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str,"MD5").ToUpper();  //转换成大写	
			
			// Receiver and orderer details are copied from the request as sent; a missing key
			// gives null.
			v_rcvname = Request["v_rcvname"];
			v_rcvaddr = Request["v_rcvaddr"];
			v_rcvtel = Request["v_rcvtel"];
			v_rcvpost = Request["v_rcvpost"];
			v_rcvemail = Request["v_rcvemail"];
			v_rcvmobile = Request["v_rcvmobile"];
			v_ordername = Request["v_ordername"];
			v_orderaddr = Request["v_orderaddr"];
			v_ordertel = Request["v_ordertel"];
			v_orderpost = Request["v_orderpost"];
			v_orderemail = Request["v_orderemail"];
			v_ordermobile = Request["v_ordermobile"];
			remark1	= Request["remark1"];
			remark2	= Request["remark2"];
			
			// The status text marks the order as handed to the bank gateway and not yet paid.
			Cbcom.Company_ServicePay_Add(strComid, strUsername, inLevelid, v_oid, v_mid, v_amount, "已提交到网银网关，未支付");
		}

		#region Web Form 设计器生成的代码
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
	}
}
