/*
 * Edits an existing information record chosen by the Nid request parameter. Each request needs
 * Subid and SuperName in session and checks them through Offices, sending the user to Login.aspx
 * otherwise. A request that carries a typeid gets back only a comma-separated list of that parent
 * type's sub-types, and the response ends there. On first load the top-level types are bound and
 * the record's fields, type and sub-type are loaded into the controls. On submit the chosen
 * sub-type is checked against its parent in the type table, the record is updated, and the content
 * column is written by a second update.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using DranoVio.Components;

    public class Info_Update : Page 
    {
        protected FreeTextBoxControls.FreeTextBox txt_Content;
        protected DropDownList ddl_Typeid;
        protected TextBox txt_Title;
        protected DropDownList ddl_TitleColor;
        protected RequiredFieldValidator rfv_Title;
        protected RangeValidator rav_Typeid;
        protected TextBox txt_NewFrom,txt_Author;
        protected CheckBox chk_Best,chk_Hot,chk_Flag;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected HtmlInputHidden hid_TypeSubid;
        protected RequiredFieldValidator rfv_Content;
        protected DropDownList ddl_TypeSubid;

        /// <summary>
        /// Copied from session at the start of every load, so the submit handler, which runs after
        /// Page_Load, sees the current value.
        /// </summary>
        public string pub_Subid;
        Publics myPub = new Publics(); 
        Offices offices = new Offices(); 
        Database ReaderSql = new Database(); 
        InfoDB myInfoDB = new InfoDB(); 

        #region 系统生成代码
        override protected void OnInit(EventArgs e)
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(url) ends the response, so the ToString below never runs on a
            // missing session value.
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString(); //当前用户类别

            // Runs before any binding, so a failed session check redirects before the type table
            // is queried.
            TestLogin();
            if (!Page.IsPostBack)
            {
                txt_Content.AutoConfigure = FreeTextBoxControls.AutoConfigure.EnableAll;
                TypeDataBind();
            
                ddl_Typeid.Attributes.Add("onchange", "XmlPost_TypeSubid(this);");
                // Submit reads the sub-type from hid_TypeSubid rather than from ddl_TypeSubid, so
                // this handler copies each new selection into the hidden field.
                ddl_TypeSubid.Attributes.Add("onchange", "javascript:document.Form1.hid_TypeSubid.value=this.options[this.selectedIndex].value;");            
            }

            // When a typeid is present, TypeSubDataBound ends the response and nothing below runs.
            // Otherwise a placeholder item "-" with value 1000 is added.
            if (ParentTypes != "")  TypeSubDataBound(ParentTypes);
            else ddl_TypeSubid.Items.Add(new ListItem("-","1000"));
            
            // Runs after the placeholder is added. Information_Read clears the list again when the
            // record has a type.
            if (!Page.IsPostBack) Information_Read();
        }

        /// <summary>
        /// 父栏目类别
        /// </summary>
        private string ParentTypes
        {
            get
            {
                // A typeid in ViewState wins over one in the request. An empty string in either
                // place counts as absent and gives "".
                if(this.ViewState["typeid"] != null && this.ViewState["typeid"].ToString() != "")
                    return this.ViewState["typeid"].ToString();
                else if(Request["typeid"] != null && Request["typeid"].ToString() != "")
                    return Request["typeid"];
                else return "";
            }
            set
            {
                this.ViewState["typeid"] = value;
            }
        }

        private void TestLogin()
        {
            if(Session["SuperName"]!=null && Session["Subid"]!=null)
            {
                string v_SuperName = Session["SuperName"].ToString();
                string v_Subid = Session["Subid"].ToString();
                
                // Any false result from System_Subweb_Valid for this name and Subid pair sends the
                // user back to the login page.
                if (offices.System_Subweb_Valid(v_SuperName,v_Subid)==false) 
                {
                    Response.Redirect("Login.aspx");
                }
                else
                {	
                }
            }
            else
            {
                Response.Redirect("Login.aspx"); 
            }
        }


        #region 资讯类别

        /// <summary>
        /// 绑定一级类别
        /// </summary>
        private void TypeDataBind()
        {
            string v_Sql;
            // Only rows with Parentid=0 are top-level types. Their Mid becomes each item's value.
            v_Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=0 Order By Orderid Asc";
            DataView myDataView = new DataView();
            myDataView = ReaderSql.ReaderDataView(v_Sql);
            ddl_Typeid.DataSource = myDataView;
            ddl_Typeid.DataValueField="Mid";
            ddl_Typeid.DataTextField="TypeName";
            ddl_Typeid.DataBind();
            myDataView.Dispose();
        }
        

        //获取绑定 JS 父栏目菜单
        private void TypeSubDataBound(string p_Type)
        {
            string v_Html="";
            int v_Parentid;
            // A non-numeric typeid becomes -1, so only an integer is placed into the SQL text.
            if (!int.TryParse(p_Type, out v_Parentid)) v_Parentid = -1;
            string v_Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + v_Parentid.ToString() + " Order By Orderid Asc";

            DataSet myDataSet = new DataSet();
            myDataSet = ReaderSql.ReaderDataSet(v_Sql);
            if (myDataSet.Tables[0].Rows.Count!=0)
            {
                // Rows (5, News) and (6, Tech) build ",5|- News,6|- Tech". Substring(1) then drops
                // the leading comma. With no rows, an empty body is written.
                for (int i=0;i<myDataSet.Tables[0].Rows.Count;i++)
                    v_Html = v_Html+","+myDataSet.Tables[0].Rows[i][0].ToString()+"|- "+myDataSet.Tables[0].Rows[i][1].ToString();
                v_Html = v_Html.Substring(1);                
            }

            Response.Write(v_Html);
            // Ends the page, so this list is the whole response body.
            Response.End();
        }
        #endregion

        private void Information_Read()
        {
            string v_Nid = "0";
            // Without Nid the value "0" is used. Either way the value passes through ReplaceString
            // before the read.
            if( Request.Params["Nid"] != null ) v_Nid = myPub.ReplaceString(Request.Params["Nid"].ToString());

            //条件实体
            SqlDataReader myDataReader = myInfoDB.Information_Base_Read(v_Nid);
            // If no row is found, every control keeps its default value.
            if (myDataReader.Read())
            {
                string v_Flag = myDataReader["Flag"].ToString();
                // The checkboxes are only ever set to true here, and only when the column holds
                // "1".
                if (v_Flag=="1") chk_Flag.Checked = true;

                string v_Best = myDataReader["Best"].ToString();
                if (v_Best=="1") chk_Best.Checked = true;

                string v_Hot = myDataReader["Hot"].ToString();
                if (v_Hot=="1") chk_Hot.Checked = true;

                txt_Title.Text = myDataReader["Title"].ToString();
                txt_Content.Text = myDataReader["Content"].ToString();                
                txt_Author.Text = myDataReader["Author"].ToString();                
                txt_NewFrom.Text = myDataReader["NewFrom"].ToString();                
                ddl_TitleColor.SelectedValue=myDataReader["TitleColor"].ToString();                

                string v_Typeid = myDataReader["Typeid"].ToString();
                string v_TypeSubid = myDataReader["TypeSubid"].ToString();

                string v_Sql;
                // A NULL Typeid converts to the same string as DBNull.Value, so a record without a
                // type skips the sub-type loading.
                if (v_Typeid != DBNull.Value.ToString())
                {                                                   
                    ddl_Typeid.SelectedValue=v_Typeid;

                    // Removes the placeholder added in Page_Load before the real sub-types of the
                    // stored type are listed.
                    ddl_TypeSubid.Items.Clear();
                    int v_TypeidValue;
                    if (!int.TryParse(v_Typeid, out v_TypeidValue)) v_TypeidValue = -1;
                    v_Sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + v_TypeidValue.ToString() + " Order By Orderid Asc";
                    SqlDataReader myDataReader2 = ReaderSql.ReaderRows(v_Sql);
                    while (myDataReader2.Read())                
                        ddl_TypeSubid.Items.Add(new ListItem("- "+myDataReader2["TypeName"].ToString(),myDataReader2["Mid"].ToString()));
                    myDataReader2.Close();
                    
                    if (v_TypeSubid != DBNull.Value.ToString())
                    {
                        // Selects only a value that exists among the loaded items. It also sets
                        // hid_TypeSubid so that an unchanged submit still carries the stored
                        // sub-type.
                        for (int i=0;i<=ddl_TypeSubid.Items.Count-1;i++)
                        {
                            if (ddl_TypeSubid.Items[i].Value.ToString()==v_TypeSubid)
                            {
                                ddl_TypeSubid.SelectedValue=v_TypeSubid;
                                hid_TypeSubid.Value = v_TypeSubid;
                            }
                        }
                    }
                }
            }
            myDataReader.Close();
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string v_Subid = pub_Subid;

            string v_Nid = "0";
            if( Request.Params["Nid"] != null) v_Nid = myPub.ReplaceString(Request.Params["Nid"].ToString());

            string v_Title = myPub.ReplaceString(txt_Title.Text.ToString());
            string v_Typeid = myPub.ReplaceString(ddl_Typeid.SelectedValue.ToString()); 
            string v_TypeSubid = myPub.ReplaceString(hid_TypeSubid.Value.ToString());
            
            string v_Author = myPub.ReplaceString(txt_Author.Text.ToString()); 
            string v_NewFrom = myPub.ReplaceString(txt_NewFrom.Text.ToString()); 
            string v_TitleColor = myPub.ReplaceString(ddl_TitleColor.SelectedValue.ToString()); 

            // Defaults to 1 and drops to 0 when unchecked. Best and Hot default to 0 and rise to 1
            // when checked.
            string v_Flag = "1";
            if (chk_Flag.Checked==false ) {v_Flag="0";}

            string v_Best = "0";
            if (chk_Best.Checked==true ) {v_Best="1";}

            string v_Hot = "0";
            if (chk_Hot.Checked==true ) {v_Hot="1";}

            int v_TypeidValue, v_TypeSubidValue;
            // Both ids must parse as integers; otherwise the browser shows an alert and steps back
            // a page.
            if (!int.TryParse(v_Typeid, out v_TypeidValue) || !int.TryParse(v_TypeSubid, out v_TypeSubidValue))
            {
                Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
                return;
            }

            string v_TypeName="",v_Sql;
            // With Typeid 3 and TypeSubid 12, a row is returned only if Mid 12 has Parentid 3.
            // This rejects a sub-type that belongs to another parent.
            v_Sql = "Select TypeName From [bst_Information_Type] Where Parentid=" + v_TypeidValue.ToString() + " And Mid=" + v_TypeSubidValue.ToString();
            
            SqlDataReader myDataReader = ReaderSql.ReaderRow(v_Sql);
            // A null reader is treated as no matching pair and rejected with the same alert.
            if (myDataReader != null)
            {
                v_TypeName = myDataReader["TypeName"].ToString();
                myDataReader.Close();
            }
            else
            {
                Response.Write("<script>alert('请选择资讯类别');history.back(-1);</script>");
                return;
            }

            // The sub-type name read above is stored together with the ids. A return value of "0"
            // is treated as failure.
            string v_Error = myInfoDB.Information_Base_Update(v_Nid,v_Title,v_Typeid,v_TypeSubid,v_TypeName,v_Flag,v_Best,v_Hot,v_Author,v_NewFrom,v_TitleColor);

            //操作正常
            if (v_Error!="0")
            {
                //写入Content大字段	
                int v_NidValue;
                // A non-numeric Nid falls back to 0 for the content update.
                if (!int.TryParse(v_Nid, out v_NidValue)) v_NidValue = 0;
                // The content is written in its own statement, with each single quote doubled so
                // the text stays inside the SQL string literal.
                v_Sql = "Update [bst_Information_Base] Set Content='" + txt_Content.Text.ToString().Replace("'", "''") + "' Where Nid=" + v_NidValue.ToString();
                ReaderSql.UpdateData(v_Sql);

                // Build_Info runs for the saved record before the alert sends the browser to
                // Info_All.aspx.
                string v_HTML = myInfoDB.Build_Info(v_Nid);
                Response.Write("<script>alert('编辑成功！');location.href='Info_All.aspx';</script>");
            }
            else lbl_Error.Text = "<br>操作失败！请检测数据是否合法";
        }
    }
}
