namespace DranoVio.Train
{
    public partial class Train_List
    {
        protected System.Web.UI.WebControls.DataList lit_Train_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_TrainList;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
    }
}
