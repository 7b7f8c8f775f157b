/*
 * Builds English HTML fragments for three résumé sections: project items, certificates and
 * additional notes. Each method works the same way. It opens a reader through the matching
 * Person_Browse_*_Read call, passing the person id, the résumé id and "2". It then walks the rows
 * and appends HTML-encoded values to one string of table markup, closes the reader and returns the
 * string. With no rows, the items and addons methods return an empty string, while the certificate
 * method still returns a table holding only its header row.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Components
{
	/// <summary>
	/// 简历数据库操作类
	/// </summary>
	public partial class ResumeDB : System.Web.UI.Page
	{
		#region 个人/简历 工作经验／证书／其它 情况显示
		//工作经验
		public string Reader_EnItem(string Perid,string Resid)
		{
			// StrView collects one bordered table per project row, each followed by a spacer
			// table.
			string StrView="";
			string BeginYear,BeginMonth,EndYear,EndMonth,strDate,Software,Hardware,ToolName,ItemDesc,BurdenDesc;
			System.Data.SqlClient.SqlDataReader cRead;
            cRead = Person_Browse_Item_Read(Perid, Resid, "2");
			// The Software, Hardware and Tools rows are written only when the encoded value is
			// non-empty, so a project shows only the fields it has.
			while (cRead.Read())
			{	// 显示列表   
				BeginYear=cRead["BeginYear"].ToString();
				BeginMonth=cRead["BeginMonth"].ToString();
				EndYear=cRead["EndYear"].ToString();
				EndMonth=cRead["EndMonth"].ToString();
				Software=System.Web.HttpUtility.HtmlEncode(cRead["Software"].ToString());
				Hardware=System.Web.HttpUtility.HtmlEncode(cRead["Hardware"].ToString());
				ToolName=System.Web.HttpUtility.HtmlEncode(cRead["ToolName"].ToString());
				ItemDesc=System.Web.HttpUtility.HtmlEncode(cRead["ItemDesc"].ToString());
				BurdenDesc=System.Web.HttpUtility.HtmlEncode(cRead["BurdenDesc"].ToString());
                
				// EndYear "0" marks an ongoing project. For example, 2005, 3, 0 gives "2005/3 -
				// Present", while 2005, 3, 2007, 6 gives "2005/3 - 2007/6".
				strDate=BeginYear+"/"+BeginMonth+" - ";
				if (EndYear=="0") strDate+="Present";
				else strDate=strDate+EndYear+"/"+EndMonth+"";
			
                StrView += "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>"; 
                // strDate is built from raw year and month values, so it is encoded here at output
                // time.
                StrView += "<tr bgcolor=#f3f3f3><td>Project Name:</td><td width=86%><b>" + System.Web.HttpUtility.HtmlEncode(cRead["ItemName"].ToString()) + "</b> ( " + System.Web.HttpUtility.HtmlEncode(strDate) + " )</td></tr>";
				if (Software.Length>0)
                    StrView +="<tr bgcolor=#FFFFFF><td width=14%>Software:</td><td width=86%>" + Software + "</td></tr>";
				if (Hardware.Length>0)
                    StrView +="<tr bgcolor=#FFFFFF><td width=14%>Hardware:</td><td>" + Hardware + "</td></tr>";
				if (ToolName.Length>0)
                    StrView +="<tr bgcolor=#FFFFFF><td width=14%>Tools:</td><td>" + ToolName + "</td></tr>";
                
                if (ItemDesc.Length > 0)
				{
					// These replacements run after HtmlEncode, so the inserted <br> and &nbsp;
					// stay as markup. Spaces become &nbsp; so that runs of spaces in the stored
					// text keep their width.
					ItemDesc=ItemDesc.Replace("\n","<br>");
					ItemDesc=ItemDesc.Replace(" ","&nbsp;");
                    StrView += "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td>" + ItemDesc + "</td></tr>";
				}
                if (BurdenDesc.Length > 0)
                {
                    BurdenDesc = BurdenDesc.Replace("\n", "<br>");
                    BurdenDesc = BurdenDesc.Replace(" ", "&nbsp;");
                    StrView += "<tr bgcolor=#FFFFFF><td width=14%>Responsibility:</td><td>" + BurdenDesc + "</td></tr>";
                }
                StrView += "</table>";
                // This 5-pixel spacer table separates consecutive project blocks.
                StrView += "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                StrView += "<TR><TD height=5></TD></TR>";
                StrView += "</table>";
            }
			cRead.Close();
			return StrView;
		}
		//证书列表
		public string Reader_EnCert(string Perid,string Resid)
		{
			string StrView="";
            // The header row is written before any row is read, so an empty result still renders a
            // titled table.
            StrView = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			StrView += "<tr bgcolor=#f3f3f3>";
            StrView += "<td width=65%>Certification</td><td width=15%>Date Obtained</td><td bgcolor=#f3f3f3>Score</td>";
            StrView += "</tr>";
			
			string ObtainYear,ObtainMonth,strDate,CertType,CertSub,CertName;
			System.Data.SqlClient.SqlDataReader cRead;
            cRead = Person_Browse_Certificate_Read(Perid, Resid, "2");
			while (cRead.Read())
			{	// 显示列表 
				ObtainYear=cRead["ObtainYear"].ToString();
				ObtainMonth=cRead["ObtainMonth"].ToString();
				CertType=cRead["CertType"].ToString();
				CertSub=cRead["CertSub"].ToString();
				// strDate takes the form year/month, for example "2010/4". Unlike the project
				// dates, it has no open-ended case.
				strDate=ObtainYear+"/"+ObtainMonth+"";
				//取证书名称
				if (cRead["CertName"].ToString().Length>0)
					CertName=cRead["CertName"].ToString();
				else
                    CertName = V_sysfun.System_Certificate_Read(CertType, CertSub, "2");
				
				// CertName is the row's own free-text name when one is present; otherwise it is
				// looked up through V_sysfun.System_Certificate_Read from CertType and CertSub.
				// Both paths are encoded in the next line.
				StrView +="<tr bgcolor=#FFFFFF>";
				StrView+="<td width=65%>"+System.Web.HttpUtility.HtmlEncode(CertName)+"</td>";
				StrView+="<td width=15%>"+System.Web.HttpUtility.HtmlEncode(strDate)+"</td>";
				// The row's Grade value fills the Score column.
				StrView+="<td>"+System.Web.HttpUtility.HtmlEncode(cRead["Grade"].ToString())+"</td>";
				StrView+="</tr>";
			}
			cRead.Close();

			StrView +="</table>";
			return StrView;
		}
		//其它情况显示列表
		public string Reader_EnAddons(string Perid,string Resid)
		{
			string StrView="";
			string TopicName,strAddons;
			System.Data.SqlClient.SqlDataReader cRead;
            cRead = Person_Browse_Addons_Read(Perid, Resid, "2");
			while (cRead.Read())
			{	// 显示列表              
				// The text is encoded before the newline and space replacements, so only the
				// inserted <br> and &nbsp; reach the page as markup.
				strAddons=System.Web.HttpUtility.HtmlEncode(cRead["AddonsDesc"].ToString());
                // The label comes from V_comfun.Person_EnAddonsTopic for the row's Topic value and
                // is inserted exactly as returned.
                TopicName = V_comfun.Person_EnAddonsTopic(cRead["Topic"].ToString());
				if (strAddons.Length>0)
				{
					strAddons=strAddons.Replace("\n","<br>");
					strAddons=strAddons.Replace(" ","&nbsp;");
				}

				// Each note gets its own two-column table, closed by a 1-pixel grey divider row.
				StrView +="<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
				StrView +="<TR valign=top>";
				StrView+="<TD style=PADDING-LEFT: 5px width=14%>"+TopicName+"：</TD>";
				StrView+="<TD>"+strAddons+"</TD>";
				StrView +="</TR>";
				StrView+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				StrView +="</TABLE>";
			}
			cRead.Close();			

			return StrView;
		}
		#endregion
	}
}
