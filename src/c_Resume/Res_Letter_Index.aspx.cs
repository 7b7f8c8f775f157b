/*
 * Lets the signed-in person keep up to five letters: the page lists them and shows an add or an
 * update form depending on the Action query value. The first GET checks session and site state,
 * binds the list, then FirstLoad handles Action. "delete" removes the letter named by Mid and
 * redirects, "update" fills the update form from the stored letter, and anything else shows the
 * add form. After each add or delete, UpdateLetterNum rewrites LetterNum in bst_Person_Account
 * from a fresh count, and btn_Submit_Click reads that stored count to enforce the limit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;

using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Resume
{
    public class Res_Letter_Index : System.Web.UI.Page
    {
        public string pub_WebName, pub_Subid;
        protected DataList lit_MyLetter;
        protected Label lbl_Operate;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected Panel pan_Add;
        protected Button btn_Update;
        protected Label lbl_Error2;
        protected TextBox txt_LetterName;
        protected TextBox txt_LetterDesc;
        protected RequiredFieldValidator rfv_LetterName;
        protected RequiredFieldValidator rfv_LetterDesc;
        protected Panel pan_Update;
        Publics ob = new Publics();
        Database data = new Database();
        Systems obj = new Systems();
        LetterDB obDBl = new LetterDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (this.Page.IsPostBack == false)
                {
                    CheckUser();
                    LoadSysInfo();

                    // LoadLetter runs before FirstLoad; on a delete, FirstLoad redirects, so that
                    // binding is never sent.
                    LoadLetter();
                    FirstLoad();

                }
            }
        }

        private void CheckUser()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        private void LoadSysInfo()
        {
            Components.Systems obj = new Components.Systems();
            SqlDataReader loSDR = obj.System_Parameter_Title(pub_Subid);

            if (loSDR != null)
            {
                if (loSDR["WebState"].ToString() == "False")
                {
                    // CloseInfo is copied out before the reader is closed, since a closed reader
                    // can no longer be read.
                    string closeInfo = loSDR["CloseInfo"].ToString();
                    loSDR.Close();
                    Response.Write(closeInfo);
                    Response.End();
                }

                pub_WebName = loSDR["WebName"].ToString();

                loSDR.Close();
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Recounts the person's rows in bst_Person_Letter and stores the total in LetterNum, so
        /// the stored count matches the table after every add or delete. Example: with three
        /// letters left after a delete, LetterNum becomes 3. The using blocks dispose the command
        /// and connection even when the query throws, and the exception still reaches the caller.
        /// </summary>
        private void UpdateLetterNum(string Perid, string Username)
        {
            using (SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString()))
            using (SqlCommand myCmd = new SqlCommand("Update [bst_Person_Account] Set LetterNum=(Select Count(Mid) From [bst_Person_Letter] Where Perid=@Perid And Username=@Username) Where Perid=@Perid And Username=@Username", myConn))
            {
                myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)).Value = Perid;
                myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30)).Value = Username;
                myConn.Open();
                myCmd.ExecuteNonQuery();
            }
        }

        private void FirstLoad()
        {
            string Action = "", msg;

            // Mid defaults to "0" when missing or empty; a value that is present passes through
            // ob.ReplaceString before use.
            string nLetterid = "0";
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                nLetterid = ob.ReplaceString(Request.Params["Mid"].ToString());
            if (Request.Params["Action"] != null) Action = Request.Params["Action"].ToString();

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();            

            // The count is refreshed only when the delete reports "1". Either way the redirect
            // drops Action and Mid, so the reloaded page shows the add form.
            if (Action == "delete")
            {
                msg = obDBl.Person_Letter_Delete(Perid, Username, nLetterid);
                if (msg == "1")
                {
                    UpdateLetterNum(Perid, Username);
                }
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            }
            else if (Action == "update")
            {
                pan_Add.Visible = false;
                pan_Update.Visible = true;
                lbl_Operate.Text = "修改求职信";

                SqlDataReader myReader = obDBl.Person_Letter_Read(Perid, Username, nLetterid);
                // If no letter matches this Mid for the person, Read returns false and the update
                // form stays empty but visible.
                if (myReader.Read())
                {
                    txt_LetterName.Text = myReader["LetterName"].ToString();
                    txt_LetterDesc.Text = myReader["LetterDesc"].ToString();

                }
                // Closing the reader also closes its connection, because Person_Letter_Read opened
                // it with CloseConnection.
                myReader.Close();
            }
            else
            {
                pan_Add.Visible = true;
                pan_Update.Visible = false;
                lbl_Operate.Text = "新增求职信";    
            }
        }
        private void LoadLetter()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();

            DataView myView = obDBl.Person_Letter_List(Perid, Username);
            lit_MyLetter.DataSource = myView;
            lit_MyLetter.DataBind();
            myView.Dispose();
        }

        protected void lit_MyLetter_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                // ItemIndex is zero-based, so the first row shows 1.
                lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
            }
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string msg, sSql;
            Int32 LetterNum;
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string LetterName = ob.ReplaceString(txt_LetterName.Text.ToString());
            string LetterDesc = ob.ReplaceRichString(txt_LetterDesc.Text.ToString());

            // The limit is checked against the stored LetterNum, not a live count of letters.
            sSql = "Select LetterNum From [bst_Person_Account] Where Perid=@Perid And Username=@Username";
            object oLetterNum;
            using (SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString()))
            using (SqlCommand myCmd = new SqlCommand(sSql, myConn))
            {
                myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)).Value = Perid;
                myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30)).Value = Username;
                myConn.Open();
                oLetterNum = myCmd.ExecuteScalar();
            }
            // ExecuteScalar returns null when no account row matches; the limit is then not
            // applied and the add goes ahead.
            if (oLetterNum != null)
            {
                LetterNum = Convert.ToInt32(oLetterNum.ToString());
                // Example: a stored count of 5 shows an alert, sends the browser back and returns
                // without adding. A count of 4 allows the add, and the recount then stores 5.
                if (LetterNum >= 5)
                {
                    Response.Write("<script>alert('您的求职信已经达到5份，不能创建新的求职信！');history.back(-1);</script>"); return;
                }
            }

            msg = obDBl.Person_Letter_Add(Perid, Username, LetterName, LetterDesc);
            // Person_Letter_Add returns "0" on failure and the new id otherwise, so any other
            // value counts as success.
            if (msg != "0")
            {
                UpdateLetterNum(Perid, Username);

                Response.Redirect(Request.CurrentExecutionFilePath.ToString());
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
        }

        protected void btn_Update_Click(object sender, EventArgs e)
        {
            string msg;

            string nLetterid = "0";
            // Mid comes from the query string, which stays on the URL across the postback, so it
            // still names the letter loaded for editing.
            if (Request.Params["Mid"] != null && Request.Params["Mid"].ToString() != "")
                nLetterid = ob.ReplaceString(Request.Params["Mid"].ToString());

            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            string LetterName = ob.ReplaceString(txt_LetterName.Text.ToString());
            string LetterDesc = ob.ReplaceRichString(txt_LetterDesc.Text.ToString());

            msg = obDBl.Person_Letter_Update(Perid, Username, nLetterid, LetterName, LetterDesc);
            // On failure the form keeps what the person typed. On success the redirect drops
            // Action and Mid, so the add form shows again.
            if (msg == "0")
                lbl_Error2.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            else
                Response.Redirect(Request.CurrentExecutionFilePath.ToString());

        }

    }
}
