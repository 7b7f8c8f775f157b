namespace DranoVio.Train
{
    public partial class Tra_Video_UpPhoto
    {
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
        protected System.Web.UI.WebControls.CheckBox chk_PhotoKeep;
        protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
    }
}
