/*
 * Lists the sub-site's training lessons in a paged DataGrid, where an administrator can approve,
 * recommend or delete the ticked rows. A first-time GET binds the page named by the PageNo query
 * value and renders the flag columns as symbols. On postback, each action handler reads the
 * checkboxes against DataKeys, changes the matching lesson records, and redirects to the same page
 * number so the grid is rebuilt from current data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DranoVio.c_WOffices
{
    public class Train_Lesson : Page
    {
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete;
        protected Button btn_Flag;
        protected Button btn_NoFlag;
        protected Button btn_Commend;
        protected Button btn_NoCommend;
        protected DataGrid grd_LessonList;
        public string pub_Subid;
        Components.Publics cls_Pub = new Components.Publics();
        Components.Offices Offices = new Components.Offices();
        Components.Systems cls_Sys = new Components.Systems();
        Components.Database cls_DB = new Components.Database();
        Components.TrainDB cls_TraDB = new Components.TrainDB();

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached here; without this line neither the login check nor the first
            // binding would run.
            this.Load += new EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The redirect ends the response, so a missing session id never reaches the ToString
            // call below.
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
            CheckAdminLogined();
            if (!Page.IsPostBack)
            {
                GetDataGrid_Sel();
                // Client-side confirm dialogs for the revoke and delete buttons; returning false
                // cancels the postback.
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                btn_NoCommend.Attributes.Add("onclick", "return confirm('确认取消选中记录的推荐资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");

            }
        }

        //检查管理员权限
        private void CheckAdminLogined()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string SessionsSuper = Session["SuperName"].ToString();
                string SessionsID = Session["Subid"].ToString();
                if (!Offices.System_Subweb_Valid(SessionsSuper, SessionsID))
                    Response.Redirect("Login.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        #region 输出Datagrid
        private void GetDataGrid_Sel()
        {
            string pub_Subid = this.pub_Subid;
            System.Data.DataView dv;
            // All lessons for the sub-site are loaded, and the PagedDataSource then shows 15 of
            // them per page.
            dv = Offices.Offices_Train_Lesson(pub_Subid);			//绑定数据
            System.Web.UI.WebControls.PagedDataSource objPds = new System.Web.UI.WebControls.PagedDataSource();
            objPds.DataSource = dv;
            objPds.AllowPaging = true;
            objPds.PageSize = 15;
            int i = 1;
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
                // Out-of-range or non-numeric page numbers fall back to page 1. With 31 lessons
                // there are 3 pages, so PageNo=4 shows page 1.
                if (cls_Pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPds.PageCount)
                    i = Convert.ToInt32(strPageNo);
            }
            objPds.CurrentPageIndex = i - 1;

            this.lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString()
                + "</font>页 | 当前<font color=#ff0000>" + i.ToString() + "</font>页";
            // Must be set before DataBind, since LessonList_ItemDataBound numbers rows from this
            // value.
            this.txt_PageNo.Text = i.ToString();
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(i - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(i + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            grd_LessonList.DataSource = objPds;
            grd_LessonList.DataBind();
            dv.Dispose();
        }

        protected void LessonList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                // Columns are read by position: 5 is the property code, and 7 and 8 are the
                // approval and recommendation flags.
                string Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Flag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string Comment = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                int i = 1;
                if (cls_Pub.IsNumeric(this.txt_PageNo.Text.ToString()))
                    i = Convert.ToInt32(this.txt_PageNo.Text.ToString());
                // Row number continues across pages; page 2, ItemIndex 0 gives 16. The factor 15
                // has to stay equal to PageSize.
                e.Item.Cells[0].Text = Convert.ToString((i - 1) * 15 + e.Item.ItemIndex + 1);
                // The raw property code is replaced by the text that cls_Pub.Train_Property
                // returns for it.
                e.Item.Cells[3].Text = cls_Pub.Train_Property(Property);
                // Only the string "1" counts as approved. Any other value, including an empty one,
                // shows a red cross.
                if (Flag == "1")
                    e.Item.Cells[5].Text = "√";
                else
                { e.Item.Cells[5].Text = "×"; e.Item.Cells[5].ForeColor = System.Drawing.Color.Red; }
                // Only "1" shows as recommended; everything else shows a grey dash.
                if (Comment == "1")
                    e.Item.Cells[6].Text = "√";
                else
                { e.Item.Cells[6].Text = "-"; e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray; }
            }
        }

        #endregion

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The entered page number is passed on as typed; the next GET range-checks it.
            string strPageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }

        //审核
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // Sets Flag to 1 for every ticked lesson, one UPDATE per row. The id comes from
            // DataKeys at the same index as the checkbox row.
            for (int i = 0; i < grd_LessonList.Items.Count; i++)
            {
                int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                    cls_DB.UpdateData("Update [bst_Train_Lesson] Set Flag=1 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            // Reverse of the approve action: Flag is set to 0 for each ticked lesson.
            for (int i = 0; i < grd_LessonList.Items.Count; i++)
            {
                int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                    cls_DB.UpdateData("Update [bst_Train_Lesson] Set Flag=0 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //推荐
        protected void btn_Commend_Click(object sender, System.EventArgs e)
        {
            // Sets Comment to 1, which the grid shows as a check mark in cell 6.
            for (int i = 0; i < grd_LessonList.Items.Count; i++)
            {
                int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                    cls_DB.UpdateData("Update [bst_Train_Lesson] Set Comment=1 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        protected void btn_NoCommend_Click(object sender, System.EventArgs e)
        {
            // Clears Comment to 0 for each ticked lesson.
            for (int i = 0; i < grd_LessonList.Items.Count; i++)
            {
                int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                    cls_DB.UpdateData("Update [bst_Train_Lesson] Set Comment=0 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlDataReader rd;
			for (int i = 0; i < grd_LessonList.Items.Count; i++)
			{
				int Mid = Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
					{
					// The lesson's account id and username are read first, because
					// Train_Lesson_Delete needs both along with the lesson id.
					rd=cls_DB.ReaderRow("Select Traid,Username From [bst_Train_Lesson] Where Mid="+Mid);
					if (rd!=null)
					    {
						cls_TraDB.Train_Lesson_Delete(rd["Traid"].ToString(),rd["Username"].ToString(),Mid.ToString());
					    rd.Close();
					    }
					}
			}
			// Returning to the same PageNo rebinds the grid. If deletions leave fewer pages, the
			// page-number check falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
