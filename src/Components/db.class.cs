/*
 * Renders the Chinese and English sections of a stored resume as HTML fragments. Each public
 * method reads the rows for one section through a Person_* reader of this partial class. It passes
 * a person id, a resume id and a language flag: "1" from the Chinese renderers and "2" from the
 * English ones. It then walks the reader once, appends table markup for each row by string
 * concatenation, closes the reader and returns the text. Names and descriptions go through
 * HttpUtility.HtmlEncode, while stored codes are turned into labels by V_sysfun and V_comfun
 * lookups. The methods keep nothing between calls, so they can be called in any order.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace DranoVio.Components
{
	/// <summary>
	/// 简历操作类
	/// </summary>
	public partial class ResumeDB : System.Web.UI.Page
	{
		#region 中文简历

		#region 显示中文教育经历
		/// <summary>
		/// Builds one bordered table per education row of the Chinese resume, each followed by a
		/// spacer table. With no rows it returns an empty string, so the caller gets nothing rather
		/// than an empty frame. The header row shows school and period, the second row specialty
		/// and degree, and the place/certificate and description rows appear only when they have
		/// text.
		/// </summary>
		public string Reader_CnEducate(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,schoolPlace,certNo,specialtyDesc,period;
			// The same "1" flag is passed to the degree lookup below, so the rows and the degree
			// label are read with one flag.
			SqlDataReader dr = this.Person_Browse_Educate_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				// Encoded once here so that the Length tests below and the output use the same
				// escaped text; an empty column gives "" and its row is skipped.
				schoolPlace=HttpUtility.HtmlEncode(dr["SchoolPlace"].ToString());
				certNo=HttpUtility.HtmlEncode(dr["CertNo"].ToString());
				specialtyDesc=HttpUtility.HtmlEncode(dr["SpecialtyDesc"].ToString());
				// An EndYear of "0" marks an entry still in progress, and EndMonth is then
				// ignored. BeginYear 2005, BeginMonth 9, EndYear 0 gives "2005年9月 - 至今"; with
				// EndYear 2009 and EndMonth 7 it gives "2005年9月 - 2009年7月". The year and month
				// values are used as stored, without checks.
				period=beginYear+"年"+beginMonth+"月 - ";
				if(endYear=="0")
				{
					period=period+"至今";					
				}
				else
				{
					period=period+endYear+"年"+endMonth+"月";
				}
				// Degree is stored as a code and mapped to display text by the lookup; the result
				// is inserted without HtmlEncode.
				string degree=V_sysfun.System_Degree_Read(dr["Degree"].ToString(),"1");
				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				html=html+"<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>学校名称：</td><td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["SchoolName"].ToString())+"</b> ( "+period+" )</td></tr>";
				html=html+"<tr bgcolor=#FFFFFF> ";
				html=html+"<td width=14%>专业名称：</td><td width=36%>"+HttpUtility.HtmlEncode(dr["Specialty"].ToString())+"</td>";
				html=html+"<td width=14%>学历：</td><td>"+degree+"</td>";
				html=html+"</tr>";
				// Place and certificate share one row, so the row appears when either has text,
				// and the missing one leaves an empty cell.
				if (schoolPlace.Length>0 || certNo.Length>0)
				{
					html=html+"<tr bgcolor=#FFFFFF> ";
					html=html+"<td width=14%>所 在 地：</td><td width=36%>"+schoolPlace+"</td>";
					html=html+"<td width=14%>证书：</td><td>"+certNo+"</td>";
					html=html+"</tr>";
				}

				if (specialtyDesc.Length>0)
				{
					// The newline and space replacements run after HtmlEncode, so the inserted
					// <br> and &nbsp; stay markup. In the reverse order they would be encoded and
					// show up as literal text. Turning spaces into &nbsp; keeps runs of spaces and
					// indentation that HTML would otherwise collapse.
					specialtyDesc=specialtyDesc.Replace("\n","<br>");
					specialtyDesc=specialtyDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>专业描述：</td><td colspan=3>"+specialtyDesc+"</td></tr>";
				}
				html=html+"</table>";
                // A one-row table 5px high follows every entry to separate consecutive blocks.
                html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			// The reader is closed only after the loop has consumed every row; the accumulated
			// markup is then returned.
			dr.Close();
			return html;
		}
		#endregion

		#region 显示中文工作经历
		/// <summary>
		/// Work history for the Chinese resume, one table per row in reader order plus a spacer, or
		/// an empty string when there are no rows. The industry and company type cells are always
		/// written, even when blank.
		/// </summary>
		public string Reader_CnWork(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,period;
			string trade="";
			string property="";
			string workPlace,employee,jobDesc,leaveReason;
			SqlDataReader dr = this.Person_Browse_Work_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				workPlace=HttpUtility.HtmlEncode(dr["WorkPlace"].ToString());
				// Kept raw rather than encoded, because it is compared with "0" below and then
				// passed to the size lookup as a code.
				employee=dr["CompanyEmployee"].ToString();
				jobDesc=HttpUtility.HtmlEncode(dr["JobDesc"].ToString());
				leaveReason=HttpUtility.HtmlEncode(dr["Leavereason"].ToString());
				period=beginYear+"年"+beginMonth+"月 - ";
				if(endYear=="0")
				{
					period=period+"至今";					
				}
				else
				{
					period=period+endYear+"年"+endMonth+"月";
				}
				// Reset for each row so that one company's industry or type never carries over
				// into a later row whose column is NULL or zero.
				trade="";
				property="";
				// A NULL column reads back as an empty string, which is what
				// DBNull.Value.ToString() returns. The lookup therefore runs only when
				// CompanyTrade has text; NULL or "" leaves the industry cell blank.
				if(dr["CompanyTrade"].ToString()!=System.DBNull.Value.ToString())
				{
					trade=V_sysfun.System_Trade_Read(dr["CompanyTrade"].ToString(),"1");
				}
				// A property of "0" is also treated as unset, so for CompanyProperty "0" the
				// company type cell stays empty.
				if(dr["CompanyProperty"].ToString()!=System.DBNull.Value.ToString() && dr["CompanyProperty"].ToString()!="0")
				{
					property=V_comfun.Company_Property(dr["CompanyProperty"].ToString());
				}
					
				//效果展示
				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				html=html+"<tr bgcolor=#f5f5f5>";
				html=html+"<td width=14% bgcolor=#f3f3f3>公司名称：</td>";
				html=html+"<td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["CompanyName"].ToString())+"</b> ( "+period+" )</td>";
				html=html+"</tr>";
				html=html+"<tr bgcolor=#FFFFFF>";
				html=html+"<td width=14%>所属行业：</td><td width=36%>"+trade+"</td>";
				html=html+"<td width=14%>公司性质：</td><td>"+property+"</td>";
				html=html+"</tr>";
				// && binds tighter than ||, so this reads: workPlace non-empty OR (employee
				// non-empty AND employee not "0"). With workPlace "" and employee "3" the row
				// shows, and with workPlace "" and employee "0" it is hidden. With workPlace
				// "Beijing" and employee "0" it shows and still passes "0" to the size lookup.
				if (workPlace.Length>0 || employee != System.DBNull.Value.ToString() && employee != "0")
				{
					html=html+"<tr bgcolor=#FFFFFF>";
					html=html+"<td width=14%>公司规模：</td><td width=36%>"+V_comfun.Company_Employee(employee)+"</td>";
					html=html+"<td width=14%>工作地点：</td><td>"+workPlace+"</td>";
					html=html+"</tr>";
				}
				// The job title row is always written, even when JobName is empty.
				html=html+"<tr bgcolor=#FFFFFF><td width=14%>职位名称：</td><td colspan=3>"+HttpUtility.HtmlEncode(dr["JobName"].ToString())+"</td></tr>";
				if (jobDesc.Length>0)
				{
					jobDesc=jobDesc.Replace("\n","<br>");
					jobDesc=jobDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>工作描述：</td><td colspan=3>"+jobDesc+"</td></tr>";
				}
				// The leave reason gets no newline or space conversion, so line breaks in it
				// collapse to spaces in the browser.
				if (leaveReason.Length>0)
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>离职原因：</td><td colspan=3>"+leaveReason+"</td></tr>";




				html=html+"</table>";

                html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion

		#region 显示中文语种
		/// <summary>
		/// Builds one table: a header row with language and mastery columns, then one row per
		/// language. With no rows the header-only table is still returned, unlike the per-entry
		/// sections, which return "".
		/// </summary>
		public string Reader_CnLanguage(string Perid,string Resid)
		{
			string html="";
			html="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			html=html+"<tr bgcolor=#f3f3f3><td width=80%>语种名称</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
			SqlDataReader dr = this.Person_Language_List_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				// Both cells come from lookups keyed by the stored codes; neither result is
				// encoded here.
				html=html+"<tr bgcolor=#FFFFFF><td width=80%>"+V_sysfun.System_Language_Read(dr["LanguageName"].ToString(),"1")+"</td>";
				html=html+"<td bgcolor=#FFFFFF>"+V_comfun.Person_LanguageMastery(dr["Mastery"].ToString())+"</td></tr>";
			}
			dr.Close();
			html=html+"</table>";
			return html;
		}
		#endregion

		#region 显示中文培训
		/// <summary>
		/// Training entries use the education layout: institution and period in the header, course
		/// and certificate in the second row, a description row only when there is text, and a
		/// spacer after each.
		/// </summary>
		public string Reader_CnTrain(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,period,trainDesc;
			SqlDataReader dr = this.Person_Browse_Train_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				trainDesc=HttpUtility.HtmlEncode(dr["TrainDesc"].ToString());
				period=beginYear+"年"+beginMonth+"月 - ";
				if(endYear=="0")
				{
					period=period+"至今";					
				}
				else
				{
					period=period+endYear+"年"+endMonth+"月";
				}

				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				// Training name, lesson and certificate are encoded inline because each is used
				// only once.
				html=html+"<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>培训机构：</td><td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["TrainName"].ToString())+"</b> ( "+period+" )</td></tr>";
				html=html+"<tr bgcolor=#FFFFFF> ";
				html=html+"<td width=14%>课程名称：</td><td width=36%>"+HttpUtility.HtmlEncode(dr["LessonName"].ToString())+"</td>";
				html=html+"<td width=14%>证书：</td><td>"+HttpUtility.HtmlEncode(dr["CertName"].ToString())+"</td>";
				html=html+"</tr>";
				if (trainDesc.Length>0)
				{
					trainDesc=trainDesc.Replace("\n","<br>");
					trainDesc=trainDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>课程描述：</td><td colspan=3>"+trainDesc+"</td></tr>";
				}
				html=html+"</table>";

                html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion
		
		#region 显示中文IT技能
		/// <summary>
		/// One table with skill, months used and mastery columns; it holds only the header when the
		/// reader yields no rows.
		/// </summary>
		public string Reader_CnItSkill(string Perid,string Resid)
		{
			string html="";
			html="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			html=html+"<tr bgcolor=#f3f3f3><td width=65%>技能名称</td><td width=15%>使用时间</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
			SqlDataReader dr = this.Person_Browse_ItSkill_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				html=html+"<tr bgcolor=#FFFFFF>";
				// The skill label is resolved from two codes, type and name, together with the
				// language flag.
				html=html+"<td>"+V_sysfun.System_ItSkill_Read(dr["SkillType"].ToString(),dr["SkillName"].ToString(),"1")+"</td>";
				// UseMonth is printed as stored with a months suffix, so 18 becomes "18个月"; it is
				// neither encoded nor converted to years.
				html=html+"<td>"+dr["UseMonth"].ToString()+"个月</td>";
				// Skill mastery goes through the same lookup that the language section uses, so
				// both columns share one set of labels.
				html=html+"<td bgcolor=#FFFFFF>"+V_comfun.Person_LanguageMastery(dr["Mastery"].ToString())+"</td>";
				html=html+"</tr>";
			}
			dr.Close();
			html=html+"</table>";
			return html;
		}
		#endregion 

		#region 显示中文IT项目
		/// <summary>
		/// Project entries. Only the header with item name and period is fixed. The software,
		/// hardware, tool, description and responsibility rows each appear only when their encoded
		/// text is non-empty, so a project with just a name renders as a single row.
		/// </summary>
		public string Reader_CnItem(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,software,hardware ,toolName,itemDesc,burdenDesc,period;
			SqlDataReader dr = this.Person_Browse_Item_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				software=HttpUtility.HtmlEncode(dr["Software"].ToString());
				hardware =HttpUtility.HtmlEncode(dr["Hardware"].ToString());
				toolName=HttpUtility.HtmlEncode(dr["ToolName"].ToString());
				itemDesc=HttpUtility.HtmlEncode(dr["ItemDesc"].ToString());
				burdenDesc=HttpUtility.HtmlEncode(dr["BurdenDesc"].ToString());
				period=beginYear+"年"+beginMonth+"月 - ";
				if(endYear=="0")
				{
					period=period+"至今";					
				}
				else
				{
					period=period+endYear+"年"+endMonth+"月";
				}
				
				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				// Here the label cell has no width and the value cell takes 86%; the optional rows
				// below set the label width to 14%.
				html=html+"<tr bgcolor=#f3f3f3><td>项目名称：</td><td width=86%><b>"+HttpUtility.HtmlEncode(dr["ItemName"].ToString())+"</b> ( "+period+" )</td></tr>";
				if (software.Length>0)
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>软件环境：</td><td width=86%>"+software+"</td></tr>";
				if (hardware.Length>0)
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>硬件环境：</td><td>"+hardware+"</td></tr>";
				if (toolName.Length>0)
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>开发工具：</td><td>"+toolName+"</td></tr>";
				// The two multi-line fields get the newline and space conversion used for
				// education descriptions; the short environment fields are printed without it.
				if (itemDesc.Length>0)
				{
					itemDesc=itemDesc.Replace("\n","<br>");
					itemDesc=itemDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>项目描述：</td><td>"+itemDesc+"</td></tr>";
				}
				if (burdenDesc.Length>0)
				{
					burdenDesc=burdenDesc.Replace("\n","<br>");
					burdenDesc=burdenDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>责任描述：</td><td>"+burdenDesc+"</td></tr>";
				}
				html=html+"</table>";

                html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion

		#region 显示中文资格认证
		/// <summary>
		/// Certificate table: one header row, then name, date obtained and grade for each row, or
		/// the header alone when there are no rows. Unlike the period fields, the obtained date has
		/// no in-progress case.
		/// </summary>
		public string Reader_CnCert(string Perid,string Resid)
		{
			string html="";
			html="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			html=html+"<tr bgcolor=#f3f3f3>";
			html=html+"<td width=65%>技能名称</td><td width=15%>获得时间</td><td bgcolor=#f3f3f3>成绩</td>";
			html=html+"</tr>";

			string obtainYear,obtainMonth,obtainDate, certType, certSub,certName;
			SqlDataReader dr = this.Person_Browse_Certificate_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				obtainYear=dr["ObtainYear"].ToString();
				obtainMonth=dr["ObtainMonth"].ToString();
				certType=dr["CertType"].ToString();
				certSub=dr["CertSub"].ToString();
				// ObtainYear 2008 and ObtainMonth 6 give "2008年6月".
				obtainDate=obtainYear+"年"+obtainMonth+"月";
				// A free-text CertName takes precedence and is encoded. When it is empty, the name
				// comes from the CertType and CertSub codes through the certificate lookup
				// instead.
				if(dr["CertName"].ToString().Length>0)
				{
					certName=HttpUtility.HtmlEncode(dr["CertName"].ToString());					
				}
				else
				{
					certName=V_sysfun.System_Certificate_Read(certType,certSub,"1");
				}
				
				html=html+"<tr bgcolor=#FFFFFF>";
				html=html+"<td width=65%>"+ certName +"</td>";
				html=html+"<td width=15%>"+obtainDate +"</td>";
				html=html+"<td>"+HttpUtility.HtmlEncode(dr["Grade"].ToString())+"</td>";
				html=html+"</tr>";
			}
			dr.Close();
			html=html+"</table>";
			return html;
		}
		#endregion
		
		#region 显示中文其它资料
		/// <summary>
		/// Other-information entries, each in its own borderless table with a topic label cell and
		/// the description, closed by a 1px grey rule row. Returns an empty string when there are
		/// no rows.
		/// </summary>
		public string Reader_CnAddons(string Perid,string Resid)
		{
			string html="";
			string topic,addonsDesc;
			SqlDataReader dr = this.Person_Browse_Addons_Read(Perid, Resid,"1");
			while(dr.Read())
			{
				addonsDesc=HttpUtility.HtmlEncode(dr["AddonsDesc"].ToString());
				// Topic is stored as a code and mapped to a label; the full-width colon is added
				// in the markup.
				topic=V_comfun.Person_AddonsTopic(dr["Topic"].ToString());
				// The Length guard only skips the replacements; an empty description still
				// produces its row with a blank cell.
				if (addonsDesc.Length>0)
				{
					addonsDesc=addonsDesc.Replace("\n","<br>");
					addonsDesc=addonsDesc.Replace(" ","&nbsp;");
				}
				html=html+"<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
				html=html+"<TR valign=top>";
				html=html+"<TD style=PADDING-LEFT: 5px width=14%>"+topic+"：</TD>";
				html=html+"<TD>"+addonsDesc+"</TD>";
				html=html+"</TR>";
				html=html+"<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				html=html+"</TABLE>";

			}
			dr.Close();
			return html;
		}
		#endregion

		#endregion

		#region 英文简历	

		#region 显示英文教育经历
		/// <summary>
		/// English counterpart of the Chinese education renderer: the same rows and conditions,
		/// with the "2" flag, English labels and a slash date format.
		/// </summary>
		public string Reader_EnEducate(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,schoolPlace,certNo,specialtyDesc,period;
			SqlDataReader dr = this.Person_Browse_Educate_Read(Perid, Resid,"2");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				schoolPlace=HttpUtility.HtmlEncode(dr["SchoolPlace"].ToString());
				certNo=HttpUtility.HtmlEncode(dr["CertNo"].ToString());
				specialtyDesc=HttpUtility.HtmlEncode(dr["SpecialtyDesc"].ToString());
				// BeginYear 2005, BeginMonth 9 and EndYear 0 give "2005/9 - Present"; EndYear 2009
				// and EndMonth 7 give "2005/9 - 2009/7".
				period=beginYear+"/"+beginMonth+" - ";
				if(endYear=="0")
				{
					period=period+"Present";					
				}
				else
				{
					period=period+endYear+"/"+endMonth+"";
				}
				string degree=V_sysfun.System_Degree_Read(dr["Degree"].ToString(),"2");
				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				html=html+"<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>School:</td><td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["SchoolName"].ToString())+"</b> ( "+period+" )</td></tr>";
				html=html+"<tr bgcolor=#FFFFFF> ";
				html=html+"<td width=14%>Ma:</td><td width=36%>"+HttpUtility.HtmlEncode(dr["Specialty"].ToString())+"</td>";
				html=html+"<td width=14%>Degree:</td><td>"+degree+"</td>";
				html=html+"</tr>";
				if (schoolPlace.Length>0 || certNo.Length>0)
				{
					html=html+"<tr bgcolor=#FFFFFF> ";
					html=html+"<td width=14%>City:</td><td width=36%>"+schoolPlace+"</td>";
					html=html+"<td width=14%>Certificate:</td><td>"+certNo+"</td>";
					html=html+"</tr>";
				}

				if (specialtyDesc.Length>0)
				{
					specialtyDesc=specialtyDesc.Replace("\n","<br>");
					specialtyDesc=specialtyDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>"+specialtyDesc+"</td></tr>";
				}
				html=html+"</table>";
				html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion

		#region 显示英文工作经历
		/// <summary>
		/// English work history, matching the Chinese version in structure and conditions but
		/// calling the English property and size lookups.
		/// </summary>
		public string Reader_EnWork(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,period;
			string trade="";
			string property="";
			string workPlace,employee,jobDesc,leaveReason;
			SqlDataReader dr = this.Person_Browse_Work_Read(Perid, Resid,"2");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				workPlace=HttpUtility.HtmlEncode(dr["WorkPlace"].ToString());
				employee=dr["CompanyEmployee"].ToString();
				jobDesc=HttpUtility.HtmlEncode(dr["JobDesc"].ToString());
				leaveReason=HttpUtility.HtmlEncode(dr["Leavereason"].ToString());
				period=beginYear+"/"+beginMonth+" - ";
				if(endYear=="0")
				{
					period=period+"Present";					
				}
				else
				{
					period=period+endYear+"/"+endMonth+"";
				}
				// Cleared for each row for the same reason as in the Chinese version: stale
				// industry or type text must not reach a row whose column is NULL or zero.
				trade="";
				property="";
				if(dr["CompanyTrade"].ToString()!=System.DBNull.Value.ToString())
				{
					trade=V_sysfun.System_Trade_Read(dr["CompanyTrade"].ToString(),"2");
				}
				if(dr["CompanyProperty"].ToString()!=System.DBNull.Value.ToString() && dr["CompanyProperty"].ToString()!="0")
				{
					property=V_comfun.Company_EnProperty(dr["CompanyProperty"].ToString());
				}
					
				//效果展示
				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				html=html+"<tr bgcolor=#f5f5f5>";
				html=html+"<td width=14% bgcolor=#f3f3f3>Company:</td>";
				html=html+"<td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["CompanyName"].ToString())+"</b> ( "+period+" )</td>";
				html=html+"</tr>";
				html=html+"<tr bgcolor=#FFFFFF>";
				html=html+"<td width=14%>Industry:</td><td width=36%>"+trade+"</td>";
				html=html+"<td width=14%>Company Type:</td><td>"+property+"</td>";
				html=html+"</tr>";
				// The same precedence applies: location text alone shows the row, and the size
				// cell then comes from Company_EnEmployee even when the code is "0".
				if (workPlace.Length>0 || employee != System.DBNull.Value.ToString() && employee != "0")
				{
					html=html+"<tr bgcolor=#FFFFFF>";
					html=html+"<td width=14%>Company Size:</td><td width=36%>"+V_comfun.Company_EnEmployee(employee)+"</td>";
					html=html+"<td width=14%>Location:</td><td>"+workPlace+"</td>";
					html=html+"</tr>";
				}
				html=html+"<tr bgcolor=#FFFFFF><td width=14%>Job Title:</td><td colspan=3>"+HttpUtility.HtmlEncode(dr["JobName"].ToString())+"</td></tr>";
				if (jobDesc.Length>0)
				{
					jobDesc=jobDesc.Replace("\n","<br>");
					jobDesc=jobDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>"+jobDesc+"</td></tr>";
				}
				if (leaveReason.Length>0)
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>Reason for Quit:</td><td colspan=3>"+leaveReason+"</td></tr>";




				html=html+"</table>";
				html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion

		#region 显示英文语种
		/// <summary>
		/// English language table, the same shape as the Chinese one; mastery labels come from the
		/// English mastery lookup.
		/// </summary>
		public string Reader_EnLanguage(string Perid,string Resid)
		{
			string html="";
			html="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			html=html+"<tr bgcolor=#f3f3f3><td width=80%>Language</td><td bgcolor=#f3f3f3>Level</td></tr>";
			SqlDataReader dr = this.Person_Language_List_Read(Perid, Resid,"2");
			while(dr.Read())
			{
				html=html+"<tr bgcolor=#FFFFFF><td width=80%>"+V_sysfun.System_Language_Read(dr["LanguageName"].ToString(),"2")+"</td>";
				html=html+"<td bgcolor=#FFFFFF>"+V_comfun.Person_EnLanguageMastery(dr["Mastery"].ToString())+"</td></tr>";
			}
			dr.Close();
			html=html+"</table>";
			return html;
		}
		#endregion

		#region 显示英文培训
		/// <summary>
		/// English training entries, the same layout as the Chinese version with slash-formatted
		/// periods and "Present" for an EndYear of "0".
		/// </summary>
		public string Reader_EnTrain(string Perid,string Resid)
		{
			string html="";
			string beginYear,beginMonth,endYear,endMonth,period,trainDesc;
			SqlDataReader dr = this.Person_Browse_Train_Read(Perid, Resid,"2");
			while(dr.Read())
			{
				beginYear=dr["BeginYear"].ToString();
				beginMonth=dr["BeginMonth"].ToString();
				endYear=dr["EndYear"].ToString();
				endMonth=dr["EndMonth"].ToString();
				trainDesc=HttpUtility.HtmlEncode(dr["TrainDesc"].ToString());
				period=beginYear+"/"+beginMonth+" - ";
				if(endYear=="0")
				{
					period=period+"Present";					
				}
				else
				{
					period=period+endYear+"/"+endMonth+"";
				}

				html=html+"<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
				html=html+"<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>Institution:</td><td colspan=3 bgcolor=#f3f3f3><b>"+HttpUtility.HtmlEncode(dr["TrainName"].ToString())+"</b> ( "+period+" )</td></tr>";
				html=html+"<tr bgcolor=#FFFFFF> ";
				html=html+"<td width=14%>Course:</td><td width=36%>"+HttpUtility.HtmlEncode(dr["LessonName"].ToString())+"</td>";
				html=html+"<td width=14%>Certification:</td><td>"+HttpUtility.HtmlEncode(dr["CertName"].ToString())+"</td>";
				html=html+"</tr>";
				if (trainDesc.Length>0)
				{
					trainDesc=trainDesc.Replace("\n","<br>");
					trainDesc=trainDesc.Replace(" ","&nbsp;");
					html=html+"<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>"+trainDesc+"</td></tr>";
				}
				html=html+"</table>";
				html=html+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
				html=html+"<TR><TD height=5></TD></TR>";
				html=html+"</table>";
			}
			dr.Close();
			return html;
		}
		#endregion


		#region 显示英文IT技能
		/// <summary>
		/// English IT skills table. UseMonth is printed with " Months" even for a value of 1, and
		/// mastery reuses the English language mastery lookup.
		/// </summary>
		public string Reader_EnItSkill(string Perid,string Resid)
		{
			string html="";
			html="<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
			html=html+"<tr bgcolor=#f3f3f3><td width=65%>Skill</td><td width=15%>Experience</td><td bgcolor=#f3f3f3>Level</td></tr>";
			SqlDataReader dr = this.Person_Browse_ItSkill_Read(Perid, Resid,"2");
			while(dr.Read())
			{
				html=html+"<tr bgcolor=#FFFFFF>";
				// The skill label comes from the same two-code lookup as the Chinese table, with
				// the "2" flag.
				html=html+"<td>"+V_sysfun.System_ItSkill_Read(dr["SkillType"].ToString(),dr["SkillName"].ToString(),"2")+"</td>";
				html=html+"<td>"+dr["UseMonth"].ToString()+" Months</td>";
				html=html+"<td bgcolor=#FFFFFF>"+V_comfun.Person_EnLanguageMastery(dr["Mastery"].ToString())+"</td>";
				html=html+"</tr>";
			}
			dr.Close();
			html=html+"</table>";
			return html;
		}
		#endregion 

		#endregion
	}
}
