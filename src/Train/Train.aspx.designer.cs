namespace DranoVio.Train
{
    public partial class Train
    {
        protected System.Web.UI.WebControls.DataList lit_Train_Commend;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_TrainList;
        protected System.Web.UI.WebControls.DataList lit_AdsList_770;
    }
}
