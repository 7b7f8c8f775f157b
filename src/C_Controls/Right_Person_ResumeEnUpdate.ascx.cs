/*
 * Lists completion icons for the sections of one resume belonging to the person signed in. On
 * first load GetResumeState checks that Perid and perUsername are in session, sending the user to
 * the person login page otherwise, takes the resume id from the Resid request parameter or leaves
 * it at "0", and binds the rows that ResumeDB.Person_Resume_State returns to lit_MyResume.
 * lit_MyResume_ItemDataBound reads twelve flag columns, positions 17 to 28, from each bound row
 * and writes an image tag or a blank into the matching label.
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
    public class Right_Person_ResumeEnUpdate : System.Web.UI.UserControl
    {
        protected DataList lit_MyResume;

        #region **********个人中心简历管理英文简历(Right_Person_ResumeEnUpdate)**********
        protected void Page_Load(object sender, EventArgs e)
        {
            // Queries and binds only on the first request; postbacks skip GetResumeState.
            if (Page.IsPostBack == false)
                this.GetResumeState();
        }

        private void GetResumeState()
        {
            // Still "0" when the login redirect URL is built, because the request's Resid is read
            // only after the session check.
            string ls_Resid = "0";

            Publics pub = new Publics();
            Database data = new Database();
            ResumeDB _resumedb = new ResumeDB();

            //判断是否登录	
            if (Session["Perid"] == null || Session["perUsername"]==null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + ls_Resid);

            // Reached only when both session keys exist, since Redirect ends the response when
            // either is missing.
            string ls_Perid = Session["Perid"].ToString();
            string ls_perUsername = Session["perUsername"].ToString();

            // A missing or empty Resid parameter leaves the id at "0"; Request.Params looks in the
            // query string, form, cookies and server variables.
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                ls_Resid = pub.ReplaceString(Request.Params["Resid"].ToString());
            }

            DataView dv_Resume=new DataView();
            dv_Resume = _resumedb.Person_Resume_State(ls_Perid, ls_perUsername, ls_Resid);

            lit_MyResume.DataSource = dv_Resume;
            lit_MyResume.DataBind();
            // Disposing after DataBind is enough, as binding has already built the list items from
            // the rows.
            dv_Resume.Dispose();
        }


        /// <summary>
        /// Header, footer and separator items carry no data row, so only Item and AlternatingItem
        /// are handled; reading a null DataItem would throw.
        /// </summary>
        protected void lit_MyResume_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
            {
                // Each label is looked up by ID in the item template; if one is absent FindControl
                // returns null and setting its Text below throws.
                Label lbl_Basic = (Label)e.Item.FindControl("lbl_Basic");               
                Label lbl_Wish = (Label)e.Item.FindControl("lbl_Wish");
                Label lbl_Appraise = (Label)e.Item.FindControl("lbl_Appraise");
                Label lbl_Educate = (Label)e.Item.FindControl("lbl_Educate");
                Label lbl_Work = (Label)e.Item.FindControl("lbl_Work");
                Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
                Label lbl_Skill = (Label)e.Item.FindControl("lbl_Skill");
                Label lbl_Train = (Label)e.Item.FindControl("lbl_Train");
                Label lbl_ItSkill = (Label)e.Item.FindControl("lbl_ItSkill");
                Label lbl_Item = (Label)e.Item.FindControl("lbl_Item");
                Label lbl_Cert = (Label)e.Item.FindControl("lbl_Cert");
                Label lbl_Addons = (Label)e.Item.FindControl("lbl_Addons");

                // Flags are read by column position, so columns 17 through 28 of the query result
                // must keep this order; ToString turns DBNull into an empty string, which counts
                // as not "1".
                string ls_Basic = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string ls_Wish = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string ls_Appraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string ls_Educate = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string ls_Work = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string ls_Language = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
                string ls_Skill = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                string ls_Train = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
                string ls_ItSkill = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string ls_Item = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
                string ls_Cert = ((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
                string ls_Addons = ((DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString();

                // Basic, wish, appraise, educate and work always show an icon: a value of "1"
                // gives Icon4_2.gif, anything else, such as "0" or "", gives Icon4_3.gif.
                if (ls_Basic == "1")
                    lbl_Basic.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Basic.Text = "<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (ls_Wish == "1")
                    lbl_Wish.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Wish.Text = "<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (ls_Appraise == "1")
                    lbl_Appraise.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Appraise.Text = "<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (ls_Educate == "1")
                    lbl_Educate.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Educate.Text = "<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (ls_Work == "1")
                    lbl_Work.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Work.Text = "<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                // Language and the sections after it show Icon4_2.gif only when the flag is "1";
                // any other value writes a non-breaking space into the label instead.
                if (ls_Language == "1")
                    lbl_Language.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Language.Text = "&nbsp;";

                if (ls_Skill == "1")
                    lbl_Skill.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Skill.Text = "&nbsp;";

                if (ls_Train == "1")
                    lbl_Train.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Train.Text = "&nbsp;";

                if (ls_ItSkill == "1")
                    lbl_ItSkill.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_ItSkill.Text = "&nbsp;";

                if (ls_Item == "1")
                    lbl_Item.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Item.Text = "&nbsp;";

                if (ls_Cert == "1")
                    lbl_Cert.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";                
                else
                    lbl_Cert.Text = "&nbsp;";

                if (ls_Addons == "1")
                    lbl_Addons.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Addons.Text = "&nbsp;";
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
