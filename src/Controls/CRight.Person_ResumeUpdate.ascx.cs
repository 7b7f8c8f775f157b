/*
 * Shows a completeness marker for each section of one of the signed-in person's resumes. Page_Load
 * binds the list only on the first request. BindList needs Perid and perUsername in the session,
 * takes Resid from the request and fills lit_MyResume from ResumeDB.Person_Resume_State.
 * lit_MyResume_ItemDataBound then reads twelve flag columns of each row by position and sets one
 * label per flag.
 */
using System;
using DranoVio.Components;
using System.Data;

namespace DranoVio.Controls
{
	/// <summary>
	///	Right_Person_ResumeUpdate 的摘要说明。
	/// </summary>
	public class Right_Person_ResumeUpdate:System.Web.UI.UserControl
	{
		/// <summary>
		/// Each item's template must contain the twelve labels looked up in
		/// lit_MyResume_ItemDataBound; FindControl returns null for a missing one, and setting its
		/// Text then throws.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_MyResume;


		public Right_Person_ResumeUpdate()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				// On postbacks the state query is not run again, so the list keeps whatever was
				// bound on the first request.
				BindList();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 列表页面控制

		/// <summary>
		/// The order of steps matters: the session check and redirect come before Resid is read,
		/// and the data view is released only after DataBind has built the items.
		/// </summary>
		void BindList()
		{
			//初始化操作
			//实例化对象
			Publics every = new Publics();
			Database data = new Database();
			ResumeDB resd = new ResumeDB();
			//从session中取出值
			string tpl_Resid = "0";
			// Resid is still "0" here because the request parameter is read further down, so the
			// return address always ends in Resid=0. Response.Redirect ends the request, so the
			// Session reads below never run on a null session.
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+tpl_Resid.ToString());
			string tpl_Perid=Session["Perid"].ToString();
			string tpl_Username=Session["perUsername"].ToString();

			//判断参数
			if(Request.Params["Resid"]!=null && Request.Params["Resid"].ToString()!="")
				tpl_Resid = every.ReplaceString(Request.Params["Resid"].ToString());

			//得到简历状态
			DataView eventDV = new DataView();
			// Resid stays "0" when the parameter is missing or empty; otherwise it is the request
			// value after every.ReplaceString.
			eventDV = resd.Person_Resume_State(tpl_Perid,tpl_Username,tpl_Resid);

            //执行操作
			lit_MyResume.DataSource = eventDV;
			lit_MyResume.DataBind();
			// DataBind has already copied every row into the list items, so the view is not needed
			// after this.
			eventDV.Dispose();

		}

		protected void lit_MyResume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no DataItem, so only normal and alternating
			// rows are handled.
			if(e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{

                System.Web.UI.WebControls.Label lbl_Basic = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Basic");
                System.Web.UI.WebControls.Label lbl_Wish = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Wish");
                System.Web.UI.WebControls.Label lbl_Appraise = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Appraise");
                System.Web.UI.WebControls.Label lbl_Educate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Educate");
                System.Web.UI.WebControls.Label lbl_Work = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Work");
                System.Web.UI.WebControls.Label lbl_Language = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Language");
                System.Web.UI.WebControls.Label lbl_Skill = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Skill");
                System.Web.UI.WebControls.Label lbl_Train = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Train");
                System.Web.UI.WebControls.Label lbl_ItSkill = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItSkill");
                System.Web.UI.WebControls.Label lbl_Item = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Item");
                System.Web.UI.WebControls.Label lbl_Cert = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Cert");
                System.Web.UI.WebControls.Label lbl_Addons = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Addons");

                // Columns 4 to 15 map in order onto Basic, Wish, Appraise, Educate, Work,
                // Language, Skill, Train, ItSkill, Item, Cert and Addons, so the column order
                // returned by Person_Resume_State must not change.
                string tpl_Achl = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string tpl_Ashw = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string tpl_Awrk = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string tpl_Apry = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string tpl_Aldu = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string tpl_Alng = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string tpl_Askl = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string tpl_Atra = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string tpl_Aitsk = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string tpl_Aitm = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string tpl_Acrt = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string tpl_Aaln = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // Only the exact string "1" counts as set; a DBNull value converts to "" and falls
                // to the else branch, as does "0" or "true".
                if (tpl_Achl == "1")
                    lbl_Basic.Text="<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Basic.Text="<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (tpl_Ashw == "1")
                    lbl_Wish.Text="<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Wish.Text="<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (tpl_Awrk == "1")
                    lbl_Appraise.Text="<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Appraise.Text="<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (tpl_Apry == "1")
                    lbl_Educate.Text="<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Educate.Text="<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                if (tpl_Aldu == "1")
                    lbl_Work.Text="<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Work.Text="<img src=../Images/Resume/Icon4_3.gif width=12 height=12>";

                // From this flag onward a value other than "1" writes a non-breaking space instead
                // of the second image. With tpl_Alng "0", the Language cell is left blank while
                // the five flags above it would still show Icon4_3.
                if (tpl_Alng == "1")
                    lbl_Language.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Language.Text = "&nbsp;";

                if (tpl_Askl == "1")
                    lbl_Skill.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Skill.Text = "&nbsp;";

                if (tpl_Atra == "1")
                    lbl_Train.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Train.Text = "&nbsp;";

                if (tpl_Aitsk == "1")
                    lbl_ItSkill.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_ItSkill.Text = "&nbsp;";

                if (tpl_Aitm == "1")
                    lbl_Item.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Item.Text = "&nbsp;";

                if (tpl_Acrt == "1")
                    lbl_Cert.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Cert.Text = "&nbsp;";

                if (tpl_Aaln == "1")
                    lbl_Addons.Text = "<img src=../Images/Resume/Icon4_2.gif width=12 height=12>";
                else
                    lbl_Addons.Text = "&nbsp;";
			}

		}
		#endregion
	}
}
