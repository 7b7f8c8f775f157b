/*
 * Answers a popup query about whether a username or email is already taken by a
 * training-institution account. Type must be exactly "username" or "email" in lower case; any
 * other value runs no query and leaves the label unchanged. The answer is set on the label and
 * also written as an alert script that closes the window.
 */
using System;
using System.Web;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	/// <summary>
	/// 培训机构--注册检测
	/// </summary>
	public class Register_Check : System.Web.UI.Page
	{
		protected Label lbl_Message;

		Components.Publics cmsPublic     = new Components.Publics();
		Components.Database cmsDatabase  = new Components.Database();

		#region 页面调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack) Check_Account();
		}
		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		
			#region 检测用户名与邮件是否重复
			private void Check_Account()
			{
                string strSql        ="";
				string strParamType  ="";
				string strParamValue ="";
				// A missing parameter stays an empty string; both values go through ReplaceString
				// before being placed in the query text.
				if (Request.Params["Type"]!=null) strParamType=cmsPublic.ReplaceString(Request.Params["Type"].ToString());
				if (Request.Params["Value"]!=null) strParamValue=cmsPublic.ReplaceString(Request.Params["Value"].ToString());

                if (strParamType=="username")
                {
                    strSql="Select Traid From [bst_Train_Account] Where Username='"+strParamValue.ToString()+"'";
                    // ReaderFlag being true is read as "a row exists", so Value=alice with an
                    // existing alice account gives the taken message.
                    if (cmsDatabase.ReaderFlag(strSql)==true)
                    {
                        lbl_Message.Text="抱歉！该用户名已被其他用户使用";
						// Response.Write output comes before the rendered page markup, so the
						// alert fires as the popup loads.
						Response.Write("<script>alert('抱歉！该用户名已被其他用户使用');window.close();</script>");
                    }
                    else
                    {
                        lbl_Message.Text="恭喜！您可以使用该用户名";
						Response.Write("<script>alert('恭喜！您可以使用该用户名');window.close();</script>");
                    }
                }
                else if (strParamType=="email")
                {
                    strSql="Select Traid From [bst_Train_Account] Where Email='"+strParamValue.ToString()+"'";
                    if (cmsDatabase.ReaderFlag(strSql)==true)
                    {
                        lbl_Message.Text="抱歉！该邮箱地址已被其他用户使用";
						Response.Write("<script>alert('抱歉！该邮箱地址已被其他用户使用');window.close();</script>");
                    }
                    else
                    {
                        lbl_Message.Text="恭喜！您可以使用该邮箱地址";
						Response.Write("<script>alert('恭喜！您可以使用该邮箱地址');window.close();</script>");
                    }
                }
			}
			#endregion

		#endregion
		
		
	}
}
