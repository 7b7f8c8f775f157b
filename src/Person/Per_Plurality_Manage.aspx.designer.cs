namespace DranoVio.Person
{
    public partial class Per_Plurality_Manage
    {
        protected global::System.Web.UI.WebControls.Label lbl_Page;
        protected global::System.Web.UI.WebControls.HyperLink hyl_First;
        protected global::System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected global::System.Web.UI.WebControls.Label lbl_CutPage;
        protected global::System.Web.UI.WebControls.HyperLink hyl_Next;
        protected global::System.Web.UI.WebControls.HyperLink hyl_Last;
        protected global::System.Web.UI.WebControls.Button btn_Delete;
        protected global::System.Web.UI.WebControls.Button btn_Refresh;
        protected global::System.Web.UI.WebControls.Button btn_Publish;
        protected global::System.Web.UI.WebControls.Button btn_Open;
        protected global::System.Web.UI.WebControls.Button btn_Close;
        protected global::System.Web.UI.WebControls.DataList lit_JobList;
    }
}
