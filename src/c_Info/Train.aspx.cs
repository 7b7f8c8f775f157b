/*
 * Builds a channel front page under parent id 1003 for the channel in Session["Subid"], filled
 * once on the first request. Once Show_WebState_Title lets the page continue, Page_Load binds the
 * category drop-down, the hot, recommended and top lists, and up to five links. It also binds nine
 * DataLists, each showing the newest records of one fixed parent id through Information_ListNew.
 * Two ItemDataBound handlers shape rows as they bind: one cuts and strips content for the top
 * list, the other turns a time value into month.day text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// 资讯频道首页
	/// </summary>
	public class Train : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		public string pub_WebName;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1027;
		protected System.Web.UI.WebControls.DataList lit_Info_1028;
		protected System.Web.UI.WebControls.DataList lit_Info_1029;
		protected System.Web.UI.WebControls.DataList lit_Info_1030;
		protected System.Web.UI.WebControls.DataList lit_Info_1031;
		protected System.Web.UI.WebControls.DataList lit_Info_1032;
		protected System.Web.UI.WebControls.DataList lit_Info_1033;
		protected System.Web.UI.WebControls.DataList lit_Info_1034;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;
		InfoDB                 VelraNexInfo       = new InfoDB();
		Database               VelraNexDB         = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果为空,返回首页
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Every list below filters by this channel value, so it is read before any Show_
				// call.
				pub_Subid        = Session["Subid"].ToString();

				if (!Page.IsPostBack)
				{
					// Runs first, so a closed site ends the response before any list is queried.
					Show_WebState_Title();
					Show_TypeDdl();
					Show_ListHot();
					Show_ListBest();
					Show_Friendlink();
					Show_ListHotTop();
					Show_List_1027();
					Show_List_1028();
					Show_List_1029();
					Show_List_1030();
					Show_List_1031();
					Show_List_1032();
					Show_List_1033();
					Show_List_1034();
					Show_List_1044();
			}
		}
		}

		protected void Show_WebState_Title()
		{
			DranoVio.Components.Systems    EySystem = new DranoVio.Components.Systems();
			SqlDataReader          sdr      = EySystem.System_Parameter_Title(pub_Subid);
			if (sdr!=null)
			{
				// Fields are read without Read, so the reader must already be on a row. It is
				// closed before Response.End because End stops the request.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				pub_WebName            = sdr["WebName"].ToString();
				sdr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Show_TypeDdl:读取下拉列表项
		void Show_TypeDdl()
		{
			string sParentid = "1003";	//栏目ID
			string sSQL      = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+sParentid+" Order By Orderid Asc";
			SqlDataReader sdr	= VelraNexDB.ReaderRows(sSQL);
			// Items are appended, not cleared, so this runs only on the first request. Each item
			// shows TypeName with Mid as its value.
			while(sdr.Read())
			{
				ddl_Classid.Items.Add(new ListItem(sdr["TypeName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region Show_ListHot 读取热门资讯
		private void Show_ListHot()
		{	
			string sSubid      = pub_Subid;		//频道标志
			string sParentid   = "1003";			//栏目ID
			DataView objDV     = VelraNexInfo.Information_Hot(sParentid,sSubid);
			lit_Info_Hot.DataSource = objDV;
			lit_Info_Hot.DataBind();
			objDV.Dispose();
		}
		#endregion

		#region Show_ListBest 读取推荐资讯
		private void Show_ListBest()
		{	
			string sSubid      = pub_Subid;		//频道标志
			string sParentid   = "1003";			//栏目ID
			DataView objDV     = VelraNexInfo.Information_Best(sParentid,sSubid);
			lit_Info_Best.DataSource = objDV;
			lit_Info_Best.DataBind();
			objDV.Dispose();
		}
		#endregion

		#region 友情链接
		private void Show_Friendlink()
		{
			string sSQL  = "";
			string sSubid      = pub_Subid;		//频道标志
			long lSubid;
			// A Subid that is not a long becomes 0 before it goes into the SQL.
			if (!long.TryParse(sSubid, out lSubid))
				sSubid         = "0";
			// The query returns at most five links with names cut to 12 characters.
			sSQL        = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+sSubid+" Order By OrderNum Asc";
			DataView objDV           = VelraNexDB.ReaderDataView(sSQL);
			lit_Friend.DataSource    = objDV;
			lit_Friend.DataBind();
			objDV.Dispose();
		}
		#endregion

		#region Show_ListHotTop 读取热点
		private void Show_ListHotTop()
		{	
			string              sSubid         = pub_Subid;		//频道标志
			string              sClassid       = "1003";			//栏目ID
			// The top list uses the same parent id, 1003, as the rest of the page, passed in as
			// sClassid.
			DataView            objDV          = VelraNexInfo.Information_HotTop(sClassid,sSubid);
			lit_Info_HotTop.DataSource  = objDV;
			lit_Info_HotTop.DataBind();
			objDV.Dispose();
		}

		protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator rows carry no data item, so only Item and
			// AlternatingItem rows are shaped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label   lbl_Content        = (Label)e.Item.FindControl("lbl_Content");
				// The content is taken by position, from the fourth column of the bound row, so it
				// depends on the column order Information_HotTop returns. An empty value leaves
				// the label as the markup set it.
				string  sContent     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if (sContent.Length>0)
				{
					// Text over 100 characters is cut to 99 plus "...". For example, 150
					// characters become 102. The cut comes before tags and spaces are removed, so
					// the shown text may be shorter; a tag split by the cut is dropped.
					if(sContent.Length>100)
					{
						sContent = sContent.Substring(0,99);
						// For example, if the 99 kept characters end in "<a hre", the last '<'
						// lies past the last '>', so those six characters go before "..." is
						// added.
						if(sContent.LastIndexOf('<')>sContent.LastIndexOf('>'))
							sContent = sContent.Substring(0,sContent.LastIndexOf('<'));
						sContent = sContent+"...";
					}
					// Only these exact forms are removed, so "<BR>", "<br/>" or "<p class=x>"
					// stay. Every space goes, including the ones between words.
					sContent = sContent.Replace("\n", "");
					sContent = sContent.Replace(" ", "");
					sContent = sContent.Replace("<br>", "");
					sContent = sContent.Replace("<p>", "");
					sContent = sContent.Replace("</p>", "");
					lbl_Content.Text         = sContent;
				}
			}
		}
		#endregion

		#region 读取1044栏目最新资讯
		private void Show_List_1044()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1044";			//栏目ID
			// Shows the newest records of parent id 1044. Its rows are formatted by
			// Info_1044_ItemDataBound.
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1044.DataSource          = objDV;
			lit_Info_1044.DataBind();
			objDV.Dispose();
		}
		protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Update        = (Label)e.Item.FindControl("lbl_Update");
				string sAddtime     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The time comes from the fourth column and is shown without zero padding. For
				// example, month 3, day 7 gives "3.7", and month 12, day 25 gives "12.25".
				lbl_Update.Text         = Convert.ToDateTime(sAddtime).Month.ToString() + "." + Convert.ToDateTime(sAddtime).Day.ToString();
			}
		}
		#endregion

		#region 读取各栏目最新资讯
		/// <summary>
		/// Each method in this region binds one DataList to Information_ListNew for its own fixed
		/// parent id and the session channel. Each view is disposed after DataBind, once the list
		/// has read its rows.
		/// </summary>
		private void Show_List_1027()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1027";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1027.DataSource          = objDV;
			lit_Info_1027.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1028()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1028";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1028.DataSource          = objDV;
			lit_Info_1028.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1029()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1029";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1029.DataSource          = objDV;
			lit_Info_1029.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1030()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1030";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1030.DataSource          = objDV;
			lit_Info_1030.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1031()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1031";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1031.DataSource          = objDV;
			lit_Info_1031.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1032()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1032";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1032.DataSource          = objDV;
			lit_Info_1032.DataBind();
			objDV.Dispose();
		}

		private void Show_List_1033()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1033";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1033.DataSource          = objDV;
			lit_Info_1033.DataBind();
			objDV.Dispose();
		}

		/// <summary>
		/// Page_Load calls this last of the numbered lists, just before Show_List_1044.
		/// </summary>
		private void Show_List_1034()
		{
			string              sSubid         = pub_Subid;			//频道标志
			string              sParentid      = "1034";			//栏目ID
			DataView            objDV          = VelraNexInfo.Information_ListNew(sParentid,sSubid);
			lit_Info_1034.DataSource          = objDV;
			lit_Info_1034.DataBind();
			objDV.Dispose();
		}
		#endregion
	}
}
