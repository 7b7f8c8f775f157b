/*
 * On first load fills the lit_Employment DataList with the information records that
 * InfoDB.Information_BigTypeNew returns for the fixed category id "1001" and the Subid held in
 * session; without a Subid the request is sent to the index page instead.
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
namespace DranoVio.C_Controls
{
    public class Right_Person_Employment : System.Web.UI.UserControl
    {
        protected DataList lit_Employment;
        InfoDB _infodb=new InfoDB();

        #region **********就业指导(Right_Person_Employment)**********
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks neither query nor rebind the list.
            if (Page.IsPostBack == false)
                this.GetInformationList();
        }

        /// <summary>
        /// 就业指导
        /// </summary>
        private void GetInformationList()
        {
            //获取的大类ID
            string ls_Bigid="1001";
            //获取的小类ID
            if (Session["Subid"] == null)
            {
                // Redirect ends the response here, so no query runs and nothing is bound.
                Response.Redirect("../Index.aspx");
            }
            else 
            {
                string ls_Subid=Session["Subid"].ToString();
                // Both ids go to the query as strings, the category fixed and the sub-category
                // taken from session.
                DataView dv_Info=_infodb.Information_BigTypeNew(ls_Bigid,ls_Subid);
                lit_Employment.DataSource=dv_Info;
                lit_Employment.DataBind();
                // Disposed only after DataBind has built the list items from the view.
                dv_Info.Dispose();
            }
            
        }
        #endregion 

        /// <summary>
        /// Subscribes Page_Load during Init, before the Load phase raises the event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
