/*
 * Builds a public page that lists training-institution teachers and related links. On first load
 * it checks the site state and ends the response with the closing message if the site is off. It
 * then binds four DataLists from separate queries: recommended lessons, partner links, recommended
 * teachers with photos and the latest teachers. The lists are bound only on the first request.
 */
using System;
using System.Data;
using System.Data.SqlClient; 

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 

namespace DranoVio.Train
{
	/// <summary>
	/// 师资力量
	/// </summary>
	public class Teacher : System.Web.UI.Page
	{
		
		public string pub_WebName;
		public string pub_WebDomain;

		protected DataList lit_Lesson_Commend;
		protected DataList lit_Friend;
		protected DataList lit_TeacherList;
		protected DataList lit_Teacher_Commend;

		Components.Publics			 cmsPublic		 = new Components.Publics();
		Components.Database			 cmsDatabase	 = new Components.Database();
		Components.Systems           cmsSystem       = new Components.Systems();
		Components.TrainDB           Init            = new Components.TrainDB();

		#region 页面调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Site_Web();
				Lesson_List();
				Friend_List();
				Teacher_Commend();
				Teacher_List();
			}
		}
		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
			
			#region 基站参数
			private void Site_Web()
			{
				int         pid       =0;
				string      strSql    ="";
				Components.Systems cmsSystem  = new Components.Systems();
				// A closed site gets only its closing message; otherwise name and domain are set
				// for the markup.
				SqlDataReader   sdrSystem = cmsSystem.System_Parameter_Title(pid.ToString());
				if (sdrSystem!=null)
				{
					if (sdrSystem["WebState"].ToString()=="False")
					{
						Response.Write(sdrSystem["CloseInfo"].ToString());
						sdrSystem.Close();
						Response.End();
					}
					pub_WebName   =sdrSystem["WebName"].ToString();
					pub_WebDomain =sdrSystem["WebDomain"].ToString();
					sdrSystem.Close();
					
				}

			}
			#endregion

			#region 精品课程
			private void Lesson_List()
			{
				// The inner join keeps only lessons whose Traid has an account row; Flag=1 and
				// Comment=1 pick at most 20, newest update first, with names cut to 15 characters
				// by SQL Left.
				string strSql="Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l" +
							  " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid" +
							  " Where l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";
				DataView cmsDataView=cmsDatabase.ReaderDataView(strSql);
				lit_Lesson_Commend.DataSource     =cmsDataView;
				lit_Lesson_Commend.DataBind();
				// The view is disposed after DataBind, which has already built the list items from
				// it.
				cmsDataView.Dispose();
			}
			#endregion


			#region 合作伙伴
			private void Friend_List()
			{
				string strClassid    ="0";
				// Up to five links with Flag=1, Classid 0 and Style 0, with Subid taken from
				// strClassid (fixed at "0"), in OrderNum order.
				string strSql        ="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+strClassid+" Order By OrderNum Asc";
				DataView cmsDataView=cmsDatabase.ReaderDataView(strSql);
				lit_Friend.DataSource     =cmsDataView;
				lit_Friend.DataBind();
				cmsDataView.Dispose();
			}
			#endregion

			#region 师资力量头条
			private void Teacher_Commend()
			{
				// Only recommended teachers with a non-empty PhotoUrl appear, at most four;
				// Lessons and ResumeDesc are cut to 18 and 40 characters.
				string strSql="Select Top 4 t.Mid,t.Traid,t.RealName,Left(t.Lessons,18) As Lessons,Left(t.ResumeDesc,40) As ResumeDesc,t.PhotoUrl,t.UpdateDate From [bst_Train_Teacher] As t" +
							  " Inner Join [bst_Train_Account] As a On t.Traid=a.Traid" +
							  " Where t.Flag=1 And t.Comment=1 And t.PhotoUrl<>'' Order By t.UpdateDate Desc";
				DataView cmsDataView  =cmsDatabase.ReaderDataView(strSql);
				lit_Teacher_Commend.DataSource   =cmsDataView;
				lit_Teacher_Commend.DataBind();
				cmsDataView.Dispose();
				
			}
			#endregion

			#region 师资力量
			private void Teacher_List()
			{
				// The latest ten teachers with Flag=1 are joined to their institution for
				// TrainName; there is no Comment filter, so recommended teachers can appear here
				// too.
				string strSql        ="Select Top 10 t.Mid,t.Traid,a.TrainName,t.RealName,Left(t.Lessons,25) As Lessons,t.UpdateDate From [bst_Train_Teacher] As t" +
									   " Inner Join [bst_Train_Account] As a On t.Traid=a.Traid Where t.Flag=1 Order By t.UpdateDate Desc";
				DataView cmsDataView=cmsDatabase.ReaderDataView(strSql);
				lit_TeacherList.DataSource   =cmsDataView;
				lit_TeacherList.DataBind();
				cmsDataView.Dispose();
				
			}
			#endregion
		
		#endregion

	}
}
