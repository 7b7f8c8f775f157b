/*
 * Serves a headhunting order form and also answers requests for a province's city list. On a first
 * normal request it applies the site-closed check and binds the latest jobs and contact details.
 * It then fills the trade and province dropdowns and attaches client handlers for province and
 * city changes. Any request carrying a provinceid is cut short in RegressionCity, which writes a
 * plain comma-separated list and ends the response. On submit, the form fields are cleaned and
 * combined into a work-place string, then passed to an order-add call whose result selects either
 * a success alert or an error label.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
using Discuz.Common;
using Discuz.Common.Generic;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.Headhunt
{
	public class Service_Order : System.Web.UI.Page
	{
        public string pub_WebName = "";
        public string pub_WebDomain = "";

        protected System.Web.UI.WebControls.DataList lit_Contact;
        protected System.Web.UI.WebControls.DataList lit_Job_New;
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.TextBox txt_JobName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobName;
        protected System.Web.UI.WebControls.TextBox txt_CompanyName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CompanyName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Trade;
        protected System.Web.UI.WebControls.TextBox txt_Mans;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Mans;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Mans;
        protected System.Web.UI.WebControls.TextBox txt_YearPay;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
        protected System.Web.UI.WebControls.TextBox txt_JobDesc;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobDesc;
        protected System.Web.UI.WebControls.TextBox txt_Require;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Require;
        protected System.Web.UI.WebControls.TextBox txt_Linkman;
        protected System.Web.UI.WebControls.TextBox txt_Phone;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
        protected System.Web.UI.WebControls.TextBox txt_Fax;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
        protected System.Web.UI.WebControls.Label lbl_Error;

        Publics bll = new Publics();
        Offices of = new Offices();
        Database dt = new Database();
        HeadhuntDB hb = new HeadhuntDB();

         /// <summary>
        /// 省编号关键字
        /// </summary>
        /// <remarks>用于保存区域id</remarks>
        private string p_provinceid
        {
            set { ViewState["provinceid"] = value; }
            get
            {

                // View state is checked before the request, so a value stored in this page's view
                // state wins over a provinceid in the query string or form. An empty string in
                // either source falls through, and "" means no province was asked for.
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();



                if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];

                return "";
            }
        }


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                ReadSystem();//读取网站标题等配置
                bindJob_New();//最新职位
                BindContact();//联系我们

                BindTrade();//绑定期望职业
                 BindWorkPlaceProvince();//绑定工作地点地点
                //绑定网站联动地点

                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                //获取城市信息
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }
            // This check runs on every request, postbacks included. A non-empty provinceid ends
            // the response inside RegressionCity, so no page markup is rendered. Otherwise the
            // city dropdown gets a placeholder "-" with value "1000".
            if (p_provinceid!= "")
                RegressionCity(p_provinceid);
            else
                ddl_WorkPlaceCity.Items.Add(new System.Web.UI.WebControls.ListItem("-", "1000"));

        }


        /// <summary>
        /// 读取网站标题等配置
        /// </summary>
        private void ReadSystem()
        {
            int subid = 0;

            Systems ss = new Systems();
            System.Data.SqlClient.SqlDataReader dr = ss.System_Parameter_Title(subid.ToString());
            if (dr != null)
            {
                // Only the exact text "False" closes the site. Response.End stops the request, so
                // the binding that follows in Page_Load never runs.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());

                    dr.Close();
                    Response.End();
                }

                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();


                dr.Close();//关闭数据流
            }

        }

        /// <summary>
        /// 绑定联系方式
        /// </summary>
        private void BindContact()
        {
            string s;
            s = "0";
            string strSql;
            strSql = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + s.ToString();

            DataView myDataView = dt.ReaderDataView(strSql);
            lit_Contact.DataSource = myDataView;
            lit_Contact.DataBind();
            myDataView.Dispose();	//释放资源
        }

        /// <summary>
        /// 绑定最新职位
        /// </summary>
        private void bindJob_New()
        {

            string strSql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";

            DataView myDataView = dt.ReaderDataView(strSql);
            lit_Job_New.DataSource = myDataView;
            lit_Job_New.DataBind();
            myDataView.Dispose();	//释放资源
        }

        /// <summary>
        /// 绑定期望职业
        /// </summary>
        private void BindTrade()
        {
            string strSql;
            strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";

            System.Data.SqlClient.SqlDataReader dr = dt.ReaderRows(strSql);
            // Each row becomes one item with display text cnName and value TID, in Orderid order,
            // added after any items already in the list.
            while (dr.Read())
                ddl_Trade.Items.Add(new System.Web.UI.WebControls.ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));

            dr.Close();
        }


        /// <summary>
        /// 得到工作地点
        /// </summary>
        private void BindWorkPlaceProvince()
        {
            string strSql;
            // Parentid=0 selects only top-level places. Each place's Pid becomes an item value and
            // later the first part of workPlace.
            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

            DataView myDataView = new DataView();
            myDataView = dt.ReaderDataView(strSql);
            //獲取省份信息
            ddl_WorkPlaceArea.DataSource = myDataView;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();

            myDataView.Dispose();

        }

        private void RegressionCity(string pid)
        {
            string list = "";
            int placeId;
            // A provinceid that does not parse as an int skips the query and writes an empty body.
            // Because of the parse, only an integer's text is concatenated into the SQL.
            if (int.TryParse(pid, out placeId))
            {
                // Sorting by Parentid first puts a top-level place (Parentid 0) ahead of its
                // children. Row 0 is then the province itself, and the remaining rows are its
                // cities in Orderid order.
                string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeId.ToString() + " or Parentid=" + placeId.ToString() + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = dt.ReaderDataSet(strSql);
                if (ds.Tables[0].Rows.Count != 0)
                {
                    // Example: pid 5 with rows (5,A),(51,B),(52,C) builds ",5|A,51|- B,52|- C".
                    // Only the first row lacks the "- " prefix, and Substring(1) then drops the
                    // leading comma.
                    list = list + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                    for (int i =1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        list = list + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }
                    list = list.Substring(1);
                }
            }
            // The response holds only this list, or nothing when the id was invalid or matched no
            // rows.
            Response.Write(list);
            Response.End();
        }


        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string ret;
            string s = "0";

            string jobName = bll.ReplaceString(txt_JobName.Text.ToString());
            string companyName = bll.ReplaceString(txt_CompanyName.Text.ToString());
            // The province value and the hidden city value are joined with "-", e.g. "5-51". If no
            // city was chosen, whatever the hidden field holds, possibly empty, follows the dash.
            string workPlace = bll.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
            string trade = bll.ReplaceString(ddl_Trade.SelectedValue.ToString());
            string mans = bll.ReplaceString(txt_Mans.Text.ToString());
            string yearPay = bll.ReplaceString(txt_YearPay.Text.ToString());
            string jobDesc = bll.ReplaceRichString(txt_JobDesc.Text.ToString());
            string require = bll.ReplaceRichString(txt_Require.Text.ToString());
            string linkman = bll.ReplaceString(txt_Linkman.Text.ToString());
            string phone = bll.ReplaceString(txt_Phone.Text.ToString());
            string email = bll.ReplaceString(txt_Email.Text.ToString());
            string fax = bll.ReplaceRichString(txt_Fax.Text.ToString());
            // A blank annual pay is stored as "面议" (negotiable) instead of an empty string.
            if (yearPay == "")
            {
                yearPay = "面议";
            }
            ret = hb.Headhunt_Order_Add(companyName, trade, jobName, workPlace, mans, yearPay, jobDesc, require, linkman, phone, email, fax, s);

            // Any result other than "0" counts as success: an alert is written and the browser
            // reloads a fresh Service_Order.aspx. A result of "0" keeps the posted form and shows
            // the message in lbl_Error.
            if (ret != "0")
                Response.Write("<script>alert('您订单信息已成功提交到网站，网站客服人员将尽快与您联系！');location.href='Service_Order.aspx';</script>");
            else
                lbl_Error.Text = "操作失败！请检测您的数据是否合法";
        }

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is subscribed to Load before
		/// the page raises that event.
		/// </summary>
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
