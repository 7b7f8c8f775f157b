/*
 * Edits one training organization's profile. On first load it fills the year, month and area
 * lists, reads the account named by the Traid and Username parameters, and pre-selects the stored
 * values. A request carrying provinceid gets a plain text list of that area and its child places
 * instead, and the page ends there. On submit, an email already held by another username is
 * rejected; otherwise every field is saved through trainDB, and a result of "1" returns the user
 * to PrevUrl. The city value travels in hid_LocusCity, which client script and the load step keep
 * in step.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DranoVio.c_WOffices
{
	public class Train_Update : System.Web.UI.Page 
	{
        protected TextBox                        txt_TrainName;
        protected RequiredFieldValidator         rfv_TrainName;
        protected DropDownList                   ddl_Property;
        protected RequiredFieldValidator         rfv_Property;
        protected DropDownList                   ddl_ExistYear;
        protected DropDownList                   ddl_ExistMonth;
        protected RequiredFieldValidator         rfv_ExistYear;
        protected RequiredFieldValidator         rfv_ExistMonth;
        protected DropDownList                   ddl_LocusArea;
        protected DropDownList                   ddl_LocusCity;
        protected RangeValidator                 rav_LocusArea;
        protected TextBox                        txt_TrainDesc;
        protected RequiredFieldValidator         rfv_TrainDesc;
        protected TextBox                        txt_Linkman;
        protected RequiredFieldValidator         rfv_Linkman;
        protected TextBox                        txt_Phone;
        protected RequiredFieldValidator         rfv_Phone;
        protected RegularExpressionValidator     rev_Phone;
        protected TextBox                        txt_Fax;
        protected TextBox                        txt_Email;
        protected RequiredFieldValidator         rfv_Email;
        protected RegularExpressionValidator     rev_Email;
        protected TextBox                        txt_Website;
        protected TextBox                        txt_Postcode;
        protected RequiredFieldValidator         rfv_Postcode;
        protected RegularExpressionValidator     rev_PostCode;
        protected TextBox                        txt_Address;
        protected RequiredFieldValidator         rfv_Address;
        protected Button                         btn_Submit;
        protected Label                          lbl_Error;
        /// <summary>
        /// Carries the chosen city to the server. The city list's onchange copies its value here,
        /// Train_Dataload seeds it with the stored city, and btn_Submit_Click reads the city from
        /// this field rather than from ddl_LocusCity.
        /// </summary>
        protected HtmlInputHidden                hid_LocusCity;

        /// <summary>
        /// A new set of helper components is created with each page instance; the methods below
        /// call them for IsNumeric, the login check and database reads and writes.
        /// </summary>
        DranoVio.Components.Publics             publics = new DranoVio.Components.Publics();
        DranoVio.Components.Offices             offices = new DranoVio.Components.Offices();
        DranoVio.Components.Database            database = new DranoVio.Components.Database();
        DranoVio.Components.Systems             systems = new DranoVio.Components.Systems();
        DranoVio.Components.TrainDB             trainDB = new DranoVio.Components.TrainDB();

        /// <summary>
        /// Session Subid of the signed-in user, copied on every load after the null check.
        /// </summary>
        public string pub_Subid;

        /// <summary>
        /// Area id for the city-list request. ViewState takes priority over the request value, and
        /// an empty result means a normal page request.
        /// </summary>
        private string Provinceid
        {
                get
                {
                        // -------------------------------------------
                        // 取本页传递参数
                        // -------------------------------------------
                        if ( ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "" )
                        {
                                return ViewState["provinceid"].ToString();
                        }
                        else if ( Request["provinceid"] != null && Request["provinceid"].ToString() != "" )
                        {
                                return Request["provinceid"];
                        }
                        else return "";
                }
                set { ViewState["provinceid"] = value; }
        }		

		/// <summary>
		/// Order matters here. The session and login checks redirect before anything else runs. The
		/// lists are filled only on first load, so postbacks keep their ViewState items. A
		/// provinceid request is answered before Train_Dataload can touch the controls.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
        {
            // 验证是否正确登录
            if ( Session["Subid"] == null ) Response.Redirect("Login.aspx");
            // Response.Redirect with one argument ends the response, so this line never runs with
            // a null Subid.
            pub_Subid = Session["Subid"].ToString();

            // 验证是否正确登录
            CheckLogin();

            // 如果是页面第一次被加载，那么将加载验证字段
            if ( Page.IsPostBack == false ) 
            { 

                // 加载成立时间
                Existdate_Load();

                // 加载所属地区
                Province_Load();
                // A change of area hands the select element to the client function
                // XmlPost_LocusCity; a change of city writes the chosen value into hid_LocusCity
                // so it reaches the server.
                ddl_LocusArea.Attributes.Add("onchange","XmlPost_LocusCity(this);");
                ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
            }

            // With provinceid set, Update_Provinceid writes the place list and ends the response,
            // so the rest of this method and the normal page output are skipped.
            if ( Provinceid != "" )
            { 
                Update_Provinceid(Provinceid); 
            }
            else ddl_LocusCity.Items.Add(new ListItem("请选择","1000"));

            // 加载会员信息
            if (!Page.IsPostBack) Train_Dataload();
        }

        /// <summary>
        /// Needs both SuperName and Subid in session and asks offices.System_Subweb_Valid to accept
        /// the pair; a missing value or a refusal redirects to Login.aspx.
        /// </summary>
        private void CheckLogin()
        {
            if ( Session["SuperName"] != null && Session["Subid"] != null )
            {
                // 取出服务中心登录用户
                string pub_Admin_Super = Session["SuperName"].ToString();
                string pub_Subweb_Admin = Session["Subid"].ToString();

                // 验证登录用户身份是否合法
                if ( !offices.System_Subweb_Valid(pub_Admin_Super,pub_Subweb_Admin) )
                {
		            Response.Redirect("Login.aspx");
                }
            }
            else Response.Redirect("Login.aspx");

        }		

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // Wires Page_Load to the Load event before the base class runs its own init.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 加载会员信息
        /********************************************************/
        //　函数名：Train_Dataload
        //　作　用：将培训机构的资料加载到页面上 
        //　参　数：无
        //　返回值：无
        /********************************************************/
        private void Train_Dataload()
        {
            // Traid stays "0" unless the parameter is numeric, and Username is empty when absent.
            // Both go to trainDB.Train_Account_Basic, and only the first row it returns is used;
            // with no row, no control is filled.
            string ls_Traid = "0";
            string ls_UserName = "";
            string ls_Tsql;

            // 取出传递参数
            if ( Request.Params["Traid"] != null && publics.IsNumeric(Request.Params["Traid"].ToString()) == true ) 
                                            ls_Traid = publics.ReplaceString(Request.Params["Traid"].ToString());
            if ( Request.Params["Username"] != null )       ls_UserName = publics.ReplaceString(Request.Params["Username"].ToString());

            SqlDataReader objReader = trainDB.Train_Account_Basic(ls_Traid,ls_UserName);

            if ( objReader.Read() ) 
            { 
                // 基本资料
                txt_TrainName.Text = objReader["TrainName"].ToString();			            
                txt_Email.Text = objReader["Email"].ToString();	

                // 机构简介
                txt_TrainDesc.Text = objReader["TrainDesc"].ToString();

                // 联系方式
                txt_Linkman.Text = objReader["Linkman"].ToString();			        
                txt_Phone.Text = objReader["Phone"].ToString();			        
                txt_Fax.Text = objReader["Fax"].ToString();			        
                txt_Postcode.Text = objReader["Postcode"].ToString();			        
                txt_Website.Text = objReader["Website"].ToString();			        
                txt_Address.Text = objReader["Address"].ToString();			        

                string ls_TmpProperty = objReader["Property"].ToString();
                
                // A null column (matching DBNull.Value.ToString()) or "0" leaves the dropdown at
                // its default. Any other stored value has to be one of the ddl_Property items.
                if (ls_TmpProperty != System.DBNull.Value.ToString() && ls_TmpProperty != "0")
                {                
			        ddl_Property.SelectedValue = ls_TmpProperty;
                }	
                
                string ls_TmpExistDate = objReader["ExistDate"].ToString();
                if (ls_TmpExistDate != System.DBNull.Value.ToString())
                {                
                    // The date is expected as year and month joined by '-', the form
                    // btn_Submit_Click saves. The month part has to match an item "1" to "12" with
                    // no leading zero, and the year part one of the years from Existdate_Load.
                    string[] lsarr_Tmp = ls_TmpExistDate.Split('-');
			        ddl_ExistYear.SelectedValue = lsarr_Tmp[0].ToString();	
			        ddl_ExistMonth.SelectedValue = lsarr_Tmp[1].ToString();	
                }

                string ls_TmpLocusArea = objReader["LocusArea"].ToString();
                string ls_TmpLocusCity = objReader["LocusCity"].ToString();
                
                if (ls_TmpLocusArea != System.DBNull.Value.ToString())
                {                
			        ddl_LocusArea.SelectedValue = ls_TmpLocusArea;
                    // The city list is rebuilt from the stored area in the same shape
                    // Update_Provinceid sends: the area itself unprefixed, its children prefixed
                    // with "- ".
                    ddl_LocusCity.Items.Clear();

                    // Rows are the area (Pid equals it) plus its children (Parentid equals it),
                    // sorted by Pid and then by Orderid.
                    ls_Tsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ls_TmpLocusArea + " or Parentid=" + ls_TmpLocusArea + " Order By Pid Asc,Orderid Asc";
                
                    SqlDataReader objReader_Tmp = database.ReaderRows(ls_Tsql);
                    while ( objReader_Tmp.Read() )
                    {
                        if (ls_TmpLocusArea == objReader_Tmp["Pid"].ToString())
                        {
                            ddl_LocusCity.Items.Add(new ListItem(objReader_Tmp["cnPlaceName"].ToString(),objReader_Tmp["Pid"].ToString()));
                        }
                        else ddl_LocusCity.Items.Add(new ListItem("- " + objReader_Tmp["cnPlaceName"].ToString(),objReader_Tmp["Pid"].ToString()));
                    }
                    objReader_Tmp.Close();

                    // A stored city is selected only when it is among the rebuilt items.
                    // hid_LocusCity gets the same value, so a submit that never touches the city
                    // list still saves it.
                    if (ls_TmpLocusCity != System.DBNull.Value.ToString())
                    {                
                        for (int tmpi=0;tmpi<ddl_LocusCity.Items.Count;tmpi++)
                        {
                            if ( ddl_LocusCity.Items[tmpi].Value.ToString() == ls_TmpLocusCity)
                            {
			                    ddl_LocusCity.SelectedValue = ls_TmpLocusCity;
		                        hid_LocusCity.Value = ls_TmpLocusCity;
                            }
                        }	
                    }
                }
            }
            // The outer reader is closed whether or not a row was read.
            objReader.Close();
        }
        #endregion

        #region 加载成立时间
        /********************************************************/
        //　函数名：Existdate_Load
        //　作　用：加载成立时间
        //　参　数：无
        //　返回值：无
        /********************************************************/
        private void Existdate_Load()
        {
            int i;
            int tmpStartDate=1900;
            // Years run from next year down to 1900, newest first: with the clock at year Y that
            // gives Y-1898 items, with Y+1 at the top. Months are "1" to "12" without padding,
            // which the saved date format relies on.
            int tmpEndDate=System.Convert.ToInt32(System.DateTime.Now.Year.ToString())+1;

            for (i = tmpEndDate ; i >= tmpStartDate; i--) 
            {
				ddl_ExistYear.Items.Add(new ListItem(i.ToString(),i.ToString()));	
            }

            for (i = 1 ; i <= 12; i++) 
            {
				ddl_ExistMonth.Items.Add(new ListItem(i.ToString(),i.ToString()));	
            }
        }
        #endregion

        #region 加载省份
        /********************************************************/
        //　函数名：Province_Load
        //　作　用：加载省份
        //　参　数：无
        //　返回值：无
        /********************************************************/
        private void Province_Load()
        {
            string ls_Tsql;
            
            // Top-level places (Parentid=0) fill the area list in Orderid order, with Pid as the
            // value and cnPlaceName as the text. This runs on first load only, and postbacks keep
            // the bound items through ViewState.
            ls_Tsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";

            DataView mypagedDv = new DataView();
            mypagedDv = database.ReaderDataView(ls_Tsql);

            ddl_LocusArea.DataSource= mypagedDv ;
            ddl_LocusArea.DataValueField = "Pid";
            ddl_LocusArea.DataTextField = "cnPlaceName";
            ddl_LocusArea.DataBind();

            mypagedDv.Dispose();
        }
        #endregion

        #region Update_Provinceid
        /********************************************************/
        //　函数名：Update_Provinceid
        //　作　用：获取选中地区
        //　参　数：pub_Prov:地区编号
        //　返回值：无
        /********************************************************/
        private void Update_Provinceid(string pub_Prov) 
        { 
            // Answers the provinceid request with plain text instead of the page. Each place
            // becomes "Pid|name", entries are joined by commas, and every entry after the first
            // gets "- " before its name.
            string ls_Places = "";
            string ls_Tsql = "";

            // A non-numeric id is replaced by -1 before it is put into the query text.
            if ( !publics.IsNumeric(pub_Prov) ) pub_Prov = "-1";

            // Sorting by Parentid puts a top-level area (Parentid 0, as Province_Load lists them)
            // ahead of its children, which is why only row 0 goes without the dash.
            ls_Tsql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + pub_Prov + " or Parentid=" + pub_Prov + " Order By Parentid Asc,Orderid Asc";

			DataSet objDataSet = new DataSet();
			objDataSet = database.ReaderDataSet(ls_Tsql);

			if ( objDataSet.Tables[0].Rows.Count != 0 ) 
			{
                // Example: rows (10,A), (11,B), (12,C) build ",10|A,11|- B,12|- C", and
                // Substring(1) drops the leading comma to give "10|A,11|- B,12|- C". With no rows
                // the output is empty.
                ls_Places  = ls_Places + "," + objDataSet.Tables[0].Rows[0][0].ToString() + "|" + objDataSet.Tables[0].Rows[0][1].ToString(); 
				for (int i=1;i<objDataSet.Tables[0].Rows.Count;i++) 
                { 
                    ls_Places  = ls_Places + "," + objDataSet.Tables[0].Rows[i][0].ToString() + "|- " + objDataSet.Tables[0].Rows[i][1].ToString(); 
                }
			    ls_Places  = ls_Places.Substring(1);
			}

            Response.Write(ls_Places);
            // Response.End stops the request here, so no page markup follows the list.
            Response.End();
        }
        #endregion

        #region 基本资料设置
        /********************************************************/
        //　作　用：基本资料设置
        /********************************************************/
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Traid falls back to "0" unless the parameter is numeric. PrevUrl defaults to this
			// page's own path and is replaced only when Publics.IsPlainLocalUrl accepts the passed
			// value; the success alert navigates to that URL.
			string ls_Traid = "0";
			string ls_Username = "";
            string ls_Result;
			
			string ls_Tsql,ls_PrevUrl;

            // 取出传递参考
            ls_PrevUrl = Request.CurrentExecutionFilePath.ToString();
            if ( Request.Params["Traid"] != null ) 
            {
                if ( publics.IsNumeric(Request.Params["Traid"].ToString()) == true )
                {
				    ls_Traid = publics.ReplaceString(Request.Params["Traid"].ToString());
                }
            }
            if ( Request.Params["Username"] != null ) ls_Username = publics.ReplaceString(Request.Params["Username"].ToString());
            if ( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()) )  ls_PrevUrl = publics.ReplaceString(Request.Params["PrevUrl"].ToString());

			// 基本资料
			string ls_TrainName = publics.ReplaceString(txt_TrainName.Text.ToString());
			string ls_Email = publics.ReplaceString(txt_Email.Text.ToString()); 

            // 基本信息
			string ls_Property = publics.ReplaceString(ddl_Property.SelectedValue.ToString()); 
            string ls_LocusArea = publics.ReplaceString(ddl_LocusArea.SelectedValue.ToString()); 
            // The city comes from hid_LocusCity, not ddl_LocusCity, so the value picked in the
            // browser or seeded by Train_Dataload is what gets saved.
            string ls_LocusCity = publics.ReplaceString(hid_LocusCity.Value.ToString()); 
            // Filled below as year and month joined by '-': year item Y and month "7" give "Y-7",
            // the form Train_Dataload splits on '-'.
            string ls_ExistDate;	
            
            // 培训简介
			string ls_TrainDesc = publics.ReplaceRichString(txt_TrainDesc.Text.ToString()); 

			// 联系方式
			string ls_Linkman = publics.ReplaceString(txt_Linkman.Text.ToString()); 
			string ls_Phone = publics.ReplaceString(txt_Phone.Text.ToString());
			string ls_Fax = publics.ReplaceString(txt_Fax.Text.ToString());
			string ls_Postcode = publics.ReplaceString(txt_Postcode.Text.ToString());
			string ls_Website = publics.ReplaceString(txt_Website.Text.ToString());
			string ls_Address = publics.ReplaceString(txt_Address.Text.ToString()); 

            // 成立日期
            ls_ExistDate = publics.ReplaceString(ddl_ExistYear.SelectedValue.ToString()+ "-" + ddl_ExistMonth.SelectedValue.ToString());

			// Looks for the same email under any other Username. A match stops the save with an
			// alert that goes back a page, so this page does not save an email held by another
			// username.
			ls_Tsql = "Select Email From [bst_Train_Account] Where Username<>'" + ls_Username.ToString() + "' And Email='" + ls_Email.ToString() + "'";

			if (database.ReaderFlag(ls_Tsql))
			{
	            Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
			}
			else 
			{
                // 更新基本资料
                ls_Result = trainDB.Train_Account_BasicUpdate(ls_Traid,ls_Username,ls_TrainName,ls_Email,ls_Property,ls_LocusArea,ls_LocusCity,ls_ExistDate,ls_TrainDesc,ls_Linkman,ls_Phone,ls_Fax,ls_Postcode,ls_Website,ls_Address);

                // Train_Account_BasicUpdate reports success as "1". On success an alert shows and
                // the browser moves to ls_PrevUrl; any other result leaves the form in place with
                // lbl_Error set.
                if (ls_Result == "1")
                {
		            Response.Write("<script>alert('操作成功！');location.href='" + ls_PrevUrl + "';</script>");
                }
                else lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准" ;
            }
		}
        #endregion

	}
}
