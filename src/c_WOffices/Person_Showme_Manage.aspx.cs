/*
 * Edits the Showme settings of the member named by the Perid query value. On the first request,
 * BindDropDownList_Showmeid fills ddl_Showmeid from bst_Person_Showme before BindData_Showme
 * selects the member's stored values, and the selection depends on that order. Submitting
 * validates the entered start date and derives the end date from the chosen service's TermUnit and
 * Terms. It then writes the flag, service, text and both dates in one update. Finally it shows an
 * alert and moves to PrevUrl when Publics.IsPlainLocalUrl accepts it, or to this page's path
 * otherwise.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    /// <summary>
    /// Person_Showme_Manage 的摘要说明。
    /// </summary>
    public class Person_Showme_Manage : System.Web.UI.Page
    {
        protected Publics      bsp = new Publics();
        protected Offices      bso = new Offices();
        protected Database     bsd = new Database();

        protected System.Web.UI.WebControls.Button               btn_Submit;
        protected System.Web.UI.WebControls.Label                lbl_Username;
        protected System.Web.UI.WebControls.TextBox              txt_ShowmeAds;
        protected System.Web.UI.WebControls.RequiredFieldValidator  rfv_ShowmeAds;
        protected System.Web.UI.WebControls.DropDownList         ddl_Showmeid;
        protected System.Web.UI.WebControls.RequiredFieldValidator  rfv_Showmeid;
        protected System.Web.UI.WebControls.RadioButtonList      rbn_ShowmeFlag;
        protected System.Web.UI.WebControls.RequiredFieldValidator  rfv_ShowmeFlag;
        protected System.Web.UI.WebControls.TextBox              txt_ShowmeDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator  rfv_ShowmeDate;
        protected System.Web.UI.WebControls.Label                lbl_Error;


        public string pub_Subid;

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


        private void Page_Load(object sender, System.EventArgs e)
        {
            // Redirect ends the response by default, so the ToString below is only reached when
            // Subid exists.
            if(Session["Subid"]==null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            SuperiorCheck();	//检测会员登陆状态
            if (!this.Page.IsPostBack)
            {
                // The items must exist before BindData_Showme sets SelectedValue; assigning a
                // value that is not in the list makes the list control throw
                // ArgumentOutOfRangeException.
                BindDropDownList_Showmeid();

                BindData_Showme();
            }
        }


        private void SuperiorCheck()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string pub_SuperName = Session["SuperName"].ToString();
                string pub_Subid = Session["Subid"].ToString();

                if(!bso.System_Subweb_Valid(pub_SuperName,pub_Subid)) Response.Redirect("Login.aspx");
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }


        private void BindData_Showme()
        {
            string mySQL;
            string Perid = "0";
            // A missing or non-numeric Perid leaves "0" in the query.
            if (Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString())) Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());

            mySQL="Select Username,ShowmeFlag,Showmeid,ShowmeAds,ShowmeDate From [bst_Person_Basic] Where Perid="+Perid.ToString();

            string field1,field3,field5;
            SqlDataReader rdr = bsd.ReaderRow(mySQL);

            // When ReaderRow returns null, the controls keep their defaults.
            if (rdr!=null)
            {
                field1 = rdr["ShowmeFlag"].ToString();
                // DBNull.Value.ToString() is the empty string, so these checks skip NULL columns
                // and leave the control unselected.
                if (field1 != System.DBNull.Value.ToString()) rbn_ShowmeFlag.SelectedValue = field1;

                field3 = rdr["Showmeid"].ToString();
                if (field3 != System.DBNull.Value.ToString()) ddl_Showmeid.SelectedValue = field3;

                lbl_Username.Text = rdr["Username"].ToString();
                txt_ShowmeAds.Text = rdr["ShowmeAds"].ToString();

                field5 = rdr["ShowmeDate"].ToString();
                // The stored date is shown as a short date in the server's culture, the form that
                // TryParse reads back on submit.
                if (field5 != System.DBNull.Value.ToString())  txt_ShowmeDate.Text = Convert.ToDateTime(field5).ToShortDateString();

                rdr.Close();
            }
        }


        private void BindDropDownList_Showmeid()
        {
            string mySQL;
            mySQL=@"Select Sid,ServiceName From [bst_Person_Showme] Order by Sid Asc";

         	// Sid becomes each item's value and ServiceName its text, in ascending Sid order.
         	SqlDataReader rdr = bsd.ReaderRows(mySQL);

            while (rdr.Read())
            {
					ddl_Showmeid.Items.Add(new ListItem(rdr["ServiceName"].ToString(),rdr["Sid"].ToString()));
            }
			
				rdr.Close();
        }


        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string mySQL;
            string Perid = "0";
            string retURL;
            string field1,field2,field3,field4,field5,field6,field7;

            retURL = Request.CurrentExecutionFilePath.ToString();
            if (Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString())) Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
            // Without an accepted PrevUrl, the return target is this page's path with no query
            // string.
            if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) retURL = Request.Params["PrevUrl"].ToString();

            // Selected values are parsed to integers and turned back into strings, so a
            // non-integer or empty selection throws FormatException before any update.
            field1 = Convert.ToInt32(rbn_ShowmeFlag.SelectedValue.ToString()).ToString();
            field2 = bsp.ReplaceString(txt_ShowmeAds.Text.ToString());
            field3 = Convert.ToInt32(ddl_Showmeid.SelectedValue.ToString()).ToString();
            field6 = bsp.ReplaceString(txt_ShowmeDate.Text.ToString());
            DateTime showmeDate;
            // An unparseable date stops here with a message, and nothing is written.
            if (!DateTime.TryParse(field6, out showmeDate))
            {
                lbl_Error.Text = "日期格式不正确！";
                return;
            }
            // Fallback end date of one month from today, kept when the service row is missing or
            // TermUnit is not day, month or year.
            field7 = DateTime.Now.AddMonths(1).ToShortDateString();

            mySQL="Select TermUnit,Terms From [bst_Person_Showme] Where Sid="+field3.ToString();
            SqlDataReader rdr = bsd.ReaderRow(mySQL);
            if (rdr!=null)
            {
                field4 = rdr["TermUnit"].ToString();
                field5 = rdr["Terms"].ToString();

                // TermUnit is matched case-sensitively. With month and Terms 3, the end date is
                // the entered start date plus three months.
                switch (field4)
                {
                    case "day":
                        field7 = Convert.ToDateTime(field6).AddDays(Convert.ToInt32(field5)).ToShortDateString();
                        break;
                    case "month":
                        field7 = Convert.ToDateTime(field6).AddMonths(Convert.ToInt32(field5)).ToShortDateString();
                        break;
                    case "year":
                        field7 = Convert.ToDateTime(field6).AddYears(Convert.ToInt32(field5)).ToShortDateString();
                        break;
                    default :
                        break;
                }

                rdr.Close();
            }

            // ShowmeDate is written as typed and ShowmeEndDate as a short date string; one
            // statement sets all five Showme columns.
            mySQL="Update [bst_Person_Basic] Set ShowmeFlag=" + field1 + ",Showmeid=" + field3 + ",ShowmeAds='" + field2 +
                "',ShowmeDate='" + field6 + "',ShowmeEndDate='" + field7 + "' Where Perid=" + Perid.ToString();
          
            bsd.UpdateData(mySQL);
            
            // The alert runs in the browser before it navigates to retURL.
            Response.Write("<script>alert('操作成功！');location.href='" + retURL + "';</script>");
        }
    }
}
