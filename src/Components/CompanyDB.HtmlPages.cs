/*
 * Builds static HTML pages for a company and its job posts by filling `{html_...}` tokens in
 * template files. Each builder reads one row from the database and looks up site header values by
 * the row's Subid. It then picks a template by Subid and Templateid, formats each field into an
 * HTML fragment, replaces the tokens and overwrites the output file under ../Html. Both builders
 * return "1" once their pages are written and "0" when no row is read. The company builder also
 * returns "0" for a Comid that is not a whole number.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.Components
{
	/// <summary>
	/// CompanyDB 的摘要说明。
	/// </summary>
	public partial class CompanyDB:Page
	{
		/// <summary>
		/// 创建公司HTML
		/// </summary>
		public string Build_HtmlCompany(string Comid,string Subid)
		{	
			// Stays "0" unless the row is read and both pages are written; "1" is set only at the
			// end of the success branch.
			string ret="0";
			string sCompanyName="";
			string sTrade="";
			string sProperty="";	
			string sEmployee="";        
			string sCompanyMemo="";
			string sLocusArea="";
			string sLocusCity="";
			string sExistDate="";			
			string sLogoKeep="";
			string sLogoUrl="";
			string sVideoFlag="";
			string sVideoUrl="";
			string sVideoDate="";
			string sVideoDays="";	
			string sVideoState="";	
			string sSubid="";
			string sTemplateid="";
			string sMapid="";
			string sSite_Name="";
			string sSite_Domain="";
			string sSite_Url="";
			// Comid is placed straight into the query text, so the TryParse check below must run
			// before the query is executed.
			string strSql="Select Comid,Username,CompanyName,Trade,Property,Employee,CompanyMemo,LocusArea,LocusCity,ExistDate,LogoKeep,LogoUrl,VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState,Subid,Templateid,Mapid From [bst_Company_Account] Where Comid="+Comid;			
			string sFile,html_CompanyVideo,html_CompanyMap,html_Trade,html_Property,html_Employee,html_ExistDate,html_Locus,html_CompanyLogo,html_CompanyMemo,path;
			long lComid;
			// A non-numeric Comid, such as "" or "12a", returns "0" before any database access.
			if (!long.TryParse(Comid,out lComid)) return ret;
			SqlDataReader dr=V_DB.ReaderRows(strSql);
			if (dr.Read())
			{
				// The company name is HTML-encoded once here and reused in both generated pages.
				sCompanyName=HttpUtility.HtmlEncode(dr["CompanyName"].ToString());
				sTrade=dr["Trade"].ToString();
				sProperty=dr["Property"].ToString();
				sEmployee=dr["Employee"].ToString();
				sCompanyMemo=dr["CompanyMemo"].ToString();
				sLocusArea=dr["LocusArea"].ToString();
				sLocusCity=dr["LocusCity"].ToString();
				sExistDate=dr["ExistDate"].ToString();
				sLogoKeep=dr["LogoKeep"].ToString();
				sLogoUrl=dr["LogoUrl"].ToString();	
				sVideoFlag=dr["VideoFlag"].ToString();
				sVideoUrl=dr["VideoUrl"].ToString();	
				sVideoDate=dr["VideoDate"].ToString();	
				sVideoDays=dr["VideoDays"].ToString();	
				sVideoState=dr["VideoState"].ToString();	
				sSubid=dr["Subid"].ToString();
				sTemplateid=dr["Templateid"].ToString();	
				// Mapid is URL-encoded because it is later placed in the query string of the map
				// iframe's src.
				sMapid=HttpUtility.UrlEncode(dr["Mapid"].ToString());	
				// Site name, domain and URL come from the parameter header selected by the
				// company's own Subid. If that lookup returns null, they stay empty strings.
				SqlDataReader drsub=V_sysfun.System_Paramter_Header(sSubid);
				if (drsub!=null)
				{
					sSite_Name=drsub["WebName"].ToString();
					sSite_Domain=drsub["WebDomain"].ToString();
					sSite_Url=drsub["WebUrl"].ToString();
				}
				if (drsub!=null) drsub.Close();
				// Template choice goes from the default tree to a numbered template, then Subid
				// overrides the root folder. For example, Subid "3" with Templateid "5" resolves
				// to ../c_Public/Company_5/Company.html, and Subid "0" with Templateid "0"
				// resolves to ../Public/Template/Company.html.
				path="../Public/Template/Company.html";
				if (sTemplateid!="0") {path="../Public/Company_" + sTemplateid + "/Company.html";}
				if (sSubid!="0")
				{
					path="../c_Public/Template/Company.html";
					if (sTemplateid!="0") {path="../c_Public/Company_" + sTemplateid + "/Company.html";}
				}
				// Templates are read and written with Encoding.Default, the server's ANSI code
				// page, so template files must be saved in that encoding for the Chinese labels to
				// survive.
				StreamReader str=new StreamReader(Server.MapPath(path),System.Text.Encoding.Default);
				sFile=str.ReadToEnd();
				str.Close();
				//视频剖析
				html_CompanyVideo="";
				// The video block is emitted only when the flag is not "0" and a file name exists.
				// Otherwise the `{html_CompanyVideo}` token is replaced with an empty string.
				if (sVideoFlag!="0" && sVideoUrl.Length>0)
				{
					// State "1" shows the video to everyone, and state "2" only when the building
					// request's session holds a Perid or Comid. Because the output is a static
					// file, that session decides what every later visitor sees.
					if (sVideoState=="1" || (sVideoState=="2" && (Session["Perid"]!=null || Session["Comid"]!=null)))
					{
						// The video is shown from VideoDate through VideoDate plus VideoDays,
						// comparing dates only. For example, a start of the 1st with 10 days stays
						// visible through the 11th inclusive.
						if (Convert.ToDateTime(sVideoDate).Date<=System.DateTime.Now.Date)
						{
							if (Convert.ToDateTime(sVideoDate).AddDays(Convert.ToInt32(sVideoDays)).Date>=System.DateTime.Now.Date)
							{
								// The default template gets a 190×160 player on a background cell,
								// and numbered templates get a 178×140 player in a grey cell. Both
								// are followed by a 5-pixel spacer table.
								if (sTemplateid=="0")
								{
									html_CompanyVideo+="<table width=100% border=0 cellspacing=0 cellpadding=0>";
									html_CompanyVideo+="<tr>";									
									html_CompanyVideo+="<td height=170 background=../../Images/Company/Browse/left2_bg.gif align=center valign=middle>";
									html_CompanyVideo+="<object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=190 height=160 VIEWASTEXT>";
									html_CompanyVideo+="<param name=movie value=../../Flash/Player.swf>";
									html_CompanyVideo+="<param name=quality value=high>";
									html_CompanyVideo+="<param name=allowFullScreen value=true />";
									// The video file name is URL-encoded because it sits inside
									// the FlashVars query string, and the site domain is passed as
									// the player's logo text.
									html_CompanyVideo+="<param name=FlashVars value='vcastr_file=../UploadFiles/Company/VideoFile/" + HttpUtility.UrlEncode(sVideoUrl) + "&vcastr_title=&LogoText=" + sSite_Domain + "&BarTransparent=10&BarColor=0xffffff&IsAutoPlay=1'>";
									html_CompanyVideo+="<embed src=../../Flash/Player.swf width=190 height=160 allowFullScreen=true FlashVars='vcastr_file=../UploadFiles/Company/VideoFile/" + HttpUtility.UrlEncode(sVideoUrl) + "&vcastr_title=&LogoText=" + sSite_Domain + "&BarTransparent=10&BarColor=0xffffff&IsAutoPlay=1' quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash></embed>";
									html_CompanyVideo+="</object>";
									html_CompanyVideo+="</td>";
									html_CompanyVideo+="</tr>";
									html_CompanyVideo+="</table>";
									html_CompanyVideo+="<table width=100% border=0 cellspacing=0 cellpadding=0>";
									html_CompanyVideo+="<tr><td height=5></td></tr>";
									html_CompanyVideo+="</table>";
								}
								else
								{
									html_CompanyVideo+="<table width=100% border=0 cellspacing=0 cellpadding=4>";
									html_CompanyVideo+="<tr>";
									html_CompanyVideo+="<td bgcolor=#dddddd>";
									html_CompanyVideo+="<object classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 width=178 height=140 VIEWASTEXT>";
									html_CompanyVideo+="<param name=movie value=../../Flash/Player.swf>";
									html_CompanyVideo+="<param name=quality value=high>";
									html_CompanyVideo+="<param name=allowFullScreen value=true />";
									html_CompanyVideo+="<param name=FlashVars value='vcastr_file=../UploadFiles/Company/VideoFile/" + HttpUtility.UrlEncode(sVideoUrl) + "&vcastr_title=&LogoText=" + sSite_Domain + "&BarTransparent=10&BarColor=0xffffff&IsAutoPlay=1'>";
									html_CompanyVideo+="<embed src=../../Flash/Player.swf width=178 height=140 allowFullScreen=true FlashVars='vcastr_file=../UploadFiles/Company/VideoFile/" + HttpUtility.UrlEncode(sVideoUrl) + "&vcastr_title=&LogoText=" + sSite_Domain + "&BarTransparent=10&BarColor=0xffffff&IsAutoPlay=1' quality=high pluginspage=http://www.macromedia.com/go/getflashplayer type=application/x-shockwave-flash></embed>";
									html_CompanyVideo+="</object>";
									html_CompanyVideo+="</td>";
									html_CompanyVideo+="</tr>";
									html_CompanyVideo+="</table>";
									html_CompanyVideo+="<table width=100% border=0 cellspacing=0 cellpadding=0>";
									html_CompanyVideo+="<tr><td height=5></td></tr>";
									html_CompanyVideo+="</table>";
								}
							}	
						}
					}
				}
				// Each token is replaced as soon as its fragment is ready, so tokens absent from a
				// template are simply left unmatched.
				sFile=sFile.Replace("{html_CompanyVideo}",html_CompanyVideo);
				//Mapbar地图
				html_CompanyMap="";
				// The map iframe size follows the template: 600×400 for the default and 500×300
				// otherwise. The encoded Mapid goes into the nid parameter.
				if (sMapid!="")
				{
					if (sTemplateid=="0")
						html_CompanyMap+="<iframe width=600px height=400px scrolling=no border=0 frameborder=0 src=http://searchbox.mapbar.com/publish/template/template1010/index.jsp?CID=YOUR_MAPBAR_CID&tid=tid1010&nid="+sMapid+"&width=600&height=400&control=2&infopoi=1&infoname=1&zoom=12></iframe>";
					else
						html_CompanyMap+="<iframe width=500px height=300px scrolling=no border=0 frameborder=0 src=http://searchbox.mapbar.com/publish/template/template1010/index.jsp?CID=YOUR_MAPBAR_CID&tid=tid1010&nid="+sMapid+"&width=500&height=300&control=2&infopoi=1&infoname=1&zoom=12></iframe>";
				}
				sFile=sFile.Replace("{html_CompanyMap}",html_CompanyMap);
				html_Trade="";
				// DBNull.Value.ToString() is the empty string, so these checks mean "not empty and
				// not the 0 code". The codes are turned into text by the shared lookup helpers.
				if (sTrade!=System.DBNull.Value.ToString() && sTrade!="0")
				{
					html_Trade="<tr><td height=20>公司行业：" + V_sysfun.System_Trade_Read(sTrade,"1") + "</td></tr>";
				}
				html_Property="";
				if (sProperty!=System.DBNull.Value.ToString() && sProperty!="0")
				{
					html_Property = "<tr><td height=20>公司性质：" + V_comfun.Company_Property(sProperty) + "</td></tr>";
				}
				html_Employee="";
				if (sEmployee!=System.DBNull.Value.ToString() && sEmployee!="0")
				{
					html_Employee = "<tr><td height=20>公司规模：" + V_comfun.Company_Employee(sEmployee) + "</td></tr>";
				}
				html_ExistDate="";
				// ExistDate is expected as "year-month", with the month read at index 1 after
				// splitting on '-'. "0-0" produces no row, and a year of "0" also produces none.
				if (sExistDate!=System.DBNull.Value.ToString() && sExistDate!="0-0")
				{
					
					string[] sp_ExistDate=sExistDate.Split(new char[1]{'-'});
					if (sp_ExistDate[0].ToString()!="0")
					{
						html_ExistDate=sp_ExistDate[0].ToString()+"年";
						// A month of "0" is dropped. For example, "2005-3" renders as 2005年3月,
						// while "2005-0" renders as 2005年 only.
						if (sp_ExistDate[1].ToString()!="0") html_ExistDate=html_ExistDate+sp_ExistDate[1].ToString()+"月";
						html_ExistDate="<tr><td height=20>成立日期：" + html_ExistDate + "</td></tr>";
					}
				}
				html_Locus="";
				// The location row needs both area and city to be non-empty; the place lookup
				// combines them into one label.
				if (sLocusArea!=System.DBNull.Value.ToString() && sLocusCity!=System.DBNull.Value.ToString())
				{
					html_Locus="<tr><td height=20>所在地区：" + V_sysfun.System_Place_Read(sLocusArea,sLocusCity,"1") + "</td></tr>";
				}
				// Defaults to a non-breaking space so the logo cell is never empty. The logo image
				// shows only when LogoKeep is "1" and a file name exists.
				html_CompanyLogo="&nbsp;";
				if (sLogoKeep=="1" && sLogoUrl!=System.DBNull.Value.ToString() && sLogoUrl!="")
				{
					html_CompanyLogo="<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
					html_CompanyLogo+="<tr>";
					html_CompanyLogo+="<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Company/LogoFile/" + HttpUtility.HtmlEncode(sLogoUrl.ToString()) + "\" width=240 height=80></td>";
					html_CompanyLogo+="</tr>";
					html_CompanyLogo+="</table>";
				}
				html_CompanyMemo="";
				if (sCompanyMemo!=System.DBNull.Value.ToString() && sCompanyMemo!="")
				{
					// Encoding must come before the newline and space replacements. Encoding
					// afterwards would turn the inserted `<br>` tags into visible text.
					sCompanyMemo=HttpUtility.HtmlEncode(sCompanyMemo);
					sCompanyMemo=sCompanyMemo.Replace("\n","<br>");
					sCompanyMemo=sCompanyMemo.Replace(" ","&nbsp;");
					html_CompanyMemo=sCompanyMemo;
				}
				// The company page fills every token built above. The job-details page below
				// reuses the same encoded values but fills only the basic company tokens.
				sFile=sFile.Replace("{html_Comid}",Comid);
				sFile=sFile.Replace("{html_CompanyName}",sCompanyName);
				sFile=sFile.Replace("{html_WebName}",sSite_Name);
				sFile=sFile.Replace("{html_WebUrl}",sSite_Url);
				sFile=sFile.Replace("{html_Subid}",sSubid);
				sFile=sFile.Replace("{html_Trade}",html_Trade);
				sFile=sFile.Replace("{html_Property}",html_Property);
				sFile=sFile.Replace("{html_Employee}",html_Employee);
				sFile=sFile.Replace("{html_ExistDate}",html_ExistDate);
				sFile=sFile.Replace("{html_Locus}",html_Locus);
				sFile=sFile.Replace("{html_CompanyLogo}",html_CompanyLogo);
				sFile=sFile.Replace("{html_CompanyMemo}",html_CompanyMemo);
				// Output is named after the numeric Comid, so rebuilding a company overwrites its
				// previous page. Any existing file is deleted first, then rewritten in full.
				path=Server.MapPath("../Html/Company/" + Comid + ".html");
				if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
				StreamWriter sw=new StreamWriter(path,false,System.Text.Encoding.Default,1024);//引入命名空间I/O
				sw.WriteLine(sFile);
				sw.Close();				
				// Same template resolution as the company page, applied to JobDetails.html.
				path="../Public/Template/JobDetails.html";
				if (sTemplateid!="0") {path="../Public/Company_" + sTemplateid + "/JobDetails.html";}
				if (sSubid!="0")
				{
					path="../c_Public/Template/JobDetails.html";
					if (sTemplateid!="0") {path="../c_Public/Company_" + sTemplateid + "/JobDetails.html";}
				}
				str=new StreamReader(Server.MapPath(path),System.Text.Encoding.Default);
				sFile=str.ReadToEnd();
				str.Close();
				//基本信息
				sFile=sFile.Replace("{html_Comid}",Comid);
				// The Trade, Property and Employee fragments here are the `<tr>` rows built for
				// the company page, so this template must place them inside a table.
				sFile=sFile.Replace("{html_CompanyName}",sCompanyName);
				sFile=sFile.Replace("{html_WebName}",sSite_Name);
				sFile=sFile.Replace("{html_WebUrl}",sSite_Url);
				sFile=sFile.Replace("{html_Subid}",sSubid);
				sFile=sFile.Replace("{html_Trade}",html_Trade);
				sFile=sFile.Replace("{html_Property}",html_Property);
				sFile=sFile.Replace("{html_Employee}",html_Employee);
				//写入文件				
				path=Server.MapPath("../Html/JobDetails/" + Comid + ".html");
				// Written to a separate folder keyed by the same Comid.
				if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
				sw=new StreamWriter(path,false,System.Text.Encoding.Default,1024);//引入命名空间I/O
				sw.WriteLine(sFile);
				sw.Close();
				ret="1";
			}
			// The main reader stays open through all the lookups and file writes above. It is
			// closed here on both paths before the result is returned.
			dr.Close();
			return ret;
		}


		/// <summary>
		/// 生成详细企业招聘信息			
		/// </summary>
		public string Build_HtmlJobDetail(string Comid,string Jobid,string Subid)
		{		
			string ret;			
			string path;				
			string sSite_Name="";
			string sSite_Domain="";
			string sSite_Url="";
			string sCompanyName="";
			string sTrade="";
			string sProperty="";
			string sEmployee="";		
			string sJobName;
			string sJobProperty;
			string sJobNo;
			string sDepartment;
			string sMans;
			string sValidityDays;
			string sJobType;
			string sWorkPlace;
			string sJobDesc;
			string sMonthPay;
			string sAstalk;
			string sOtherPay;
			string sResumeLang;
			string sDegree;
			string sWorkYears;			
			string sSex;
			string sMinAge;
			string sMaxAge;
			string sLanguageSign;
			string sLanguageLevel;
			string sCreateDate;		
			string sSubid;
			string sTemplateid;
			string sFile,html_Comid,html_Jobid,html_CompanyName,html_JobName,html_WebName,html_WebUrl,html_Subid,html_Trade,html_Property,html_Employee,
				html_JobProperty,html_Department,html_Mans,
				html_MonthPay,html_CreateDate,html_EndDate,
				html_OtherPay,html_JobDesc;
			// Unlike the company builder, Comid and Jobid are not parsed here; they are passed
			// straight to the row reader.
			ret="0";
			sSite_Domain="";
			sSite_Url="";
			// The joined row carries both company fields and job fields, and its Subid and
			// Templateid select the site header and template as in the company builder.
			SqlDataReader dr=Company_Browse_JobDetailRead(Comid,Jobid);
			if (dr.Read())
			{
				//取招聘信息
				sCompanyName=HttpUtility.HtmlEncode(dr["CompanyName"].ToString());
				sTrade=dr["Trade"].ToString();
				sProperty=dr["Property"].ToString();
				sEmployee=dr["Employee"].ToString();
				sJobName=HttpUtility.HtmlEncode(dr["JobName"].ToString());
				sJobProperty=dr["JobProperty"].ToString();
				sJobNo=dr["JobNo"].ToString();
				sDepartment=dr["Department"].ToString();
				sMans=dr["Mans"].ToString();
				sValidityDays=dr["ValidityDays"].ToString();
				sJobType=dr["JobType"].ToString();
				sWorkPlace=dr["WorkPlace"].ToString();
				sJobDesc=dr["JobDesc"].ToString();
				sMonthPay=dr["MonthPay"].ToString();
				sAstalk=dr["Astalk"].ToString();
				sOtherPay=dr["OtherPay"].ToString();
				sResumeLang=dr["ResumeLang"].ToString();
				sDegree=dr["Degree"].ToString();
				sWorkYears=dr["WorkYears"].ToString();
				sSex=dr["Sex"].ToString();
				sMinAge=dr["MinAge"].ToString();
				sMaxAge=dr["MaxAge"].ToString();
				sLanguageSign=dr["LanguageSign"].ToString();
				sLanguageLevel=dr["LanguageLevel"].ToString();
				sCreateDate=dr["CreateDate"].ToString();				
				sSubid=dr["Subid"].ToString();
				sTemplateid=dr["Templateid"].ToString();
				SqlDataReader drsub=V_sysfun.System_Paramter_Header(sSubid);
				if (drsub!=null)
				{
					sSite_Name=drsub["WebName"].ToString();
					sSite_Domain=drsub["WebDomain"].ToString();
					sSite_Url=drsub["WebUrl"].ToString();
				}
				if (drsub!=null) drsub.Close();
				// Template resolution mirrors the company page: Subid "0" uses ../Public,
				// otherwise ../c_Public, and a nonzero Templateid picks the numbered folder.
				path="../Public/Template/JobDetail.html";
				if (sTemplateid!="0") {path="../Public/Company_" + sTemplateid + "/JobDetail.html";}
				if (sSubid!="0")
				{
					path="../c_Public/Template/JobDetail.html";
					if (sTemplateid!="0") {path="../c_Public/Company_" + sTemplateid + "/JobDetail.html";}
				}
				StreamReader str=new StreamReader(Server.MapPath(path),System.Text.Encoding.Default);
				sFile=str.ReadToEnd();
				str.Close();
				// On this page the company facts are plain lines ending in `<br>` rather than
				// table rows.
				html_Employee="";
				if (sEmployee!=System.DBNull.Value.ToString() && sEmployee!="0")
				{
					html_Employee = "公司规模：" + V_comfun.Company_Employee(sEmployee) + "<br>";
				}
				html_Property="";
				if (sProperty!=System.DBNull.Value.ToString() && sProperty!="0")
				{
					html_Property = "公司性质：" + V_comfun.Company_Property(sProperty) + "<br>";
				}
				html_Trade="";
				if (sTrade!=System.DBNull.Value.ToString() && sTrade!="0")
				{
					html_Trade="公司行业：" + V_sysfun.System_Trade_Read(sTrade,"1") + "<br>";
				}
				html_JobProperty="";
				// Job property is looked up whenever the value is non-empty, including a code of
				// "0".
				if (sJobProperty!=System.DBNull.Value.ToString()) html_JobProperty=V_comfun.Public_JobProperty(sJobProperty);
				html_Department="";
				// A department of "0" means the fixed main-office label, and any other value is
				// resolved to a name within this company.
				if (sDepartment=="0")
				{
					html_Department="本部";
				}
				else html_Department=Company_Department_DeName(sDepartment,Comid);
				html_Mans="";
				// An empty head count leaves the field blank, and "0" shows an unspecified-number
				// label. Otherwise the count is followed by 人, so "3" renders as 3人.
				if (sMans!=System.DBNull.Value.ToString()) 
					if (sMans=="0")
					{html_Mans="若干人";}
					else html_Mans=sMans.ToString() + "人";
				html_MonthPay="";
				// Astalk "1" overrides any stored pay with the negotiable label, and the pay code
				// is only looked up when Astalk is not "1".
				if (sAstalk=="1")
				{
					html_MonthPay="面议";
				}
				else if (sMonthPay!=System.DBNull.Value.ToString()) html_MonthPay=V_comfun.Company_MonthPay(sMonthPay);				
				// The end date is CreateDate plus ValidityDays, so a post created on 1 March with
				// 30 days shows 31 March in the server's short-date format.
				string html_Day=Convert.ToDateTime(sCreateDate).AddDays(Convert.ToInt32(sValidityDays)).ToShortDateString();
				string html_Degree="";
				if (sDegree=="0")
				{
					html_Degree="不限";
				}
				else html_Degree=V_sysfun.System_Degree_Read(sDegree,"1");
				string html_WorkYears="";
				if (sWorkYears=="0")
				{
					html_WorkYears="不限";
				}
				else html_WorkYears=V_comfun.Public_WorkYears(sWorkYears);
				// The age text is built by the helper from both bounds together.
				string html_Age=V_comfun.Public_AgeRange(sMinAge,sMaxAge);
				string html_Sex="";
				if (sSex!=System.DBNull.Value.ToString()) html_Sex=V_comfun.Public_Sex(sSex);
				string html_Language="";
				// A language of "0" means no requirement. Otherwise the level is appended after a
				// slash unless the level is "0".
				if (sLanguageSign=="0")
				{
					html_Language="不限";
				}
				else
				{
					html_Language=V_sysfun.System_Language_Read(sLanguageSign,"1");
					if (sLanguageLevel!="0") html_Language=html_Language+"/"+V_comfun.Person_LanguageMastery(sLanguageLevel);
				}
				string html_ResumeLang=V_comfun.Resume_Language(sResumeLang);
				html_OtherPay="";
				// Other pay is HTML-encoded and emitted as a full table row followed by a 1-pixel
				// divider row; when empty, the token becomes empty.
				if (sOtherPay!=System.DBNull.Value.ToString() && sOtherPay.Length>0)
				{
					html_OtherPay="<tr>";
					html_OtherPay+="<td width=12% bgcolor=#f9f9f9>其他待遇：</td>";
					html_OtherPay+="<td width=88%>" + HttpUtility.HtmlEncode(sOtherPay.ToString()) + "</td>";
					html_OtherPay+="</tr>";
					html_OtherPay+="<tr><td colspan=2 height=1 bgcolor=#dddddd></td></tr>";
				}
				string html_WorkPlace="";
				if (sWorkPlace!=System.DBNull.Value.ToString() && sWorkPlace.Length>0)
				{
					// WorkPlace holds "area-city" entries, each terminated by '|', so the loop
					// stops one short of the array end to skip the trailing empty piece. For
					// example, "1-2|3-4|" splits into three parts and yields two places.
					string[] sp_workplace=sWorkPlace.Split(new char[1]{'|'});
					for (int i=0; i<sp_workplace.Length-1; i++)
					{
						string[] sp_place=sp_workplace[i].Split(new char[1]{'-'});
						// Each place is prefixed with ';', and the leading separator is removed
						// after the loop, so two places render as "A;B".
						html_WorkPlace+=";"+V_sysfun.System_Place_Read(sp_place[0],sp_place[1],"1");
					}
					if (html_WorkPlace!="") html_WorkPlace=html_WorkPlace.Substring(1);
				}
				// Encoded in the same order as the company memo. An empty description is
				// substituted unchanged.
				if (sJobDesc!=System.DBNull.Value.ToString() && sJobDesc.Length>0)
				{
					sJobDesc=HttpUtility.HtmlEncode(sJobDesc);
					sJobDesc=sJobDesc.Replace("\n","<br>");
					sJobDesc=sJobDesc.Replace(" ","&nbsp;");
				}
				sFile=sFile.Replace("{html_Comid}",Comid);
				sFile=sFile.Replace("{html_Jobid}",Jobid);
				sFile=sFile.Replace("{html_CompanyName}",sCompanyName);
				sFile=sFile.Replace("{html_JobName}",sJobName);	
				sFile=sFile.Replace("{html_WebName}",sSite_Name);
				sFile=sFile.Replace("{html_WebUrl}",sSite_Url);
				sFile=sFile.Replace("{html_Subid}",sSubid);				
				sFile=sFile.Replace("{html_Trade}",html_Trade);	
				sFile=sFile.Replace("{html_Property}",html_Property);	
				sFile=sFile.Replace("{html_Employee}",html_Employee);
				sFile=sFile.Replace("{html_JobProperty}",html_JobProperty);			
				sFile=sFile.Replace("{html_Department}",html_Department);
				sFile=sFile.Replace("{html_Mans}",html_Mans);				
				sFile=sFile.Replace("{html_MonthPay}",html_MonthPay);				
				// CreateDate is shown in short-date form, matching the end date computed above.
				sFile=sFile.Replace("{html_CreateDate}",Convert.ToDateTime(sCreateDate).ToShortDateString());
				sFile=sFile.Replace("{html_EndDate}",html_Day);
				sFile=sFile.Replace("{html_Degree}",html_Degree);
				sFile=sFile.Replace("{html_WorkYears}",html_WorkYears);
				sFile=sFile.Replace("{html_Age}",html_Age);
				sFile=sFile.Replace("{html_Sex}",html_Sex);
				sFile=sFile.Replace("{html_Language}",html_Language);
				sFile=sFile.Replace("{html_ResumeLang}",html_ResumeLang);
				sFile=sFile.Replace("{html_WorkPlace}",html_WorkPlace);
				sFile=sFile.Replace("{html_OtherPay}",html_OtherPay);								
				sFile=sFile.Replace("{html_JobDesc}",sJobDesc);			
				//写入文件				
				path=Server.MapPath("../Html/JobDetail/" + Jobid + ".html");
				// Job pages are named by Jobid, not Comid, so each post gets its own file that is
				// replaced on rebuild.
				if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
				StreamWriter sw=new StreamWriter(path,false,System.Text.Encoding.Default,1024);//引入命名空间I/O
				sw.WriteLine(sFile);
				sw.Close();
				ret="1";
			}
			// The reader is closed on both paths, and the result stays "0" when no row was read.
			dr.Close();
			return ret;
		}
	}
}
