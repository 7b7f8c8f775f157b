/*
 * Form on which the signed-in training account publishes a new lesson; each successful save uses
 * up one unit of its LessonNum quota. On first load it checks four session keys and a positive
 * quota, reads the site settings, fills the area dropdown with top-level places and attaches
 * change scripts to both place dropdowns. Any request carrying a provinceid, from view state or
 * the request, is answered by CityXmlResponse with a comma-separated id|name list, and the page
 * ends there. Submit cleans every field through Publics and rejects a picture name that
 * UpFileTaken flags. It then calls Train_Lesson_Add and, on any result other than "0", lowers
 * LessonNum and sends the browser to the lesson list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Lesson_Publish : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_LessonName;
		protected System.Web.UI.WebControls.DropDownList ddl_Property;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Property;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_EndDate;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusPlaceArea;
		protected System.Web.UI.WebControls.DropDownList ddl_LocusPlaceCity;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusPlaceArea;
		protected System.Web.UI.WebControls.RangeValidator rav_LocusPlaceCity;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_Price;
		protected System.Web.UI.WebControls.TextBox txt_PictureUrl;
		protected System.Web.UI.WebControls.TextBox txt_Objects;
		protected System.Web.UI.WebControls.TextBox txt_Cause;
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Numbers;
		protected System.Web.UI.WebControls.TextBox txt_Teacher;
		protected System.Web.UI.WebControls.TextBox txt_Linkman;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Price;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Price;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Address;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Objects;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Cause;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_EndDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Numbers;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Numbers;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Linkman;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Phone;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected System.Web.UI.WebControls.TextBox txt_Languages;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_LocusPlaceCity;

		Publics publics = new Publics();
		Database data = new Database();
		TrainDB traindb = new TrainDB();

		/// <summary>
		/// View state wins over the request value; Request's indexer searches the query string,
		/// form, cookies and server variables, and an empty value at either place counts as absent.
		/// </summary>
		private string p_provinceid
		{
			get
			{
				if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
				{
					return this.ViewState["provinceid"].ToString();
				}
				else
				{
					if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
					{
						return Request["provinceid"];
					}
					else
					{
						return "";
					}
				}
			}
			set
			{
				this.ViewState["provinceid"] = value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
                Validate_User();
                GetWeb_Information();
				GetPlace_Json();
				ddl_LocusPlaceArea.Attributes.Add("onchange","XmlPost_LocusPlaceCity(this);");
				// The city dropdown's choice is copied into hid_LocusPlaceCity on the client, and
				// btn_Submit_Click reads the hidden field rather than the dropdown.
				ddl_LocusPlaceCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
			}
			// Runs on postbacks too. A non-empty provinceid ends the request inside
			// CityXmlResponse; otherwise the placeholder item with value 1000 is added.
			if(p_provinceid != "")
				CityXmlResponse(p_provinceid);
			else
				ddl_LocusPlaceCity.Items.Add(new ListItem("请选择","1000"));
		}

        #region "【验证用户是否登录】"
        /// <summary>
        /// Unlike the list page, this also requires traSetting and traTerm in the session.
        /// </summary>
        void Validate_User()
        {
            //验证用户是否已登陆
            if ((Session["Traid"] == null) || (Session["traUsername"] == null) || (Session["traSetting"] == null) || (Session["traTerm"] == null))
                Response.Redirect("../Train/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            //验证用户发布课程数
            string Traid = Session["Traid"].ToString();
            string pubLessonNum = "0";
            // Traid goes through Convert.ToInt32, so a non-numeric session value throws instead of
            // being placed in the query.
            string Sql = "Select LessonNum From [bst_Train_Account] Where Traid=" + Convert.ToInt32(Traid).ToString();
            System.Data.SqlClient.SqlDataReader rstemp = data.ReaderRow(Sql);
            if (rstemp != null)
            {
                pubLessonNum = rstemp["LessonNum"].ToString();
                // A quota of zero or below redirects to the error page with Param 6918, which ends
                // the response before the reader is closed.
                if (Convert.ToInt32(pubLessonNum) <= 0)
                    Response.Redirect("../Public/Error.aspx?Param=6918&PrevUrl=../Train/UserCenter.aspx");
                rstemp.Close();
            }
        }
        #endregion

        #region "【读取系统网站设置信息】"
        void GetWeb_Information()
        {
            DranoVio.Components.Systems aspxrs = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader rst;

            int RecordID = 0;
            // Reads site parameter record 0, as the list page does; a closed site writes CloseInfo
            // and ends the response.
            rst = aspxrs.System_Parameter_Title(RecordID.ToString());
            if (rst != null)
            {
                if (rst["WebState"].ToString() == "False")
                {
                    Response.Write(rst["CloseInfo"].ToString());
                    rst.Close();
                    Response.End();
                }
                pub_WebName = rst["WebName"].ToString();
                pub_WebDomain = rst["WebDomain"].ToString();
                rst.Close();
            }
        }
        #endregion

		#region "【工作地点】"
		/// <summary>
		/// Binds top-level places (Parentid=0) in Orderid order, with Pid as the value and the
		/// place name as the text.
		/// </summary>
		void GetPlace_Json()
		{
			string Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			System.Data.DataView rst = new DataView();
            rst = data.ReaderDataView(Sql);
			ddl_LocusPlaceArea.DataSource = rst;
			ddl_LocusPlaceArea.DataValueField="Pid";
			ddl_LocusPlaceArea.DataTextField="cnPlaceName";//在ddl控件里要显示的是地区名称
			ddl_LocusPlaceArea.DataBind();//绑定数据
            rst.Dispose();
		}
		void CityXmlResponse(string p)
		{
			//输出所选地区及其下属城市
			string strRes = "";
			int ProvinceId;
			// A provinceid that is not an integer gets an empty body, and the response ends.
			if (!int.TryParse(p, out ProvinceId))
			{
				Response.Write(strRes);
				Response.End();
				return;
			}
			// Fetches the area itself plus its children. A top-level area has Parentid 0, so
			// ordering by Parentid puts it ahead of its cities.
			string Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ProvinceId.ToString() + " or Parentid=" + ProvinceId.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet dsProvince = new DataSet();
            dsProvince = data.ReaderDataSet(Sql);
			if ( dsProvince.Tables[0].Rows.Count != 0 ) 
			{
				// Builds the list with a leading comma that Substring(1) removes. Area 5 with
				// cities 12 and 13 gives "5|Area,12|- CityA,13|- CityB". With no rows the body
				// stays empty.
				strRes = strRes + "," + dsProvince.Tables[0].Rows[0][0] + "|" + dsProvince.Tables[0].Rows[0][1];
				for (int i = 1; i < dsProvince.Tables[0].Rows.Count; i++) 
				{
					strRes = strRes + "," + dsProvince.Tables[0].Rows[i][0] + "|- " + dsProvince.Tables[0].Rows[i][1];
				}
				strRes = strRes.Substring(1);
			}
			
			Response.Write(strRes);
			Response.End();
		}
		#endregion

		#region "【保存数据】"
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if ((Session["Traid"] == null) || (Session["traUsername"] == null)) 
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			string LessonName = publics.ReplaceString(txt_LessonName.Text.ToString());
			string Property = publics.ReplaceString(ddl_Property.SelectedValue.ToString());
			string BeginDate = publics.ReplaceString(txt_BeginDate.Text.ToString());
			string EndDate = publics.ReplaceString(txt_EndDate.Text.ToString());
			string PictureUrl = publics.ReplaceString(txt_PictureUrl.Text.ToString());
			// When UpFileTaken returns true for this picture name, column and Traid, an error is
			// shown and nothing is saved or charged.
			if (publics.UpFileTaken("bst_Train_Lesson", "PictureUrl", "Traid", PictureUrl, Traid))
			{
				lbl_Error.Text = "<br><br>图片文件名无效！";
				return;
			}
			// Stored as "areaId-cityId", for example "5-12", using the area dropdown value and the
			// hidden field the city script fills.
			string LocusPlace = publics.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString() + "-" + hid_LocusPlaceCity.Value.ToString());
			string Address = publics.ReplaceString(txt_Address.Text.ToString());
			string Price = publics.ReplaceString(txt_Price.Text.ToString());
			// The four long text fields go through ReplaceRichString; every other field goes
			// through ReplaceString.
			string Objects = publics.ReplaceRichString(txt_Objects.Text.ToString());
			string Cause = publics.ReplaceRichString(txt_Cause.Text.ToString());
			string Content = publics.ReplaceRichString(txt_Content.Text.ToString());
			string Memo = publics.ReplaceRichString(txt_Memo.Text.ToString());
			string Numbers = publics.ReplaceString(txt_Numbers.Text.ToString());
			string Languages = publics.ReplaceString(txt_Languages.Text.ToString());
			string Teacher = publics.ReplaceString(txt_Teacher.Text.ToString());
			string Linkman = publics.ReplaceString(txt_Linkman.Text.ToString());
			string Phone = publics.ReplaceString(txt_Phone.Text.ToString());
			string Email = publics.ReplaceString(txt_Email.Text.ToString());

			string strResult = traindb.Train_Lesson_Add(Traid,Username,
				LessonName,
				Property,
				BeginDate,
				EndDate,
				PictureUrl,
				LocusPlace,
				Address,
				Price,
				Objects,
				Cause,
				Content,
				Memo,
				Numbers,
				Languages,
				Teacher,
				Linkman,
				Phone,
				Email);
			// Train_Lesson_Add signals failure with "0"; any other result counts as a saved
			// lesson.
			if (strResult != "0")
			{
                string Sql;
                // The LessonNum>0 condition keeps the quota from going below zero. Single quotes
                // in the user name are doubled before they go into the SQL text.
                Sql = "Update [bst_Train_Account] Set LessonNum=LessonNum-1 Where Traid=" + Convert.ToInt32(Traid).ToString() + " And Username='" + Username.Replace("'", "''") + "' And LessonNum>0";
                data.UpdateData(Sql);
				// The script shows an alert and then loads Tra_Lesson.aspx in the browser, while
				// the current page still renders behind it.
				Response.Write("<script>alert('操作成功！');location.href='Tra_Lesson.aspx';</script>");
			}
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion
	}
}
