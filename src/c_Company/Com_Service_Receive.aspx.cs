/*
 * Handles the browser's return from a payment gateway. For the current Subid it reads the merchant
 * id and key from bst_System_Parameter, then rebuilds an MD5 over v_oid, v_pstatus, v_amount,
 * v_moneytype and the key, and compares it with the returned v_md5str. If they match and the
 * status is "20", it looks up the company's not-yet-upgraded pay record for that order. If the
 * amount paid is lower than the amount ordered, it notes this and stops. Otherwise it copies the
 * service level's settings, term and quotas into the company account and marks the pay record
 * upgraded. Two panels show success or failure.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
    public class Com_Service_Receive : System.Web.UI.Page
    {
        Publics pub = new Publics();
        CompanyDB comDB = new CompanyDB();
        Database data = new Database();

        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;
               
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"]==null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid=Session["Subid"].ToString();
                if (!Page.IsPostBack)   //如果是第一次访问本页
                {
                    // This page has no Master_Load; the login check happens inside Service_Show,
                    // with a fixed return to UserCenter.aspx.
                    Web_Property();          //网站属性
                    Service_Show();          //支付处理
                }                
            }
        }

        private void Web_Property()
        {            
            Systems Sys = new Systems();
            SqlDataReader dr = Sys.System_Parameter_Title(pub_Subid);
            if (dr!=null)
            {
                if (dr["WebState"].ToString()=="False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName=dr["WebName"].ToString();
                pub_WebDomain=dr["WebDomain"].ToString();
                dr.Close();
            }
        }


        #region WebForm 设计器生成的代码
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

        protected Panel pan_Succeed;
        protected Panel pan_Lost;        
	    
        //返回的参数
        protected string v_oid;             //商户生成的订单号
        protected string v_pstatus;         //支付状态，20为支付成功
        protected string v_pstring;         //支付信息
        protected string v_pmode;           //支付方式
        protected string v_amount;          //订单实际支付金额
        protected string v_moneytype;       //订单实际支付币种
        protected string remark1;           //备注字段1
        protected string remark2;           //备注字段2
        protected string v_md5str;          //拼凑后的MD5校验

        //返回的各种状态
        protected string status_msg;

        //支付处理
        private void Service_Show()
        {
            string Subid=pub_Subid;
            string v_mid="0";
            string v_url="";
            string key="";
            string Comid;
            if (Session["Comid"]==null || Session["comUsername"]==null)
            {
                Response.Redirect("Login.aspx?Prevurl=UserCenter.aspx");
            }
            Comid=Session["Comid"].ToString();
            //获取支付信息
            string strSql;
            // Payid and Paykey are read per Subid. If no row is found, v_mid and key keep their
            // initial values.
            strSql="Select Payid,Paykey From [bst_System_Parameter] Where Subid="+Subid;
            SqlDataReader sdr=data.ReaderRows(strSql);
            if (sdr.Read())
            {
                v_mid=sdr["Payid"].ToString();
                key=sdr["Paykey"].ToString();
            }
            sdr.Close();
            //商户密钥，需要和智付的密钥一致
            string key2=key;
            //获取返回参数 
            v_oid=Request["v_oid"];                //商户发送的v_oid定单编号    
            v_pstatus=Request["v_pstatus"];        //返回处理状态
            v_pstring=Request["v_pstring"];        //返回支付结果信息
            v_pmode=Request["v_pmode"];            //返回支付方式
            v_md5str=Request["v_md5str"];          //返回md5校验
            string text;
            string mdvstr;
            v_amount=Request["v_amount"];              //返回订单实际支付金额
            v_moneytype=Request["v_moneytype"];        //返回订单实际支付币种
            remark1=Request["remark1"];                //返回备注字段1
            remark2=Request["remark2"];                //返回备注字段2
            //智付加密拼凑字串方式
            text=v_oid+v_pstatus+v_amount+v_moneytype+key2;
            // The text is built by plain concatenation in a fixed order that has to match the
            // gateway's own, and any missing parameter is added as empty.
            // HashPasswordForStoringInConfigFile returns hex digits. ToUpper is applied because
            // the string comparison below is case-sensitive.
            mdvstr=FormsAuthentication.HashPasswordForStoringInConfigFile(text, "md5").ToUpper();
            //加密字串校验
            if (mdvstr==v_md5str)
            {
                // Per the field comment, a v_pstatus of "20" means payment succeeded. Any other
                // value shows the failure panel.
                if (v_pstatus=="20") //支付成功
                {
                    // The success panel is set before the order lookup, so it stays visible even
                    // when no matching pay record is found.
                    pan_Succeed.Visible=true;                   
                    pan_Lost.Visible=false;
                    // A null order number becomes empty. Single quotes are doubled so the value
                    // can sit inside the SQL string literal.
                    string oid=(v_oid==null ? "" : v_oid.Replace("'","''"));
                    // UpState<>1 leaves out orders that were already upgraded, so a repeated
                    // return for the same order does not apply the level a second time.
                    strSql="Select Pid,Levelid,v_amount From [bst_Company_ServicePay] Where Comid="+Comid+" And v_oid='"+oid+"' And UpState<>1";
                    sdr=data.ReaderRows(strSql);                    
                    if (sdr.Read())
                    {
                        //判断支付费用和订购费用是否一致
                        string Levelid=sdr["Levelid"].ToString();
                        string v_amount1=sdr["v_amount"].ToString();
                        // Example: if 100 was paid against an order of 150, the record is marked
                        // paid with a shortfall memo and the request ends. Paying 150 or more goes
                        // on to the upgrade. A null v_amount converts to 0.
                        if (Convert.ToDecimal(v_amount)<Convert.ToDecimal(v_amount1))
                        {
                            data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,Memo='支付费用不足，支付金额："+v_amount+"元' Where Comid="+Comid+" And v_oid='"+oid+"'");
                            Response.Write("<script>alert('您支付的费用小于该服务项目所需费用，暂时不能开通，请及时联系客服人员...！');location.href='UserCenter.aspx';</script>");
                            Response.End();
                        }
                        SqlDataReader sdr1=comDB.Company_Service_Read(Levelid);
                        if (sdr1.Read())
                        {
                            string ServiceName=sdr1["ServiceName"].ToString();
                            string Setting=sdr1["Setting"].ToString();                          
                            string Terms=sdr1["Terms"].ToString();  
                            string TermUnit=sdr1["TermUnit"].ToString();
                            string JobNum=sdr1["JobNum"].ToString();
                            string ResumeNum=sdr1["ResumeNum"].ToString(); ;
                            // TermUnit goes in unquoted as the first DateAdd argument, so it must
                            // be a T-SQL datepart; for example, unit month with Terms 6 gives an
                            // end date six months from now. JobTotal/JobNum and
                            // ResumeTotal/ResumeNum are all set to the service quotas, so both the
                            // totals and the remaining counts start full.
                            strSql="Update [bst_Company_Account] Set UserLevel="+Levelid+",UserSetting='"+Setting+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+Terms+",Getdate()),JobTotal="+JobNum+",ResumeTotal="+ResumeNum+",JobNum="+JobNum+",ResumeNum="+ResumeNum+" Where Comid="+Comid.ToString();
                            // The account is changed first; the pay record is then set to
                            // PayState=1, UpState=1 with a success memo, which stops this order
                            // from matching the lookup again.
                            data.UpdateData(strSql);
                            //更改服务购买信息
                            data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,UpState=1,PayDate=Getdate(),Memo='支付成功，升级成功，服务项目："+ServiceName+"，支付金额："+v_amount+"元' Where Comid="+Comid+" And v_oid='"+oid+"'");
                        }
                        else                                     
                        {
                            // The level was not found, so the payment is recorded but UpState is
                            // left unchanged. A later return for this order would still match the
                            // lookup.
                            data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,Memo='支付成功，未找到申请的服务项目，支付金额："+v_amount+"元' Where Comid="+Comid+" And v_oid='"+oid+"'");
                            Response.Write("<script>alert('支付成功，没有找到您购买的服务项目，请及时联系客服人员...！');location.href='UserCenter.aspx';</script>");
                            Response.End();
                        }
                        sdr1.Close();
                    }
                    sdr.Close();
                }
                else
                {
                    // The hash matched but the status was not "20", so only the failure panel is
                    // shown and no record is changed.
                    pan_Succeed.Visible=false;                   
                    pan_Lost.Visible=true;
                }
            }
            else
            {
                // A hash mismatch changes no data and shows the failure panel.
                pan_Succeed.Visible=false;                   
                pan_Lost.Visible=true;
            }
        }
    }
}
