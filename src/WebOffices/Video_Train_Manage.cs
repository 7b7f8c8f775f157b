namespace DranoVio.WebOffices
{
    using DranoVio.Components;
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Video_Train_Manage : Page
    {
        private Database database = new Database();
        private Publics publics = new Publics();
        private Offices offices = new Offices();
        protected Button btn_Delete;
        protected Button btn_DelPhoto;
        protected Button btn_Load;
        protected Button btn_Submit;
        protected HtmlInputButton btn_UpLoad;
        protected HtmlInputButton btn_UpPhoto;
        protected DropDownList ddl_VideoFlag;
        protected HtmlImage img_Photo;
        public string pub_VideoUrl;
        protected Panel pan_UnVideo;
        protected Panel pan_Video;
        protected RadioButtonList rbl_VideoState;
        protected RequiredFieldValidator rfv_PhotoUrl;
        protected RequiredFieldValidator rfv_VideoDate;
        protected RequiredFieldValidator rfv_VideoEndDate;
        protected RequiredFieldValidator rfv_VideoUrl;
        protected TextBox txt_PhotoUrl;
        protected TextBox txt_VideoDate;
        protected TextBox txt_VideoEndDate;
        protected TextBox txt_VideoUrl;

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            string str2;
            string result = "0";
            string str = "";
            string str3 = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                result = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                str = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                str3 = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            result = Convert.ToInt32(result).ToString();
            string str4 = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + result.ToString() + " And Username='" + str + "'";
            SqlDataReader reader = this.database.ReaderRow(str4);
            if (reader != null)
            {
                string str5 = reader["VideoUrl"].ToString();
                string str6 = reader["VideoPhotoUrl"].ToString();
                if ((str5.Length > 0) && (str5.IndexOfAny(new char[] { '/', '\\' }) < 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + str5)))
                {
                    File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + str5));
                }
                if ((str6.Length > 0) && (str6.IndexOfAny(new char[] { '/', '\\' }) < 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + str6)))
                {
                    File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + str6));
                }
            }
            if (reader != null)
            {
                reader.Close();
            }
            str2 = "Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + result.ToString() + " And Username='" + str + "'";
            this.database.UpdateData(str2);
            base.Response.Write("<script>alert('培训视频删除成功！');location.href='" + this.CheckPrevUrl(str3) + "';</script>");
        }

        protected void btn_Load_Click(object sender, EventArgs e)
        {
            string str2;
            string result = "0";
            string str = "";
            string str3 = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                result = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                str = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                str3 = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            string str4 = this.publics.ReplaceString(this.txt_VideoUrl.Text.ToString());
            string str5 = this.publics.ReplaceString(this.txt_PhotoUrl.Text.ToString());
            str2 = "Update [bst_Train_Account] Set VideoFlag=1,VideoUrl='" + str4 + "',VideoPhotoUrl='" + str5 + "',VideoDate=Getdate(),VideoDays=365 Where Traid='" + result.ToString() + "' And Username='" + str + "'";
            this.database.UpdateData(str2);
            base.Response.Write("<script>alert('培训视频上传成功！');location.href='" + this.CheckPrevUrl(str3) + "';</script>");
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string str2;
            string result = "0";
            string str = "";
            string str3 = base.Request.CurrentExecutionFilePath.ToString();
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                result = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                str = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            if (base.Request.Params["PrevUrl"] != null)
            {
                str3 = this.publics.ReplaceString(base.Request.Params["PrevUrl"].ToString());
            }
            string str4 = Convert.ToInt32(this.publics.ReplaceString(this.rbl_VideoState.SelectedValue.ToString())).ToString();
            string str5 = Convert.ToInt32(this.publics.ReplaceString(this.ddl_VideoFlag.SelectedValue.ToString())).ToString();
            string str6 = this.publics.ReplaceString(this.txt_VideoDate.Text.ToString());
            string str7 = this.publics.ReplaceString(this.txt_VideoEndDate.Text.ToString());
            if (Convert.ToDateTime(str6) >= Convert.ToDateTime(str7))
            {
                base.Response.Write("<script>alert('截止时间必须大于开通时间！');history.back(-1);</script>");
            }
            else
            {
                string str8 = (Convert.ToDateTime(str7) - Convert.ToDateTime(str6)).Days.ToString();
                str2 = "Update [bst_Train_Account] Set VideoFlag=" + str5 + ",VideoDate = '" + str6 + "',VideoDays=" + str8 + ",VideoState=" + str4 + " Where Traid='" + result.ToString() + "' And Username='" + str + "'";
                this.database.UpdateData(str2);
                base.Response.Write("<script>alert('操作成功！');location.href='" + this.CheckPrevUrl(str3) + "';</script>");
            }
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            this.CheckManageRight();
            if (!base.IsPostBack)
            {
                this.BindVideo();
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除该培训视频？');");
            }
        }

        private string CheckPrevUrl(string url)
        {
            int colon = url.IndexOf(':');
            int sep = url.IndexOfAny(new char[] { '/', '?', '#' });
            if (url.StartsWith("//") || (url.IndexOfAny(new char[] { '\'', '"', '<', '>', '\\', '\r', '\n' }) >= 0) || ((colon >= 0) && ((sep < 0) || (colon < sep))))
            {
                return base.Request.CurrentExecutionFilePath.ToString();
            }
            return url;
        }

        private void CheckManageRight()
        {
            if (((this.Session["SuperName"] != null) && (this.Session["SuperCode"] != null)) && (this.Session["SuperSet"] != null))
            {
                string superName = this.Session["SuperName"].ToString();
                string superCode = this.Session["SuperCode"].ToString();
                string superSet = this.Session["SuperSet"].ToString();
                if (this.offices.Security_Manage_Valid(superName, superCode))
                {
                    if (superSet.IndexOf("0700") < 0)
                    {
                        base.Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    this.Session.Abandon();
                    base.Response.Redirect("Login.aspx");
                }
            }
            else
            {
                this.Session.Abandon();
                base.Response.Redirect("Login.aspx");
            }
        }

        private void BindVideo()
        {
            string str;
            string traid = "0";
            string str3 = "";
            if ((base.Request.Params["Traid"] != null) && this.publics.IsNumeric(base.Request.Params["Traid"].ToString()))
            {
                traid = this.publics.ReplaceString(base.Request.Params["Traid"].ToString());
            }
            if (base.Request.Params["Username"] != null)
            {
                str3 = this.publics.ReplaceString(base.Request.Params["Username"].ToString());
            }
            str = "Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid='" + traid.ToString() + "' And Username='" + str3 + "'";
            SqlDataReader reader = this.database.ReaderRow(str);
            if (reader != null)
            {
                string str5 = reader["VideoFlag"].ToString();
                string str6 = reader["VideoUrl"].ToString();
                string str7 = reader["VideoPhotoUrl"].ToString();
                string str8 = reader["VideoDate"].ToString();
                string str9 = reader["VideoDays"].ToString();
                string str10 = reader["VideoState"].ToString();
                if (str6.Length > 0)
                {
                    this.pan_Video.Visible = true;
                    this.pan_UnVideo.Visible = false;
                    if ((str7.Length > 0) && File.Exists(base.Server.MapPath(@"../UploadFiles/Train/VideoPhotoFile/" + str7)))
                    {
                        this.img_Photo.Src = @"../UploadFiles/Train/VideoPhotoFile/" + str7;
                    }
                    this.pub_VideoUrl = str6;
                    this.rbl_VideoState.SelectedValue = str10;
                    this.ddl_VideoFlag.SelectedValue = str5;
                    this.txt_VideoDate.Text = Convert.ToDateTime(str8).ToShortDateString();
                    if (this.publics.IsNumeric(str9))
                    {
                        this.txt_VideoEndDate.Text = Convert.ToDateTime(str8).AddDays((double) Convert.ToInt32(str9)).ToShortDateString();
                    }
                    else
                    {
                        this.txt_VideoEndDate.Text = Convert.ToDateTime(str8).AddDays(365.0).ToShortDateString();
                    }
                }
                else
                {
                    this.pan_Video.Visible = false;
                    this.pan_UnVideo.Visible = true;
                }
            }
            if (reader != null)
            {
                reader.Close();
            }
        }
    }
}
