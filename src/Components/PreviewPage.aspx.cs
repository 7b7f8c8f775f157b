using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web.UI;

/// <summary>
/// 预览简历
/// </summary>
namespace DranoVio.Components
{
    public partial class ResumeDB : Page
    {
        /// <summary>
        /// Returns "1" once the page file is written, otherwise "0". The incoming Subid is
        /// overwritten from the résumé row before it is first read, so the value a caller passes
        /// has no effect on the output.
        /// </summary>
        public string Build_HtmlResume(string Perid, string Resid, string Subid)
        {
            string sql;
            // BackResult starts at "0" and is set to "1" only after the file is written, so both
            // the early numeric check and a missing résumé row report "0".
            string BackResult = "0";
            // WebName, WebDomain and WebUrl stay empty unless the site header reader supplies
            // them, and they are still substituted into the template near the end.
            string WebName = "";
            string WebDomain = "";
            string WebUrl = "";

            // IdCheck is discarded; TryParse serves only as a numeric test for Perid and Resid
            // before both are concatenated into query text. For example, a Resid of "12a" returns
            // "0" without touching the database. Subid is not checked here.
            long IdCheck;
            if (!long.TryParse(Perid, out IdCheck) || !long.TryParse(Resid, out IdCheck))
                return BackResult;

            // The join on Perid returns one row with the CnResume and EnResume switches, one State
            // flag per Chinese and English section, the SkillKeep and EnSkillKeep pair, the
            // TemplateID and the Subid stored for the account. Only the first row is read.
            sql = "Select CnResume,StateWishJob,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateWishJob,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID,Subid From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Perid=" + Perid + " And Resid=" + Resid;
            // rsResume stays open for the whole build, because the section flags are read from it
            // in both language blocks.
            SqlDataReader rsResume = V_DB.ReaderRows(sql);
            // When no row matches, everything below is skipped, the reader is closed and "0" is
            // returned.
            if (rsResume.Read())
            {
                string L_CnResume;
                string L_EnResume;
                string StateCnResume;
                string HtmlContent;
                string TemplateID, BackColor, Border, ModlueColor, ModlueFontColor;
                // The two switches are compared with "1" below; any other value hides that
                // language's whole part.
                L_CnResume = rsResume["CnResume"].ToString();
                L_EnResume = rsResume["EnResume"].ToString();
                TemplateID = rsResume["TemplateID"].ToString();
                // From here on, Subid is the stored value. It selects the template folder, the
                // site header and the logo.
                Subid = rsResume["Subid"].ToString();
                // The template row supplies the four colours substituted into {html_BackColor},
                // {html_Border}, {html_ModlueColor} and {html_ModlueFontColor}.
                sql = "Select * From [bst_Person_Template] Where Tid=" + TemplateID;
                SqlDataReader sk = V_DB.ReaderRows(sql);
                if (sk.Read())
                {
                    BackColor = sk["BackColor"].ToString();
                    Border = sk["Border"].ToString();
                    ModlueColor = sk["ModlueColor"].ToString();
                    ModlueFontColor = sk["ModlueFontColor"].ToString();
                }
                else
                {
                    // Fallback colours used when no template row matches TemplateID, so the colour
                    // placeholders are never left unreplaced.
                    BackColor = "#226995";
                    Border = "#134A71";
                    ModlueColor = "#226995";
                    ModlueFontColor = "#1F6087";
                }
                // This reader is closed before the next query opens, while rsResume stays open until
                // the end of the method because its flag columns are read throughout.
                sk.Close();


                // The header fields are read at once, with no Read call in this method, and feed
                // the WebName, WebDomain and WebUrl placeholders.
                SqlDataReader rs = V_sysfun.System_Paramter_Header(Subid);
                if (rs != null)
                {
                    WebName = rs["WebName"].ToString();
                    WebDomain = rs["WebDomain"].ToString();
                    WebUrl = rs["WebUrl"].ToString();
                }
                rs.Close();


                //--------- 格式化输出 -----------------

                String StaticPageName1;

                // The template path is relative to the current request and resolved by
                // Server.MapPath. Subid "0" uses the Public folder; any other value uses c_Public.
                StaticPageName1 = "../Public/Template/Resume.html";
                if (Subid != "0")
                    StaticPageName1 = "../c_Public/Template/Resume.html";
                // Encoding.Default is used both here and when the page is written, so the template
                // text goes through the same code page in and out.
                StreamReader sr1 = new StreamReader(Server.MapPath(StaticPageName1), Encoding.Default);
                HtmlContent = sr1.ReadToEnd();
                sr1.Close();

                //中文简历模板处理
                //==============================
                if (L_CnResume == "1")
                {
                    // The Chinese part is rendered only when CnResume is "1". Otherwise the else
                    // branch sets the wrapper to display:none, and the Chinese section and field
                    // placeholders are left as they stand in the template.
                    StateCnResume = "style='display:'";
                    string educateTable, workTable, languageTable, trainTable, itSkillTable, itemTable, certTable, addonsTable;
                    // {html_CnResume} takes a whole style attribute, so in the template it sits
                    // inside a tag. The *Div placeholders below take bare CSS declarations
                    // instead.
                    HtmlContent = HtmlContent.Replace("{html_CnResume}", "" + StateCnResume + "");

                    // Every section follows one pattern. Flag "1" gives "display:" with an empty
                    // value, so the element keeps its default display; any other value gives
                    // display:none. Wish job and appraisal have no table of their own, because
                    // their content comes from the detail fields filled further down.
                    if (rsResume["StateWishJob"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_WishJobDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_WishJobDiv}", "display:none");

                    if (rsResume["StateAppraise"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_AppraiseDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_AppraiseDiv}", "display:none");

                    // A table section calls its Reader_Cn* helper only when the flag is "1", so
                    // hidden sections run no query. When hidden, the table placeholder is replaced
                    // with empty text so no placeholder leaks into the page.
                    if (rsResume["StateEducate"].ToString() == "1")
                    {
                        educateTable = Reader_CnEducate(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EducateDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EducateTable}", educateTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EducateDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EducateTable}", "");
                    }

                    // The work history table comes from Reader_CnWork, in the same way as the
                    // education table above.
                    if (rsResume["StateWork"].ToString() == "1")
                    {
                        workTable = Reader_CnWork(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_WorkDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_WorkTable}", workTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_WorkDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_WorkTable}", "");
                    }

                    // The language table comes from Reader_CnLanguage, under the same show/hide
                    // rule.
                    if (rsResume["StateLanguage"].ToString() == "1")
                    {
                        languageTable = Reader_CnLanguage(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_LanguageDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_LanguageTable}", languageTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_LanguageDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_LanguageTable}", "");
                    }

                    // The skill block shows only when both StateSkill and SkillKeep are "1". It
                    // has no table; its text is the SkillDesc value placed into {html_SkillDesc}
                    // below.
                    if (rsResume["StateSkill"].ToString() == "1" && rsResume["SkillKeep"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_SkillDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_SkillDiv}", "display:none");

                    // The training table comes from Reader_CnTrain when StateTrain is "1".
                    if (rsResume["StateTrain"].ToString() == "1")
                    {
                        trainTable = Reader_CnTrain(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_TrainDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_TrainTable}", trainTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_TrainDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_TrainTable}", "");
                    }

                    // The IT skill table comes from Reader_CnItSkill when StateIt is "1".
                    if (rsResume["StateIt"].ToString() == "1")
                    {
                        itSkillTable = Reader_CnItSkill(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_ItSkillDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_ItSkillTable}", itSkillTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_ItSkillDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_ItSkillTable}", "");
                    }

                    // The project table comes from Reader_CnItem when StateItem is "1".
                    if (rsResume["StateItem"].ToString() == "1")
                    {
                        itemTable = Reader_CnItem(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_ItemDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_ItemTable}", itemTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_ItemDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_ItemTable}", "");
                    }

