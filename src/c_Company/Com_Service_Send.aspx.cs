/*
 * Builds the fields of an online payment request for a company's chosen service level and records
 * the order. Page_Load needs Subid in session, then Get_Params reads the site's gateway id, key
 * and site URL, looks up the price for the Levelid parameter, derives the order number and MD5
 * check value, copies the buyer and receiver fields from the request, and inserts a pending order
 * row. The results are left in protected fields, where the page's markup can reach them. There is
 * no postback check, so every load of the page records a new order.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Service_Send 提交服务费用到网关服务器
	/// </summary>
	public class Com_Service_Send : System.Web.UI.Page
	{
		public string pub_Subid;

		/// <summary>
		/// Values for the payment gateway; all are set in Get_Params, and those copied from Request
		/// stay null when the request lacks them.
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

		private Publics dsoPub = new Publics();
		private Database dsoData = new Database();
		private CompanyDB dsoDB = new CompanyDB();

		public Com_Service_Send()
		{
		}

		//Page_Load 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else 
			{
				pub_Subid = Session["Subid"].ToString();

				Get_Params();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//加载系统参数
		private void Get_Params()
		{
			string strTSQL;
			string strWebUrl,strComId,strUsername;
			string strMID, strKEY;
			string strLevelid,strCurrencys;

			string strSubid = pub_Subid;
			// Defaults to "0", so the price query below finds a level only when a numeric Levelid
			// arrives; the value is also passed to the login redirect so the user comes back to
			// the same level.
			string strPrevUrl ="0";

			strWebUrl="";
			strMID="0"; strKEY="";
			strCurrencys="0";
			if (Request.Params["Levelid"]!=null && dsoPub.IsNumeric(Request.Params["Levelid"].ToString())) 
				strPrevUrl = dsoPub.ReplaceString(Request.Params["Levelid"].ToString());


			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Levelid="+strPrevUrl);
			strComId = Session["Comid"].ToString();
			strUsername = Session["comUsername"].ToString();


			// If no parameter row matches, the gateway id stays "0" and the key and URL stay
			// empty, and the order still goes ahead with those values.
			strTSQL = "Select WebUrl,Payid,Paykey From [bst_System_Parameter] Where Subid="+strSubid;
			SqlDataReader dr = dsoData.ReaderRows(strTSQL);
			if (dr.Read())
			{
				strWebUrl = dr["WebUrl"].ToString();
				strMID = dr["Payid"].ToString();
				strKEY = dr["Paykey"].ToString();
			}
			dr.Close();

			strTSQL = "Select Currencys From [bst_Company_Service] Where Levelid="+strPrevUrl;
			dr = dsoData.ReaderRows(strTSQL);
			// A missing level writes an alert script that returns to Com_Service_NetPay.aspx and
			// ends the response, so no order is recorded.
			if (dr.Read()) 
				strCurrencys = dr["Currencys"].ToString();
			else
			{
				Response.Write("<script>alert('系统内不存在您购买的服务项目，请重新选择服务项目！');location.href='Com_Service_NetPay.aspx';</script>");
				Response.End();
			}
			dr.Close();

			//v_mid:商户支付站点编号
			v_mid = strMID;

			//v_rurl：GB2312编码格式URL地址
			v_url = strWebUrl+"c_Company/Com_Service_Receive.aspx";

			//v_oid:商户订单号
			string strKey = strKEY;
			DateTime Day = System.DateTime.Now;
			string strtoday=Day.ToString("yyyyMMdd");
			string strnowtime = Day.ToString("HHmmss");
			// The number is date, merchant id, time, then company id. With Payid 1001 and Comid 57
			// it has the form <8 date digits>1001<6 time digits>57, so two loads by one company
			// within the same second give the same number.
			v_oid=strtoday+v_mid+strnowtime+strComId;
			v_amount=strCurrencys;
			v_moneytype="CNY";

			//生成md5校验信息
			string strMD5;
			// The hashed string joins amount, currency, order number, merchant id, return URL and
			// secret key in that order; any change to the order or contents changes the hash sent
			// as v_md5info.
			strMD5=v_amount+v_moneytype+v_oid+v_mid+v_url+strKey;
			v_md5info=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strMD5,"md5").ToUpper();

			//读取客户资料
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
			remark1 = Request["remark1"];
			remark2 = Request["remark2"];


			//新增订单信息
			dsoDB.Company_ServicePay_Add(strComId,strUsername,strPrevUrl,v_oid,v_mid,v_amount,"已提交到网银网关，未支付");
		}
	
	}
}
