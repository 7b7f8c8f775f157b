namespace DranoVio.Train
{
    public partial class Tra_Video_Upload
    {
        protected System.Web.UI.WebControls.TextBox txt_VideoUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoUrl;
        protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
    }
}
