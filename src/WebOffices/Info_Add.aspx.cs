/*
 * Lets a manager add an information record with a type, a subtype and rich-text content. Every
 * request first runs the session check, which also requires code 1001 in SuperSet. Whenever a
 * typeid is found in view state or the request, the page writes the matching subtypes as plain
 * text and ends the response instead of rendering the form. On submit, the subtype comes back
 * through hid_TypeSubid. btn_Submit_Click inserts the base record and then stores the content in a
 * second update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Info_Add : System.Web.UI.Page
    {
        protected FreeTextBoxControls.FreeTextBox txt_Content;
        protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
        protected System.Web.UI.WebControls.TextBox txt_Title;
        protected System.Web.UI.WebControls.DropDownList ddl_TitleColor;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
        protected System.Web.UI.WebControls.RangeValidator rav_Typeid;
        protected System.Web.UI.WebControls.TextBox txt_NewFrom;
        protected System.Web.UI.WebControls.TextBox txt_Author;
        protected System.Web.UI.WebControls.CheckBox chk_Best;
        protected System.Web.UI.WebControls.CheckBox chk_Hot;
        protected System.Web.UI.WebControls.CheckBox chk_Flag;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_TypeSubid;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
        protected System.Web.UI.WebControls.DropDownList ddl_TypeSubid;
        #region Web 窗体设计器生成的代码
        
        private Publics publics = new Publics();
        private Database data = new Database();
        private Offices offices = new Offices();
        private InfoDB infodb = new InfoDB();
        private Systems systems = new Systems();

        override protected void OnInit(EventArgs e)
        {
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
            // 验证当前用户
            Valid_Manage_User();
            // 如果第一次加载页面
            if (!this.Page.IsPostBack)
            {
				txt_Content.AutoConfigure = FreeTextBoxControls.AutoConfigure.Alternate;

                // 绑定类型

                Info_Type_List();

                ddl_Typeid.Attributes.Add("onchange","XmlPost_TypeSubid(this);");
                
                // On change the browser copies the chosen subtype value into hid_TypeSubid, which
                // is what btn_Submit_Click reads. The server never reads ddl_TypeSubid's own
                // selection.
                ddl_TypeSubid.Attributes.Add("onchange","javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");
            }

            // Runs on postbacks too. A found typeid ends the request inside XmlPost_InfoTypeSubid;
            // otherwise the server adds only the placeholder item "-" with value 1000.
            if(ItemID != "")	
                XmlPost_InfoTypeSubid(ItemID);
            else
                ddl_TypeSubid.Items.Add(new ListItem("-","1000"));

         }

		#region 页面代码
		/// <summary>
		/// View state wins over the request. Request[] looks through the query string, form,
		/// cookies and server variables. An empty value in either place counts as missing, so the
		/// result is an empty string.
		/// </summary>
		private string ItemID
		{
			get
			{
                if (ViewState["typeid"] != null && ViewState["typeid"].ToString() != "")
                {
                    return ViewState["typeid"].ToString();
                }
                else
                {
                    if (Request["typeid"] != null && Request["typeid"].ToString() != "")
                    {
                        return Request["typeid"];
                    }
                    return "";                    
                }
			}
			set
			{
				ViewState["typeid"] = value;
			}
		}
		#endregion
       
        #region 验证用户
        private void Valid_Manage_User()
        {
            // 取出用户Session
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                String c_SuperName = Session["SuperName"].ToString();
                String c_SuperCode = Session["SuperCode"].ToString();
                String c_SuperSet = Session["SuperSet"].ToString();
                
                if(offices.Security_Manage_Valid(c_SuperName,c_SuperCode))
                {
                    // IndexOf is a plain substring test, so a SuperSet of 21001 also passes.
                    // Failing it redirects to Error.aspx with Param=9001 without abandoning the
                    // session.
                    if(c_SuperSet.IndexOf("1001") < 0)
                    {
                        Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region 资讯类型绑定
        /// <summary>
        /// Binds only top-level types (Parentid=0), valued by Mid and shown by TypeName. The view
        /// can be disposed after DataBind because the list items are built during binding.
        /// </summary>
        private void Info_Type_List()
        {
            String c_Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
            DataView dsView = new DataView();
            dsView = data.ReaderDataView(c_Sql);
            ddl_Typeid.DataSource = dsView;
            ddl_Typeid.DataValueField = "Mid";
            ddl_Typeid.DataTextField = "TypeName";
            ddl_Typeid.DataBind();
            dsView.Dispose();
        }
		#endregion

		#region 资讯子类型绑定
		private void XmlPost_InfoTypeSubid(String Parentstr)
		{
			String c_Message = "";
			
			Int32 c_Parentid;
			// A non-numeric id becomes -1, so only a number reaches the SQL text.
			if (!Int32.TryParse(Parentstr, out c_Parentid))	c_Parentid = -1;

			String c_Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + c_Parentid.ToString() + " Order By Orderid Asc";
			DataSet dsSet = new DataSet();
			dsSet = data.ReaderDataSet(c_Sql);

			if (dsSet.Tables[0].Rows.Count != 0)
			{
				for(int i=0;i<dsSet.Tables[0].Rows.Count;i++)
				{ 
					// Builds one "Mid|- TypeName" entry per row, each prefixed with a comma: rows
					// (5,A) and (6,B) give ",5|- A,6|- B", and Substring(1) then drops the first
					// comma. With no rows the body stays empty.
					c_Message = c_Message + "," + dsSet.Tables[0].Rows[i][0].ToString() + "|- " + dsSet.Tables[0].Rows[i][1].ToString();
				}
				c_Message = c_Message.Substring(1);
			}

			Response.Write(c_Message);
			// Response.End stops the page here, so a request carrying typeid never reaches the
			// form or any click handler.
			Response.End();
		}
		#endregion

        #region 资讯相关事件处理代码
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
			String c_Reading = "0";
			String c_Sql;
			String c_Nid;

			// ReplaceString is applied to every short field; the rich-text content is handled only
			// by the quote doubling in the update below.
			String c_Title = publics.ReplaceString(txt_Title.Text.ToString());
			String c_Typeid = publics.ReplaceString(ddl_Typeid.SelectedValue.ToString());
            String c_TypeSubid = publics.ReplaceString(hid_TypeSubid.Value.ToString());
			String c_TypeName;
			String c_Flag;
			String c_Best;
			String c_Hot;
			String c_Author = publics.ReplaceString(txt_Author.Text.ToString());
			String c_NewFrom = publics.ReplaceString(txt_NewFrom.Text.ToString());
			String c_TitleColor = publics.ReplaceString(ddl_TitleColor.SelectedValue.ToString());
			
			c_Flag = "1";
			if(chk_Flag.Checked == false)	c_Flag = "0";
			c_Best = "0";
			if(chk_Best.Checked == true)	c_Best = "1";
			c_Hot = "0";
			if(chk_Hot.Checked == true)		c_Hot = "1";
            c_TypeName = "";

			Int32 c_TypeidNum;
			Int32 c_TypeSubidNum;
			SqlDataReader dr = null;

			// Both ids must parse, otherwise dr stays null. The subtype must also sit under the
			// chosen type, so the placeholder 1000 is accepted only if a row with that Mid has
			// this Parentid.
			if (Int32.TryParse(c_Typeid, out c_TypeidNum) && Int32.TryParse(c_TypeSubid, out c_TypeSubidNum))
			{
				c_Sql = "Select TypeName From [bst_Information_Type] Where Parentid=" + c_TypeidNum.ToString() + " And Mid=" + c_TypeSubidNum.ToString();
				dr = data.ReaderRow(c_Sql);
			}

			// A null reader, whether from a failed parse or from ReaderRow, shows an alert and
			// steps back in history before anything is inserted.
			if (dr != null)
			{
				c_TypeName = dr["TypeName"].ToString();
				dr.Close();
			}
			else
			{
				Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
				return ;
			}
					    
			// The returned Nid is compared with the string "0" below to detect a failed insert.
			c_Nid = infodb.Information_Base_Add(c_Title,c_Typeid,c_TypeSubid,c_TypeName,c_Flag,c_Best,c_Hot,c_Author,c_NewFrom,c_TitleColor,"0","0",c_Reading);

			if(c_Nid != "0")
			{
				// Content is stored by a second statement keyed on the new Nid, with single quotes
				// doubled for the SQL literal. Build_Info is called only after this update.
				c_Sql = "Update [bst_Information_Base] Set Content='" + txt_Content.Text.ToString().Replace("'", "''") + "' Where Nid=" + c_Nid .ToString() + "";
				data.UpdateData(c_Sql);
				
				string c_filename = infodb.Build_Info(c_Nid);

                Response.Write("<script>alert('操作成功！');location.href='Info_All.aspx';</script>");
			}
			else
				lbl_Error.Text = "<br>操作失败！请检测数据是否合法";	
        }
        #endregion
	}
}
