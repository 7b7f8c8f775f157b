/*
 * Form page that publishes a new training lesson for the signed-in account and spends one unit of
 * that account's LessonNum quota. On the first GET, Page_Load checks the login and quota, reads
 * the site settings, fills the top-level place list and attaches two client scripts. Changing the
 * area calls XmlPost_LocusPlaceCity, and changing the city copies its value into
 * hid_LocusPlaceCity. On every request, a non-empty provinceid makes the page answer only with a
 * plain-text place list from Get_Xml_Data and end. Otherwise btn_Submit_Click cleans each field,
 * inserts the lesson and lowers the quota only when the insert returns an id other than "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Discuz.Forum;
using Discuz.Config;
using FreeTextBoxControls;

namespace DranoVio.c_Train
{
    public class Tra_Lesson_Publish : System.Web.UI.Page
    {
        #region 变量
        public String pub_WebName;
        public String pub_Subid;
        public String pub_WebDomain;

        protected TextBox txt_LessonName;
        protected DropDownList ddl_Property;
        protected RequiredFieldValidator rfv_Property;
        protected TextBox txt_BeginDate;
        protected TextBox txt_EndDate;
        protected DropDownList ddl_LocusPlaceArea;
        protected DropDownList ddl_LocusPlaceCity;
        protected RangeValidator rav_LocusPlaceArea;
        protected RangeValidator rav_LocusPlaceCity;
        protected TextBox txt_Address;
        protected TextBox txt_Price;
        protected TextBox txt_PictureUrl;
        protected TextBox txt_Objects;
        protected TextBox txt_Cause;
        protected TextBox txt_Content;
        protected TextBox txt_Memo;
        protected TextBox txt_Numbers;
        protected TextBox txt_Teacher;
        protected TextBox txt_Linkman;
        protected TextBox txt_Phone;
        protected TextBox txt_Email;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected RequiredFieldValidator rfv_LessonName;
        protected RequiredFieldValidator rfv_Price;
        protected RegularExpressionValidator rev_Price;
        protected RequiredFieldValidator rfv_Address;
        protected RequiredFieldValidator rfv_Objects;
        protected RequiredFieldValidator rfv_Cause;
        protected RequiredFieldValidator rfv_Content;
        protected RequiredFieldValidator rfv_BeginDate;
        protected RequiredFieldValidator rfv_EndDate;
        protected RequiredFieldValidator rfv_Numbers;
        protected RegularExpressionValidator rev_Numbers;
        protected RequiredFieldValidator rfv_Linkman;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected RegularExpressionValidator rev_Email;
        protected HtmlInputButton btn_UpPhoto;
        protected TextBox txt_Languages;
        protected HtmlInputHidden hid_LocusPlaceCity;

        DranoVio.Components.Publics Pub = new DranoVio.Components.Publics();
        DranoVio.Components.Database myDB = new DranoVio.Components.Database();
        DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();

        /// <summary>
        /// ViewState wins over the request value. When neither holds a non-empty value the result
        /// is "", and Page_Load tests for that.
        /// </summary>
        private String Provinceid
        {
            set { ViewState["provinceid"] = value; }
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                {
                    return ViewState["provinceid"].ToString();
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
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
			if(Session["Subid"]==null) { Response.Redirect("../Index.aspx"); return; }
			else pub_Subid=Session["Subid"].ToString();

            if (!Page.IsPostBack)
            {
                Check_Privage();
                Get_Web_Parameter();
                Get_Def_Value();

                ddl_LocusPlaceArea.Attributes.Add("onchange", "XmlPost_LocusPlaceCity(this);");
                ddl_LocusPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_LocusPlaceCity.value=this.options[this.selectedIndex].value;");
            }

            // Any request carrying a provinceid is cut short in Get_Xml_Data by Response.End, so
            // control events such as btn_Submit_Click never run for it.
            if (Provinceid != "")
            {
                Get_Xml_Data(Provinceid);
            }
            else
            {
                // The city list starts with only this placeholder, valued "1000". Its real options
                // arrive through the client script, which is why the chosen city is read from
                // hid_LocusPlaceCity.
                ddl_LocusPlaceCity.Items.Add(new ListItem("请选择", "1000"));
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        #region 取得默认值
        void Get_Def_Value()
        {
			// Parentid=0 selects the top-level places, shown in Orderid order as the area list.
			string strSQL="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
			DataView myView=new DataView();
			myView=myDB.ReaderDataView(strSQL);
			ddl_LocusPlaceArea.DataSource=myView;
			ddl_LocusPlaceArea.DataValueField="Pid";
			ddl_LocusPlaceArea.DataTextField="cnPlaceName";
			ddl_LocusPlaceArea.DataBind();
			myView.Dispose();
        }
        #endregion
        
        #region 取得权限
        void Check_Privage()
        {
            // All four session keys must exist; traSetting and traTerm are checked here but not
            // read later on this page.
            if (Session["Traid"] == null || Session["traUsername"] == null || Session["traSetting"] == null || Session["traTerm"] == null)
            {
                Response.Redirect("../c_Train/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }

            String Traid = Session["Traid"].ToString();

            String LessonNum = "0";
            // The account's LessonNum is the number of lessons it may still publish. A value of 0
            // or below sends the user to the error page, while a missing account row skips the
            // check.
            System.Data.SqlClient.SqlDataReader dr_User = myDB.ReaderRow("Select LessonNum From [bst_Train_Account] Where Traid=" + Traid.ToString());
            if (dr_User != null)
            {
                LessonNum = dr_User["LessonNum"].ToString();
                if (Convert.ToInt32(LessonNum) <= 0)
                {
                    Response.Redirect("../c_Public/Error.aspx?Param=6918&PrevUrl=../c_Train/UserCenter.aspx");
                }
                dr_User.Close();
            }
        }
        #endregion
		
		#region 取得网站首页标题
        void Get_Web_Parameter()
        {
            DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr_SysInfo = Systems.System_Parameter_Title(pub_Subid);
            if (dr_SysInfo != null)
            {
				if(dr_SysInfo["WebState"].ToString()=="False") { Response.Write(dr_SysInfo["CloseInfo"].ToString()); dr_SysInfo.Close(); Response.End(); return;}
                pub_WebName = dr_SysInfo["WebName"].ToString();
                pub_WebDomain = dr_SysInfo["WebDomain"].ToString();
                dr_SysInfo.Close();
            }
        }
		#endregion

        #region 载入XML数据
        void Get_Xml_Data(String p0)
        {
            String mySQL = "";
            int placeId;
            // Only a value that parses as an int is put into the query. Anything else yields an
            // empty response body.
            if (int.TryParse(p0, out placeId))
            {
                // Parentid-ascending order puts the chosen place (Parentid 0 at the top level)
                // before its children. Children then follow in Orderid order.
                String mySQLString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeId + " or Parentid=" + placeId + " Order By Parentid Asc,Orderid Asc";
                DataSet myDataSet = new DataSet();
                myDataSet = myDB.ReaderDataSet(mySQLString);
                int i;
                if (myDataSet.Tables[0].Rows.Count != 0)
                {
                    // Each row is prefixed with a comma and child names with "- ". For Pid 5 "A"
                    // with children 51 "B" and 52 "C" the text becomes ",5|A,51|- B,52|- C", and
                    // Substring(1) strips the leading comma.
                    mySQL = mySQL + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                    for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        mySQL = mySQL + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                    }
                    // With no rows this line is skipped and the body stays empty.
                    mySQL = mySQL.Substring(1);
                }
            }
            Response.Write(mySQL);
            // Ending here keeps the page markup out of the response, so the caller gets only the
            // pipe-and-comma list.
            Response.End();
        }
        #endregion

        #region 保存操作
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
            {
                Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            String Traid = Session["Traid"].ToString();
            String Username = Session["traUsername"].ToString();
            
            String Lessonname = Pub.ReplaceString(txt_LessonName.Text.ToString());
            String Property = Pub.ReplaceString(ddl_Property.SelectedValue.ToString());
            String Begindate = Pub.ReplaceString(txt_BeginDate.Text.ToString());
            String Enddate = Pub.ReplaceString(txt_EndDate.Text.ToString());
            String Pictureurl = Pub.ReplaceString(txt_PictureUrl.Text.ToString());
            // When Pub.UpFileTaken returns true, nothing is saved and the error label explains
            // why.
            if (Pub.UpFileTaken("bst_Train_Lesson", "PictureUrl", "Traid", Pictureurl, Traid))
            {
                lbl_Error.Text = "<br><br>图片文件名无效！";
                return;
            }
            // The stored place is "area-city", for example "5-51", taken from the area dropdown
            // and the hidden city field.
            String Locusplace = Pub.ReplaceString(ddl_LocusPlaceArea.SelectedValue.ToString() + "-" + hid_LocusPlaceCity.Value.ToString());
            String Address = Pub.ReplaceString(txt_Address.Text.ToString());
            String Price = Pub.ReplaceString(txt_Price.Text.ToString());
            // The four long text fields go through ReplaceRichString, while every other field uses
            // ReplaceString.
            String Objects = Pub.ReplaceRichString(txt_Objects.Text.ToString());
            String Cause = Pub.ReplaceRichString(txt_Cause.Text.ToString());
            String Content = Pub.ReplaceRichString(txt_Content.Text.ToString());
            String Memo = Pub.ReplaceRichString(txt_Memo.Text.ToString());
            String Numbers = Pub.ReplaceString(txt_Numbers.Text.ToString());
            String Languages = Pub.ReplaceString(txt_Languages.Text.ToString());
            String Teacher = Pub.ReplaceString(txt_Teacher.Text.ToString());
            String Linkman = Pub.ReplaceString(txt_Linkman.Text.ToString());
            String Phone = Pub.ReplaceString(txt_Phone.Text.ToString());
            String Email = Pub.ReplaceString(txt_Email.Text.ToString());
            
            String LessonID = Train.Train_Lesson_Add(Traid, Username, Lessonname, Property, Begindate, Enddate, 
                Pictureurl, Locusplace, Address, Price, Objects, Cause, Content, 
                Memo, Numbers, Languages, Teacher, Linkman, Phone, Email);
            
            // Train_Lesson_Add returns "0" on failure, so any other id counts as a saved lesson.
            if (LessonID != "0")
            {
                // The LessonNum>0 condition keeps the quota from dropping below zero. Quotes in
                // the username are doubled inside the SQL literal.
                myDB.UpdateData("Update [bst_Train_Account] Set LessonNum=LessonNum-1 Where Traid=" + Traid + " And Username='" + Username.Replace("'", "''") + "' And LessonNum>0");
                // A script alert confirms the save, then the browser goes to the lesson list.
                Response.Write("<script>alert('操作成功！');location.href='Tra_Lesson.aspx';</script>");
            }
            else
            {
                // The form stays as posted so the user can correct the fields and submit again.
                lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
            }
        }
        #endregion
    }
}