                    // The certificate table comes from Reader_CnCert when StateCert is "1".
                    if (rsResume["StateCert"].ToString() == "1")
                    {
                        certTable = Reader_CnCert(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_CertDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_CertTable}", certTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_CertDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_CertTable}", "");
                    }

                    // The add-on table comes from Reader_CnAddons when StateAddons is "1". This is
                    // the last Chinese section before the detail fields.
                    if (rsResume["StateAddons"].ToString() == "1")
                    {
                        addonsTable = Reader_CnAddons(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_AddonsDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_AddonsTable}", addonsTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_AddonsDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_AddonsTable}", "");
                    }

                    // The detail reader supplies every Chinese personal field. Its placeholders
                    // are replaced only if it returns a row.
                    SqlDataReader rs0 = Person_Browse_CResumeDetail_Read(Perid, Resid);
                    if (rs0.Read())
                    {
                        String birthDate, degree, currentTrade, graduate, workPlace, homePlace, workYears, photo, currentPay, wishPay, wishJob, wishWorkPlace, onJobDate, wishTrade, require, appraise, workObject, skillDesc, resumeSign;
                        String tempText;
                        // Every field starts empty, so an absent or blank column puts empty text
                        // into the page.
                        birthDate = "";
                        degree = "";
                        currentTrade = "";
                        graduate = "";
                        workPlace = "";
                        homePlace = "";
                        workYears = "";
                        photo = "";
                        currentPay = "";
                        wishPay = "";
                        wishJob = "";
                        wishWorkPlace = "";
                        onJobDate = "";
                        wishTrade = "";
                        require = "";
                        appraise = "";
                        workObject = "";
                        skillDesc = "";
                        resumeSign = "";
                        // The degree code is turned into text by V_sysfun with language "1"; the
                        // English block passes "2" to the same lookups.
                        degree = V_sysfun.System_Degree_Read(rs0["Degree"].ToString(), "1");
                        birthDate = "";
                        // A NULL BirthDate leaves the field empty. Otherwise the string form is
                        // parsed by Convert.ToDateTime and shown in the server culture's short
                        // date form; text that does not parse throws.
                        if (rs0["BirthDate"].ToString() != System.DBNull.Value.ToString())
                            birthDate = Convert.ToDateTime(rs0["BirthDate"].ToString()).ToShortDateString();
                        // Graduate is HTML-encoded, then every '-' becomes 年 and 月 is appended.
                        // For example, "2005-07" becomes "2005年07月".
                        graduate = Server.HtmlEncode(rs0["Graduate"].ToString());
                        graduate = graduate.Replace("-", "年") + "月";

                        // Work and home places are looked up from an area code and a city code
                        // through System_Place_Read.
                        workPlace = V_sysfun.System_Place_Read(rs0["WorkPlaceArea"].ToString(), rs0["WorkPlaceCity"].ToString(), "1");
                        homePlace = V_sysfun.System_Place_Read(rs0["HomePlaceArea"].ToString(), rs0["HomePlaceCity"].ToString(), "1");
                        // The uploaded photo is used only when PhotoKeep is "1" and PhotoUrl is
                        // non-empty; otherwise the default image is shown. Both paths are relative
                        // to the generated page's folder.
                        if ((rs0["PhotoKeep"].ToString() == "1") && (rs0["PhotoUrl"].ToString().Length > 0))
                        {
                            photo = "../../UpLoadfiles/Person/PhotoFile/" + Server.HtmlEncode(rs0["PhotoUrl"].ToString());
                        }
                        else
                        {
                            photo = "../../UpLoadfiles/Default/PersonPhoto.gif";
                        }
                        // The current trade code is turned into text; an empty result also drops
                        // this part from resumeSign below.
                        currentTrade = V_sysfun.System_Trade_Read(rs0["CurrentTrade"].ToString(), "1");

                        // Work years are formatted by V_comfun and reused both in {html_WorkYears}
                        // and in resumeSign.
                        workYears = V_comfun.Public_WorkYears(rs0["WorkYears"].ToString());
                        // Pay is built as type text, then the encoded amount, then currency text.
                        // An empty amount leaves the whole field empty, even if a type or currency
                        // is stored.
                        if (rs0["CurrentPay"].ToString().Length > 0)
                            currentPay = V_comfun.Public_PayType(rs0["CurrentPayType"].ToString()) + Server.HtmlEncode(rs0["CurrentPay"].ToString()) + V_comfun.Public_PayCurrency(rs0["CurrentPayCurrency"].ToString());
                        if (rs0["WishPay"].ToString().Length > 0)
                            wishPay = V_comfun.Public_PayType(rs0["WishPayType"].ToString()) + Server.HtmlEncode(rs0["WishPay"].ToString()) + V_comfun.Public_PayCurrency(rs0["WishPayCurrency"].ToString());
                        // WishTrade holds '|'-separated codes. The loop stops one short of the
                        // split length, so only entries followed by a '|' are read. For example,
                        // "3|7|" splits into "3", "7", "" and looks up "3" and "7".
                        if (rs0["WishTrade"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] WishTradeList = (rs0["WishTrade"].ToString()).Split('|');
                            for (int i = 0; i < WishTradeList.Length - 1; i++)
                            {
                                String tradeid = "";
                                tradeid = V_sysfun.System_Trade_Read(WishTradeList[i].ToString(), "1");
                                // Lookups that return empty text are dropped. Each kept name is
                                // followed by <br>, so the list ends with a trailing break.
                                if (tradeid != "")
                                    wishTrade = wishTrade + tradeid + "<br>";
                            }
                        }
                        //处理意向职位
                        if (rs0["WishJob"].ToString() != System.DBNull.Value.ToString())
                        {
                            // Each WishJob entry is a "type-job" pair split on '-', read with the
                            // same trailing-'|' rule. An entry without '-' has no tempArr[1] and
                            // throws IndexOutOfRangeException.
                            string[] WishJobList = (rs0["WishJob"]).ToString().Split('|');
                            for (int j = 0; j < WishJobList.Length - 1; j++)
                            {
                                String[] tempArr = WishJobList[j].ToString().Split('-');
                                string jobtypeid = "";
                                jobtypeid = V_sysfun.System_JobType_Read(tempArr[0].ToString(), tempArr[1].ToString(), "1");
                                if (jobtypeid != "")
                                    wishJob = wishJob + jobtypeid + "<br>";
                            }
                        }
                        //处理意向工作地
                        if (rs0["WishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                        {
                            // WishWorkPlace entries are "area-city" pairs, read with the same
                            // trailing-'|' rule and passed to System_Place_Read.
                            string[] WishWorkPlaceList = (rs0["WishWorkPlace"].ToString()).Split('|');

                            for (int k = 0; k < WishWorkPlaceList.Length - 1; k++)
                            {
                                string[] tempArr = WishWorkPlaceList[k].ToString().Split('-');
                                string workplaceid = "";
                                workplaceid = V_sysfun.System_Place_Read(tempArr[0].ToString(), tempArr[1].ToString(), "1");
                                if (workplaceid != "")
                                    wishWorkPlace = wishWorkPlace + "、" + workplaceid;
                            }
                            // Each place is added with a leading 、, and Substring(1) drops the
                            // first one. For example, A and B build "、A、B", which becomes "A、B".
                            if (wishWorkPlace.Length > 0) wishWorkPlace = wishWorkPlace.Substring(1).ToString();
                        }
                        //入职时间类型
                        if (rs0["OnJobType"].ToString() != "0")
                            onJobDate = V_comfun.Person_OnDateType(rs0["OnJobType"].ToString());
                        else
                            onJobDate = Server.HtmlEncode(rs0["OnJobDate"].ToString());

                        if (rs0["Require"].ToString().Length > 0)
                        {
                            // The text is HTML-encoded first, then line breaks and spaces are
                            // turned into markup. Doing it in the other order would escape the
                            // inserted <br> and &nbsp;.
                            tempText = Server.HtmlEncode(rs0["Require"].ToString());
                            tempText = tempText.Replace("\n", "<br>");
                            tempText = tempText.Replace(" ", "&nbsp;");
                            // Require becomes a complete table row spanning four columns plus a
                            // 1px separator row, so the template slot gets nothing at all when the
                            // text is empty.
                            require = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + tempText + "</td></tr>";
                            require += "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        // resumeSign joins trade, work years, degree and work place, each with a "
                        // | " prefix.
                        if (currentTrade.Length > 0)
                            resumeSign = resumeSign + " | " + currentTrade.ToString();
                        if (workYears.Length > 0)
                            resumeSign = resumeSign + " | " + workYears.ToString();
                        if (degree.Length > 0)
                            resumeSign = resumeSign + " | " + degree.ToString();
                        if (workPlace.Length > 0)
                            resumeSign = resumeSign + " | " + workPlace.ToString();

                        // Dropping the first three characters removes the leading " | ". For
                        // example, " | IT | 本科" becomes "IT | 本科". When all four parts are empty
                        // the string stays empty.
                        if (resumeSign.Length > 3) resumeSign = resumeSign.Substring(3);



                        // The appraisal text gets the same encode, then <br>, then &nbsp;
                        // treatment as Require, but is inserted bare into the template.
                        if (rs0["Appraise"].ToString().Length > 0)
                        {
                            tempText = Server.HtmlEncode(rs0["Appraise"].ToString());
                            tempText = tempText.Replace("\n", "<br>");
                            tempText = tempText.Replace(" ", "&nbsp;");
                            appraise = tempText;
                        }

                        // The career objective becomes a two-column row pair, label plus text and
                        // then a grey separator, and is empty when the column is empty.
                        if (rs0["WorkObject"].ToString().Length > 0)
                        {
                            tempText = Server.HtmlEncode(rs0["WorkObject"].ToString());
                            tempText = tempText.Replace("\n", "<br>");
                            tempText = tempText.Replace(" ", "&nbsp;");
                            workObject = "<TR vAlign=top>";
                            workObject = workObject + "<TD style=PADDING-LEFT: 5px width=14%>职业目标：</TD><TD>" + tempText + "</TD>";
                            workObject += "</TR>";
                            workObject += "<TR>";
                            workObject += "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                            workObject += "</TR>";
                        }

                        // SkillDesc is converted like Appraise and fills the skill block that
                        // StateSkill and SkillKeep switch on above.
                        if (rs0["SkillDesc"].ToString().Length > 0)
                        {
                            tempText = Server.HtmlEncode(rs0["SkillDesc"].ToString());
                            tempText = tempText.Replace("\n", "<br>");
                            tempText = tempText.Replace(" ", "&nbsp;");
                            skillDesc = tempText;
                        }

                        // The shown résumé number is the literal "21000" followed by Resid; for
                        // example, Resid "58" displays "2100058".
                        HtmlContent = HtmlContent.Replace("{html_Resumeid}", "21000" + Resid);
                        // UpdateDate is converted with no NULL check, unlike BirthDate, so the
                        // column is expected to hold a parseable date.
                        HtmlContent = HtmlContent.Replace("{html_UpdateDate}", Convert.ToDateTime(rs0["UpdateDate"].ToString()).ToShortDateString());
                        // Free-text columns such as ResumeName, RealName, Country and Stature are
                        // HTML-encoded before insertion. Coded columns go through V_comfun or
                        // V_sysfun lookups instead.
                        HtmlContent = HtmlContent.Replace("{html_ResumeName}", Server.HtmlEncode(rs0["ResumeName"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_ResumeSign}", resumeSign);
                        HtmlContent = HtmlContent.Replace("{html_RealName}", Server.HtmlEncode(rs0["RealName"].ToString()));
                        // Sex, marriage, polity, job level, abroad and job property are coded
                        // values mapped to display text by V_comfun.
                        HtmlContent = HtmlContent.Replace("{html_Sex}", V_comfun.Person_Sex(rs0["Sex"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_BirthDate}", birthDate);
                        HtmlContent = HtmlContent.Replace("{html_Marriage}", V_comfun.Person_Marriage(rs0["Marriage"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_Country}", Server.HtmlEncode(rs0["Country"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_Nation}", V_sysfun.System_Nation_Read(rs0["Nation"].ToString(), "1"));
                        // Stature is encoded and given a literal "CM" suffix, so an empty value
                        // still displays "CM".
                        HtmlContent = HtmlContent.Replace("{html_Stature}", Server.HtmlEncode(rs0["Stature"].ToString()) + "CM");
                        HtmlContent = HtmlContent.Replace("{html_Polity}", V_comfun.Person_Polity(rs0["Polity"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_Degree}", degree);
                        HtmlContent = HtmlContent.Replace("{html_Graduate}", graduate);
                        HtmlContent = HtmlContent.Replace("{html_WorkPlace}", workPlace);
                        HtmlContent = HtmlContent.Replace("{html_HomePlace}", homePlace);
                        HtmlContent = HtmlContent.Replace("{html_Photo}", photo);
                        HtmlContent = HtmlContent.Replace("{html_CurrentTrade}", currentTrade);
                        // The current job is resolved from a job-type code and a job code, both
                        // passed to System_JobType_Read with language "1".
                        HtmlContent = HtmlContent.Replace("{html_CurrentJob}", V_sysfun.System_JobType_Read(rs0["CurrentJobType"].ToString(), rs0["CurrentJob"].ToString(), "1"));
                        HtmlContent = HtmlContent.Replace("{html_CurrentJobLevel}", V_comfun.Person_CurrentJobLevel(rs0["CurrentJobLevel"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_WorkYears}", workYears);
                        HtmlContent = HtmlContent.Replace("{html_CurrentPay}", currentPay);
                        HtmlContent = HtmlContent.Replace("{html_Abroad}", V_comfun.Person_Abroad(rs0["Abroad"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_WishJobProperty}", V_comfun.Public_JobProperty(rs0["WishJobProperty"].ToString()));

                        // The three wish lists are inserted as built above: places separated by 、,
                        // trades and jobs each ending with <br>.
                        HtmlContent = HtmlContent.Replace("{html_WishWorkPlace}", wishWorkPlace);
                        HtmlContent = HtmlContent.Replace("{html_WishTrade}", wishTrade);
                        HtmlContent = HtmlContent.Replace("{html_WishJob}", wishJob);
                        HtmlContent = HtmlContent.Replace("{html_WishPay}", wishPay);

                        HtmlContent = HtmlContent.Replace("{html_OnJobDate}", onJobDate);
                        HtmlContent = HtmlContent.Replace("{html_Require}", require);
                        HtmlContent = HtmlContent.Replace("{html_Appraise}", appraise);
                        HtmlContent = HtmlContent.Replace("{html_WorkObject}", workObject);
                        HtmlContent = HtmlContent.Replace("{html_SkillDesc}", skillDesc);

                    }
                    // rs0 is closed whether or not Read returned a row.
                    rs0.Close();
                }
                else HtmlContent = HtmlContent.Replace("{html_CnResume}", "style='display:none'");


                //==============================
                //英文简历模板处理
                if (L_EnResume == "1")
                {
                    // The English part mirrors the Chinese one with En-prefixed placeholders. When
                    // EnResume is not "1", only {html_EnResume} is hidden by the else branch.
                    string enLanguageTable;
                    string enEducateTable, enWorkTable, enTrainTable, enItSkillTable, enItemTable, enCertTable, enAddonsTable;
                    HtmlContent = HtmlContent.Replace("{html_EnResume}", "style='display:'");

                    // The English wish job and appraisal blocks depend only on their En flags;
                    // their content is filled from the English detail row.
                    if (rsResume["EnStateWishJob"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_EnWishJobDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_EnWishJobDiv}", "display:none");

                    if (rsResume["EnStateAppraise"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_EnAppraiseDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_EnAppraiseDiv}", "display:none");

                    if (rsResume["EnStateEducate"].ToString() == "1")
                    {
                        // English section tables come from the Reader_En* helpers and are fetched
                        // only for visible sections; hidden ones get empty table text.
                        enEducateTable = Reader_EnEducate(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnEducateDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnEducateTable}", enEducateTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnEducateDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnEducateTable}", "");
                    }

                    if (rsResume["EnStateWork"].ToString() == "1")
                    {
                        // The English work table comes from Reader_EnWork under the same show/hide
                        // rule.
                        enWorkTable = Reader_EnWork(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnWorkDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnWorkTable}", enWorkTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnWorkDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnWorkTable}", "");
                    }

                    if (rsResume["EnStateLanguage"].ToString() == "1")
                    {
                        // The English language table comes from Reader_EnLanguage when
                        // EnStateLanguage is "1".
                        enLanguageTable = Reader_EnLanguage(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnLanguageDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnLanguageTable}", enLanguageTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnLanguageDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnLanguageTable}", "");
                    }

                    // The English skill block needs both EnStateSkill and EnSkillKeep to be "1".
                    if (rsResume["EnStateSkill"].ToString() == "1" && rsResume["EnSkillKeep"].ToString() == "1")
                        HtmlContent = HtmlContent.Replace("{html_EnSkillDiv}", "display:");
                    else
                        HtmlContent = HtmlContent.Replace("{html_EnSkillDiv}", "display:none");

                    if (rsResume["EnStateTrain"].ToString() == "1")
                    {
                        // The English training table comes from Reader_EnTrain when EnStateTrain
                        // is "1".
                        enTrainTable = Reader_EnTrain(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnTrainDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnTrainTable}", enTrainTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnTrainDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnTrainTable}", "");
                    }

                    if (rsResume["EnStateIt"].ToString() == "1")
                    {
                        // The English IT skill table comes from Reader_EnItSkill when EnStateIt is
                        // "1".
                        enItSkillTable = Reader_EnItSkill(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnItSkillDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnItSkillTable}", enItSkillTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnItSkillDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnItSkillTable}", "");
                    }

                    if (rsResume["EnStateItem"].ToString() == "1")
                    {
                        // The English project table comes from Reader_EnItem when EnStateItem is
                        // "1".
                        enItemTable = Reader_EnItem(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnItemDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnItemTable}", enItemTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnItemDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnItemTable}", "");
                    }

                    if (rsResume["EnStateCert"].ToString() == "1")
                    {
                        // The English certificate table comes from Reader_EnCert when EnStateCert
                        // is "1".
                        enCertTable = Reader_EnCert(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnCertDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnCertTable}", enCertTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnCertDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnCertTable}", "");
                    }

                    if (rsResume["EnStateAddons"].ToString() == "1")
                    {
                        // The English add-on table comes from Reader_EnAddons when EnStateAddons
                        // is "1".
                        enAddonsTable = Reader_EnAddons(Perid, Resid);
                        HtmlContent = HtmlContent.Replace("{html_EnAddonsDiv}", "display:");
                        HtmlContent = HtmlContent.Replace("{html_EnAddonsTable}", enAddonsTable);
                    }
                    else
                    {
                        HtmlContent = HtmlContent.Replace("{html_EnAddonsDiv}", "display:none");
                        HtmlContent = HtmlContent.Replace("{html_EnAddonsTable}", "");
                    }

                    // The English detail reader mixes En-prefixed columns (trade, work years, pay,
                    // wish lists, on-job, require, appraise, objective, skill, real name, country,
                    // current job, abroad, job property) with unprefixed ones shared with the
                    // Chinese row.
                    SqlDataReader rs1 = Person_Browse_EResumeDetail_Read(Perid, Resid);

                    if (rs1.Read())
                    {
                        String enBirthDate, enDegree, enCurrentTrade, enGraduate, enWorkPlace, enHomePlace, enWorkYears, enPhoto, enCurrentPay, enWishPay, enWishJob, enWishWorkPlace, enOnJobDate, enWishTrade, enRequire, enAppraise, enWorkObject, enSkillDesc, enResumeSign;
                        String entempText;
                        // Each English field starts empty, so a blank column yields empty text in
                        // the page.
                        enBirthDate = "";
                        enDegree = "";
                        enCurrentTrade = "";
                        enGraduate = "";
                        enWorkPlace = "";
                        enHomePlace = "";
                        enPhoto = "";
                        enCurrentPay = "";
                        enWishPay = "";
                        enWishJob = "";
                        enWishWorkPlace = "";
                        enOnJobDate = "";
                        enWishTrade = "";
                        enRequire = "";
                        enAppraise = "";
                        enWorkObject = "";
                        enSkillDesc = "";
                        enResumeSign = "";
                        // Language code "2" makes the V_sysfun lookups return English text for
                        // degree, place, trade, job type and nation.
                        enDegree = V_sysfun.System_Degree_Read(rs1["Degree"].ToString(), "2");
                        enBirthDate = "";
                        // A NULL BirthDate leaves the English date empty; otherwise it is parsed
                        // and shown in the server culture's short date form.
                        if (rs1["BirthDate"].ToString() != System.DBNull.Value.ToString())
                            enBirthDate = Convert.ToDateTime(rs1["BirthDate"].ToString()).ToShortDateString();
                        // The English graduation value goes through the same '-' to 年 and trailing
                        // 月 conversion as the Chinese one.
                        enGraduate = Server.HtmlEncode(rs1["Graduate"].ToString());
                        enGraduate = enGraduate.Replace("-", "年") + "月";

                        enWorkPlace = V_sysfun.System_Place_Read(rs1["WorkPlaceArea"].ToString(), rs1["WorkPlaceCity"].ToString(), "2");
                        enHomePlace = V_sysfun.System_Place_Read(rs1["HomePlaceArea"].ToString(), rs1["HomePlaceCity"].ToString(), "2");
                        // The photo rule matches the Chinese block: PhotoKeep "1" with a non-empty
                        // PhotoUrl, otherwise the default image.
                        if ((rs1["PhotoKeep"].ToString() == "1") && (rs1["PhotoUrl"].ToString().Length > 0))
                        {
                            enPhoto = "../../UpLoadfiles/Person/PhotoFile/" + Server.HtmlEncode(rs1["PhotoUrl"].ToString());
                        }
                        else
                        {
                            enPhoto = "../../UpLoadfiles/Default/PersonPhoto.gif";
                        }
                        // The English trade and work years come from the En columns, not from the
                        // values used in the Chinese part.
                        enCurrentTrade = V_sysfun.System_Trade_Read(rs1["EnCurrentTrade"].ToString(), "2");
                        enWorkYears = V_comfun.Public_EnWorkYears(rs1["EnWorkYears"].ToString());

                        // English pay is type text, then the encoded amount, then currency text,
                        // and is empty when the amount column is empty.
                        if (rs1["EnCurrentPay"].ToString().Length > 0)
                            enCurrentPay = V_comfun.Public_EnPayType(rs1["EnCurrentPayType"].ToString()) + Server.HtmlEncode(rs1["EnCurrentPay"].ToString()) + V_comfun.Public_EnPayCurrency(rs1["EnCurrentPayCurrency"].ToString());
                        if (rs1["EnWishPay"].ToString().Length > 0)
                            enWishPay = V_comfun.Public_EnPayType(rs1["EnWishPayType"].ToString()) + Server.HtmlEncode(rs1["EnWishPay"].ToString()) + V_comfun.Public_EnPayCurrency(rs1["EnWishPayCurrency"].ToString());
                        if (rs1["EnWishTrade"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] EnWishTradeList = (rs1["EnWishTrade"].ToString()).Split('|');
                            // This loop uses the same trailing-'|' rule as the Chinese one: "3|7|"
                            // reads "3" and "7".
                            for (int m = 0; m < EnWishTradeList.Length - 1; m++)
                            {
                                String enrtradeArty = "";
                                enrtradeArty = V_sysfun.System_Trade_Read(EnWishTradeList[m].ToString(), "2");
                                if (enrtradeArty != "")
                                    enWishTrade = enWishTrade + enrtradeArty + "<br>";
                            }
                        }

                        //处理意向职位
                        if (rs1["EnWishJob"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] EnWishJobList = (rs1["EnWishJob"]).ToString().Split('|');
                            // English wish jobs are "type-job" pairs; an entry without '-' throws
                            // IndexOutOfRangeException on tempArr[1].
                            for (int n = 0; n < EnWishJobList.Length - 1; n++)
                            {
                                String[] tempArr = EnWishJobList[n].ToString().Split('-');
                                string enJobName = "";
                                enJobName = V_sysfun.System_JobType_Read(tempArr[0].ToString(), tempArr[1].ToString(), "2");
                                if (enJobName != "")
                                    enWishJob = enWishJob + enJobName + "<br>";
                            }
                        }
                        //处理意向工作地
                        if (rs1["EnWishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] EnWishWorkPlaceList = (rs1["EnWishWorkPlace"].ToString()).Split('|');
                            // English places are joined with the same 、 separator as the Chinese
                            // list, and the leading one is removed below.
                            for (int p = 0; p < EnWishWorkPlaceList.Length - 1; p++)
                            {
                                String[] tempArr = EnWishWorkPlaceList[p].ToString().Split('-');
                                string enPlaceName = "";
                                enPlaceName = V_sysfun.System_Place_Read(tempArr[0].ToString(), tempArr[1].ToString(), "2");
                                if (enPlaceName != "")
                                    enWishWorkPlace = enWishWorkPlace + "、" + enPlaceName;
                            }
                            // Substring(1) drops the single leading 、, so "、A、B" becomes "A、B".
                            if (enWishWorkPlace.Length > 0) enWishWorkPlace = enWishWorkPlace.Substring(1).ToString();
                        }

                        //入职时间类型
                        if (rs1["EnOnJobType"].ToString() != "0")
                            enOnJobDate = V_comfun.Person_EnOnDateType(rs1["EnOnJobType"].ToString());
                        else
                            enOnJobDate = Server.HtmlEncode(rs1["EnOnJobDate"].ToString());

                        // The English requirement row uses the same four-column layout and
                        // separator as the Chinese one, with an English label.
                        if (rs1["EnRequire"].ToString().Length > 0)
                        {
                            entempText = Server.HtmlEncode(rs1["EnRequire"].ToString());
                            entempText = entempText.Replace("\n", "<br>");
                            entempText = entempText.Replace(" ", "&nbsp;");
                            enRequire = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + entempText + "</td></tr>";
                            enRequire += "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        // The English summary line follows the same " | " join and the same
                        // three-character trim as the Chinese one.
                        if (enCurrentTrade.Length > 0)
                            enResumeSign = enResumeSign + " | " + enCurrentTrade.ToString();
                        if (enWorkYears.Length > 0)
                            enResumeSign = enResumeSign + " | " + enWorkYears.ToString();
                        if (enDegree.Length > 0)
                            enResumeSign = enResumeSign + " | " + enDegree.ToString();
                        if (enWorkPlace.Length > 0)
                            enResumeSign = enResumeSign + " | " + enWorkPlace.ToString();

                        if (enResumeSign.Length > 3) enResumeSign = enResumeSign.Substring(3);

                        // EnAppraise is HTML-encoded before <br> and &nbsp; are inserted, so the
                        // added markup is not escaped.
                        if (rs1["EnAppraise"].ToString().Length > 0)
                        {
                            entempText = Server.HtmlEncode(rs1["EnAppraise"].ToString());
                            entempText = entempText.Replace("\n", "<br>");
                            entempText = entempText.Replace(" ", "&nbsp;");
                            enAppraise = entempText;
                        }

                        // The English objective becomes a two-column row pair, label plus text and
                        // then a grey separator.
                        if (rs1["EnWorkObject"].ToString().Length > 0)
                        {
                            entempText = Server.HtmlEncode(rs1["EnWorkObject"].ToString());
                            entempText = entempText.Replace("\n", "<br>");
                            entempText = entempText.Replace(" ", "&nbsp;");
                            enWorkObject = "<TR vAlign=top>";
                            enWorkObject = enWorkObject + "<TD style=PADDING-LEFT: 5px width=14%>Objective:</TD><TD>" + entempText + "</TD>";
                            enWorkObject += "</TR>";
                            enWorkObject += "<TR>";
                            enWorkObject += "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                            enWorkObject += "</TR>";
                        }

                        // EnSkillDesc is converted the same way and fills the block that
                        // EnStateSkill and EnSkillKeep control.
                        if (rs1["EnSkillDesc"].ToString().Length > 0)
                        {
                            entempText = Server.HtmlEncode(rs1["EnSkillDesc"].ToString());
                            entempText = entempText.Replace("\n", "<br>");
                            entempText = entempText.Replace(" ", "&nbsp;");
                            enSkillDesc = entempText;
                        }

                        // The English résumé number uses the same "21000" prefix followed by
                        // Resid.
                        HtmlContent = HtmlContent.Replace("{html_EnResumeid}", "21000" + Resid);
                        // UpdateDate and ResumeName come from the same unprefixed columns the
                        // Chinese block reads.
                        HtmlContent = HtmlContent.Replace("{html_EnUpdateDate}", Convert.ToDateTime(rs1["UpdateDate"].ToString()).ToShortDateString());
                        HtmlContent = HtmlContent.Replace("{html_EnResumeName}", Server.HtmlEncode(rs1["ResumeName"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnResumeSign}", enResumeSign);
                        HtmlContent = HtmlContent.Replace("{html_EnRealName}", Server.HtmlEncode(rs1["EnRealName"].ToString()));
                        // Sex, marriage and polity codes are mapped by the En variants of the
                        // V_comfun helpers.
                        HtmlContent = HtmlContent.Replace("{html_EnSex}", V_comfun.Person_EnSex(rs1["Sex"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnBirthDate}", enBirthDate);
                        HtmlContent = HtmlContent.Replace("{html_EnMarriage}", V_comfun.Person_EnMarriage(rs1["Marriage"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnCountry}", Server.HtmlEncode(rs1["EnCountry"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnNation}", V_sysfun.System_Nation_Read(rs1["Nation"].ToString(), "2"));
                        HtmlContent = HtmlContent.Replace("{html_EnStature}", Server.HtmlEncode(rs1["Stature"].ToString()) + "CM");
                        HtmlContent = HtmlContent.Replace("{html_EnPolity}", V_comfun.Person_EnPolity(rs1["Polity"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnDegree}", enDegree);
                        HtmlContent = HtmlContent.Replace("{html_EnGraduate}", enGraduate);
                        HtmlContent = HtmlContent.Replace("{html_EnHomePlace}", enHomePlace);
                        HtmlContent = HtmlContent.Replace("{html_EnWorkPlace}", enWorkPlace);
                        HtmlContent = HtmlContent.Replace("{html_EnPhoto}", enPhoto);
                        HtmlContent = HtmlContent.Replace("{html_EnCurrentTrade}", enCurrentTrade);
                        // The English current job uses the En job-type and job columns with
                        // language "2".
                        HtmlContent = HtmlContent.Replace("{html_EnCurrentJob}", V_sysfun.System_JobType_Read(rs1["EnCurrentJobType"].ToString(), rs1["EnCurrentJob"].ToString(), "2"));
                        HtmlContent = HtmlContent.Replace("{html_EnCurrentJobLevel}", V_comfun.Person_EnCurrentJobLevel(rs1["EnCurrentJobLevel"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnWorkYears}", enWorkYears);
                        HtmlContent = HtmlContent.Replace("{html_EnCurrentPay}", enCurrentPay);

                        // Abroad and job property come from En columns through the English
                        // V_comfun mappers.
                        HtmlContent = HtmlContent.Replace("{html_EnAbroad}", V_comfun.Person_EnAbroad(rs1["EnAbroad"].ToString()));
                        HtmlContent = HtmlContent.Replace("{html_EnWishJobProperty}", V_comfun.Public_EnJobProperty(rs1["EnWishJobProperty"].ToString()));

                        HtmlContent = HtmlContent.Replace("{html_EnWishWorkPlace}", enWishWorkPlace);
                        HtmlContent = HtmlContent.Replace("{html_EnWishTrade}", enWishTrade);
                        HtmlContent = HtmlContent.Replace("{html_EnWishJob}", enWishJob);
                        HtmlContent = HtmlContent.Replace("{html_EnWishPay}", enWishPay);

                        HtmlContent = HtmlContent.Replace("{html_EnOnJobDate}", enOnJobDate);
                        HtmlContent = HtmlContent.Replace("{html_EnRequire}", enRequire);
                        HtmlContent = HtmlContent.Replace("{html_EnAppraise}", enAppraise);
                        HtmlContent = HtmlContent.Replace("{html_EnWorkObject}", enWorkObject);
                        HtmlContent = HtmlContent.Replace("{html_EnSkillDesc}", enSkillDesc);
                    }
                    // rs1 is closed whether or not a detail row was found.
                    rs1.Close();
                }
                else HtmlContent = HtmlContent.Replace("{html_EnResume}", "style='display:none'");

                string ResumeLogoContent;


                // The default logo is 160x50. A sub-site with a matching row in bst_System_SubWeb
                // replaces it with its own 190x60 image.
                ResumeLogoContent = "<img src=../../Images/Public/Logo_Resume.jpg width=160 height=50 border=0>";
                if (Subid != "0")
                {
                    // This runs only for a non-"0" Subid from the résumé row; when no row matches,
                    // the default logo is kept.
                    SqlDataReader rsa = V_DB.ReaderRows("Select LogoUrl From [bst_System_SubWeb] Where Webid=" + Subid + "");
                    if (rsa.Read())
                    {
                        ResumeLogoContent = "<img src=../../Uploadfiles/Other/CityLogo/" + rsa["LogoUrl"].ToString() + " width=190 height=60 border=0>";
                    }
                    rsa.Close();

                }
                // The shared placeholders are filled after both language parts. Replace changes
                // every occurrence, so each placeholder may appear any number of times in the
                // template.
                HtmlContent = HtmlContent.Replace("{html_Resid}", Resid);
                HtmlContent = HtmlContent.Replace("{html_Perid}", Perid);
                HtmlContent = HtmlContent.Replace("{html_Subid}", Subid);
                HtmlContent = HtmlContent.Replace("{html_Templateid}", TemplateID);
                // Colours come from the template row or the fallback values chosen earlier.
                HtmlContent = HtmlContent.Replace("{html_BackColor}", BackColor);
                HtmlContent = HtmlContent.Replace("{html_Border}", Border);
                HtmlContent = HtmlContent.Replace("{html_ModlueColor}", ModlueColor);
                HtmlContent = HtmlContent.Replace("{html_ModlueFontColor}", ModlueFontColor);
                // The site header values are empty when the header lookup found nothing.
                HtmlContent = HtmlContent.Replace("{html_WebUrl}", WebUrl);
                HtmlContent = HtmlContent.Replace("{html_WebDomain}", WebDomain);
                HtmlContent = HtmlContent.Replace("{html_WebName}", WebName);
                HtmlContent = HtmlContent.Replace("{html_ResumeLogo}", ResumeLogoContent);

                //写入文件 
                String FileName;
                // The output file is named after Resid alone, so rebuilding the same résumé
                // replaces its earlier page.
                FileName = Server.MapPath("../Html/Resume/" + Resid + ".html");

                // An existing page is deleted before writing, and the writer below also opens with
                // append set to false.
                if (File.Exists(FileName))
                    File.Delete(FileName);
                // The page is written with Encoding.Default, the encoding used to read the
                // template.
                StreamWriter sw = new StreamWriter(FileName, false, Encoding.Default, 1024);
                sw.WriteLine(HtmlContent);
                sw.Close();
                // Success is reported only after the writer has been closed and the file is
                // complete.
                BackResult = "1";

            }
            // The résumé reader is closed on both the found and not-found paths before the result
            // is returned.
            rsResume.Close();
            return BackResult;

        }
    }
}
