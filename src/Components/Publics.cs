/*
 * Helpers shared by pages that inherit this Page subclass. Some reshape or check text: they strip
 * listed words and characters from input, cut text between two markers, check digit strings, back
 * addresses and ID numbers, and escape names for scripts. Others read the clock and the host to
 * build file names, offset dates and name the operating system. SendMail passes settings to
 * System.Web.Mail, and UpFileTaken runs one count query through the ConnectionString field, the
 * only instance state. The long tail maps stored codes to Chinese or English labels.
 * IdCode_Validator is the one method that calls another here (IsNumeric), and Public_ToDate and
 * Public_ServiceTerm take the same three unit keys.
 */
using System;
using System.Web.UI;
using System.Text.RegularExpressions;

namespace DranoVio.Components
{
    /// <summary>
    /// Inherits System.Web.UI.Page, so a page class can derive from it and call these helpers as
    /// its own. UpFileTaken is the only method that reads instance state. IsLocalUrl,
    /// IsPlainLocalUrl and JsEncode are static and need no instance.
    /// </summary>
    public class Publics : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the "ConnectionString" appSettings key each time an instance is created,
        /// before the constructor body runs. If the key is absent, the indexer gives null and
        /// ToString throws, so creating any page built on this class fails.
        /// </summary>
        public string ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"].ToString();
		/// <summary>
		/// Empty; the field initializer above is all the setup an instance gets.
		/// </summary>
		public Publics()
		{
		}
		/// <summary>
        /// 用于去掉数据库敏感字符（防止SQL注入）
		/// </summary>
		/// <param name="inputString">需要检查的字符串</param>
		/// <returns>去掉敏感字母后的字符串</returns>
		public string ReplaceString(string inputString)
		{
			//去掉前后空格			
			inputString = inputString.Trim();
			//去掉单引号
			inputString = inputString.Replace("'","");
			//去掉分号
			inputString = inputString.Replace(";","");
			//去掉特定单词
			inputString = inputString.Replace("exec","");
			// Each Replace works on the result of the step before and matches case exactly. Whole
			// words lose the listed pieces, not just standalone keywords: "description" becomes
			// "deion", "account" becomes "a", and "Selection" stays as it is because of its
			// capital S. A null input has already thrown at Trim above.
			inputString = inputString.Replace("insert","");
			inputString = inputString.Replace("select","");
			inputString = inputString.Replace("delete","");
			inputString = inputString.Replace("update","");
			inputString = inputString.Replace("count","");
            // Removes every asterisk, wherever it appears.
            inputString = inputString.Replace("*", "");
			// Matches only the two-character sequence percent-then-bar; a lone % or | is kept.
			inputString = inputString.Replace("%|","");
			// Runs before the "char" step, so both spellings are stripped, for example "varchar"
			// becomes "var".
			inputString = inputString.Replace("chr","");
			inputString = inputString.Replace("master","");
			inputString = inputString.Replace("truncate","");
			inputString = inputString.Replace("char","");
			inputString = inputString.Replace("declare","");
			// "script" is stripped here but not by ReplaceRichString, which instead strips "and"
			// and "mid".
			inputString = inputString.Replace("script","");
			// Returns the stripped string. A string made only of whitespace or of listed words
			// ends up as "".
			return inputString.ToString();
		}

        /// <summary>
        /// 用于去掉数据库敏感字符（防止SQL注入）-富文本框
        /// </summary>
        /// <param name="inputString">需要检查的字符串</param>
        /// <returns>去掉敏感字母后的字符串</returns>
        public string ReplaceRichString(string inputString)
        {
            //去掉特定单词
            inputString = inputString.Replace("'", "");
            // There is no Trim in this variant, so leading and trailing spaces and line breaks in
            // rich text are kept. A null input throws at the first Replace, one line above.
            inputString = inputString.Replace(";", "");
            // Strips "and" inside any word, for example "brand" becomes "br" and "command" becomes
            // "comm". Text in a rich editor is affected wherever the letters occur.
            inputString = inputString.Replace("and", "");
            inputString = inputString.Replace("exec", "");
            inputString = inputString.Replace("insert", "");
            inputString = inputString.Replace("select", "");
            inputString = inputString.Replace("delete", "");
            inputString = inputString.Replace("update", "");
            inputString = inputString.Replace("count", "");
            inputString = inputString.Replace("*", "");
            inputString = inputString.Replace("%|", "");
            inputString = inputString.Replace("chr", "");
            // "mid" is only in this variant: "midnight" becomes "night".
            inputString = inputString.Replace("mid", "");
            inputString = inputString.Replace("master", "");
            inputString = inputString.Replace("truncate", "");
            inputString = inputString.Replace("char", "");
            inputString = inputString.Replace("declare", "");
            // Like ReplaceString, the steps run in order on the running result, and the match is
            // case-sensitive.
            return inputString.ToString();
        }

        /// <summary>
        /// 生成文件名
        /// </summary>
        public string BuildFileName()
        {
            // Builds a 20-character name: 4-digit year, then month, day, hour, minute and second
            // padded to two digits, then six random digits. For month 3, day 5 and 9:07:02 with
            // random 123456, everything after the year reads 0305090702123456.
            string FileName, SortFlag, TimeYear, TimeMonth, TimeDay, TimeHour, TimeMinute, TimeSecond;
            // A new Random is created on each call and seeded from the clock by the framework.
            System.Random MyRandom = new Random();
            // Next's upper bound is exclusive, so SortFlag is 100000 to 999998, always six digits
            // with no padding needed.
            SortFlag = MyRandom.Next(100000, 999999).ToString();
            // Each part reads DateTime.Now separately, in local server time.
            TimeYear = System.DateTime.Now.Year.ToString();
            TimeMonth = System.DateTime.Now.Month.ToString();
            TimeDay = System.DateTime.Now.Day.ToString();
            TimeHour = System.DateTime.Now.Hour.ToString();
            TimeMinute = System.DateTime.Now.Minute.ToString();
            TimeSecond = System.DateTime.Now.Second.ToString();
            // Prefixing the char '0' to a string concatenates, so "3" becomes "03"; the year needs
            // no padding because it already has four digits.
            if (TimeMonth.Length < 2)
            {
                TimeMonth = '0' + TimeMonth;
            }
            if (TimeDay.Length < 2)
            {
                TimeDay = '0' + TimeDay;
            }
            if (TimeHour.Length < 2)
            {
                TimeHour = '0' + TimeHour;
            }
            if (TimeMinute.Length < 2)
            {
                TimeMinute = '0' + TimeMinute;
            }
            if (TimeSecond.Length < 2)
            {
                TimeSecond = '0' + TimeSecond;
            }
            // Only digits are produced. The caller adds any extension or folder.
            FileName = (TimeYear + TimeMonth + TimeDay + TimeHour + TimeMinute + TimeSecond) + SortFlag;
            return (FileName);
        }

        /// <summary>
        /// 获取操作系统版本
        /// </summary>
        public string Public_OsType()
        {
            // OSVersion.ToString() gives text such as "Microsoft Windows NT 5.1.2600 Service Pack
            // 2", and the checks below search it for substrings.
            string OsType = System.Environment.OSVersion.ToString();
            string MyOsType = "";
            // The 5.0, 5.1 and 5.2 checks must stay before the general "Windows NT" test. Any NT
            // text they miss, such as "Windows NT 6.1", falls through to "WinNT".
            if (OsType.IndexOf("Windows NT 5.0") >= 0)
            {
                MyOsType = "Win2000";
            }
            else if (OsType.IndexOf("Windows NT 5.1") >= 0)
            {
                MyOsType = "WinXp";
            }
            else if (OsType.IndexOf("Windows NT 5.2") >= 0)
            {
                MyOsType = "Win2003";
            }
            else if (OsType.IndexOf("Windows NT") >= 0)
            {
                MyOsType = "WinNT";
            }
            else if (OsType.IndexOf("Windows 9") >= 0)
            {
                MyOsType = "Win9X";
            }
            else if ((OsType.IndexOf("linux") >= 0)||(OsType.IndexOf("Unix") >= 0))
            {
                // The returned label is Chinese text meaning Unix-like.
                MyOsType = "类Unix";
            }
            else if (OsType.IndexOf("Mac") >= 0)
            {
                MyOsType = "Mac";
            }
            else
            {
                MyOsType = "Other";
            }
            return (MyOsType);
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        public string CutString(string str, string bs, string es)
        {
            // bs and es are placed into the pattern as regular-expression text, not escaped. The
            // lazy ".+?" takes the shortest run of at least one character between them, and only
            // the first match is used. Because "." does not match a newline by default, markers
            // separated by a line break are not found.
            string oldstr = str;
            // For str "a<b>xy</b>c", bs "<b>" and es "</b>", the match is "<b>xy</b>" (9
            // characters).
            Match m = Regex.Match(oldstr, "(" + bs + ").+?(" + es + ")");
            string matched = m.ToString();
            if (matched.Length > 0)
            {
                // Cuts off bs.Length characters at the front and es.Length at the end. For the
                // example above this is Substring(3, 9-3-4 = 2), giving "xy".
                return matched.Substring(bs.Length, (matched.Length - bs.Length) - es.Length);
            }
            // No match gives an empty Match, whose ToString is "", so "" is returned.
            return "";
        }


        /// <summary>
        /// TermUint must be exactly "day", "month" or "year", the same keys Public_ServiceTerm
        /// labels; any other value returns "". A negative Terms moves back in time.
        /// </summary>
        public string Public_ToDate(string TermUint, int Terms)
        {
            string GoToDate = "";
            switch (TermUint)
            {
                case "day":
                    // ToShortDateString formats in the current thread culture, so the text varies
                    // by server or request culture.
                    GoToDate = DateTime.Now.AddDays(Terms).ToShortDateString();
                    break;
                case "month":
                    // AddMonths clamps to the last day of the target month, so a 31st plus 1 month
                    // gives the 30th or the end of February.
                    GoToDate = DateTime.Now.AddMonths(Terms).ToShortDateString();
                    break;
                case "year":
                    GoToDate = DateTime.Now.AddYears(Terms).ToShortDateString();
                    break;
            }
            return GoToDate;
        }

        /// <summary>
        /// Returns the string "1" if Send completes and "0" if it throws. The exception itself is
        /// swallowed, so callers cannot see the reason.
        /// </summary>
        public string SendMail(string toMail, string Subject, string Body, string MailFrom, string MailUsername, string MailPassword, string MailSmtp, string ContentFormat)
        {
            System.Web.Mail.MailMessage MyMail = new System.Web.Mail.MailMessage();
            // Defaults to plain text, and only ContentFormat exactly "html" (lower case) switches
            // to HTML.
            MyMail.BodyFormat = System.Web.Mail.MailFormat.Text;
            if (ContentFormat == "html") MyMail.BodyFormat = System.Web.Mail.MailFormat.Html;
            MyMail.To = toMail;
            MyMail.From = MailFrom;
            MyMail.Subject = Subject;
            MyMail.Body = Body;
            // These three fields are CDO configuration settings passed through System.Web.Mail.
            // The value "1" for smtpauthenticate selects basic authentication with the user name
            // and password below.
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", MailUsername);
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", MailPassword);
            // SmtpServer is a static property, so this setting is shared by every caller in the
            // process and stays set after this call.
            System.Web.Mail.SmtpMail.SmtpServer = MailSmtp;
            try
            {
                // Only Send is inside the try; an exception from setting To, From or Fields above
                // would reach the caller instead.
                System.Web.Mail.SmtpMail.Send(MyMail);
                return "1";
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// True only for a non-empty string of ASCII digits 0 to 9: "0123" gives true, "-1", "1.5"
        /// and " 1" give false. There is no length limit, so a string too long for int still
        /// passes, and null throws at Length.
        /// </summary>
        public bool IsNumeric(string Param)
        {
            if (Param.Length == 0)
                return false;
            // The array allocated here is replaced on the next line by ToCharArray's own array.
            char[] aa = new char[Param.Length];
            aa = Param.ToCharArray();
            // Compares char codes directly, so full-width or other Unicode digits are rejected.
            for (int x = 0; x < aa.Length; x++)
                if (aa[x] < '0' || aa[x] > '9')
                    return false;
            return true;
        }

        /// <summary>
        /// Whether a back address (Prevurl) stays on this site: relative, not //host or \host.
        /// Tabs and line breaks, which browsers drop, are removed before the check.
        /// </summary>
        public static bool IsLocalUrl(string url)
        {
            // A null url throws at Trim.
            Uri uri;
            // Removing the characters first means "/\t/host" is checked as "//host" and rejected.
            string u = url.Trim().Replace("\t", "").Replace("\r", "").Replace("\n", "");
            // Any of these prefixes would name another host for the browser, so they are refused
            // before the relative-URI test.
            if (u.StartsWith("//") || u.StartsWith("/\\") || u.StartsWith("\\"))
                return false;
            return Uri.TryCreate(u, UriKind.Relative, out uri);
        }

        /// <summary>
        /// Whether a back address is local and of plain characters only (letters, digits and /._-?=&amp;%~+#,),
        /// so that a page may write it into a script as it is.
        /// </summary>
        public static bool IsPlainLocalUrl(string url)
        {
            // Unlike IsLocalUrl, null and empty give false here instead of throwing. The check
            // does not call IsLocalUrl, so callers that need both must call both.
            if (url == null || url.Length == 0 || url.StartsWith("//"))
                return false;
            // char.IsLetterOrDigit also accepts non-ASCII letters and digits. Space, quotes, angle
            // brackets, backslash and parentheses are not in the list, so "/a b" or "/a(1)" give
            // false.
            foreach (char c in url)
                if (!char.IsLetterOrDigit(c) && "/._-?=&%~+#,".IndexOf(c) < 0)
                    return false;
            return true;
        }

        /// <summary>
        /// A form or field name as a script identifier: letters, digits and _ kept, anything else as \uXXXX.
        /// </summary>
        public static string JsEncode(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c) || c == '_')
                    sb.Append(c);
                else
                    sb.Append("\\u" + ((int)c).ToString("x4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// True when a row of another owner already names this upload file (an empty name is not taken),
        /// so that a member's Delete, which removes the file its own row names, cannot remove another's file.
        /// table, column and ownerColumn are the caller's constants; fileName and owner go as parameters.
        /// The name is compared as typed and as its last part, as the deletes resolve "./x.jpg" to x.jpg.
        /// </summary>
        public bool UpFileTaken(string table, string column, string ownerColumn, string fileName, string owner)
        {
            // A null or empty name is treated as never taken and touches no database.
            if (fileName == null || fileName.Length == 0)
                return false;
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ConnectionString);
            // Counts rows naming the file, either in full or as its last part, whose owner differs
            // from the given one. Under SQL comparison rules, rows whose owner column is NULL do
            // not satisfy <> and are not counted.
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Select Count(*) From [" + table + "] Where (" + column + "=@FileName Or " + column + "=@LastName) And " + ownerColumn + "<>@Owner", conn);
            cmd.Parameters.AddWithValue("@FileName", fileName);
            // Backslashes become slashes first, so "up\x.jpg" and "./x.jpg" both give "x.jpg".
            string lastName = System.IO.Path.GetFileName(fileName.Replace('\\', '/'));
            // If the name ends in a slash, GetFileName returns "". The full name is then sent for
            // both parameters, so the OR still compares something.
            cmd.Parameters.AddWithValue("@LastName", lastName.Length > 0 ? lastName : fileName);
            cmd.Parameters.AddWithValue("@Owner", owner);
            // Open is outside the try, so if it fails nothing needs closing. Once open, the
            // finally closes the connection whether the scalar read succeeds or throws.
            conn.Open();
            try
            {
                // Count(*) comes back as an int; any count above zero means another owner's row
                // already names the file.
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Param is judged by length: 15 characters must all be digits, 18 characters need only the
        /// first 17 to be digits. Any other length returns false. With Sign == 1 the birth part is
        /// also compared to BirthString; any other Sign skips that comparison.
        /// </summary>
        public bool IdCode_Validator(string Param, string BirthString, int Sign)
        {
            // Comparing Length.ToString() with "15" is the same as comparing Length with 15.
            if (Param.Length.ToString() == "15")
                if (IsNumeric(Param))
                    if (Sign == 1)
                    {
                        // Drops the first two characters, so an 8-character BirthString "19850612"
                        // is compared as "850612" with characters 6 to 11 of the 15-digit Param. A
                        // BirthString shorter than 2 characters throws here.
                        BirthString = BirthString.Substring(2);
                        if (BirthString == Param.Substring(6, 6))
                            return true;
                        else
                            return false;
                    }
                    else
                        return true;
                else
                    return false;
            else if (Param.Length.ToString() == "18")
                if (IsNumeric(Param.Substring(0, 17)))
                    if (Sign == 1)
                        if (BirthString == Param.Substring(6, 8))
                            return true;
                        else
                            return false;
                    else
                        return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Compares year first, then month only when the years are equal. Equal year and month
        /// returns true, and year 1 month 5 to year 1 month 3 returns false. Month values are not
        /// range-checked.
        /// </summary>
        public bool BeginAndEndDate_Validator(int BeginYear, int BeginMonth, int EndYear, int EndMonth)
        {
            if (BeginYear > EndYear)
                return false;
            else if (BeginYear == EndYear)
                if (BeginMonth > EndMonth)
                    return false;
                else
                    return true;
            else
                return true;
        }

        /// <summary>
        /// Like most label methods below, matches Param exactly as a string, so " 1" or "01" do not
        /// match. An unmatched or null Param leaves ESW as "", because a switch on a null string
        /// takes none of these cases.
        /// </summary>
        public string Resume_VisitState(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    // The three labels mean open to all, open to the site, and fully confidential.
                    ESW = "对所有公开";
                    break;
                case "2":
                    ESW = "对网站公开";
                    break;
                case "3":
                    ESW = "完全保密";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// "0" gives a label meaning incomplete, and "1" to "5" give one to five stars.
        /// </summary>
        public string Resume_Level(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "不完整";
                    break;
                case "1":
                    ESW = "一星";
                    break;
                case "2":
                    ESW = "二星";
                    break;
                case "3":
                    ESW = "三星";
                    break;
                case "4":
                    ESW = "四星";
                    break;
                case "5":
                    ESW = "五星";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// "0" here means no language restriction, while Person_ResumeLanguage below uses "0" for
        /// Chinese and English together. The same code therefore reads differently in the two
        /// methods.
        /// </summary>
        public string Resume_Language(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "不限";
                    break;
                case "1":
                    ESW = "中文";
                    break;
                case "2":
                    ESW = "英文";
                    break;
            }
            return ESW;
        }

        public string Person_ResumeLanguage(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "中英文";
                    break;
                case "1":
                    ESW = "中文";
                    break;
                case "2":
                    ESW = "英文";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// "0" is awaiting review and "1" is reviewed; other codes give "".
        /// </summary>
        public string FlagSate(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "待审核";
                    break;
                case "1":
                    ESW = "已审核";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Compares with "True" and "False", the text bool.ToString() produces, so a stored boolean
        /// converted to string maps to male or female. Lower-case "true" gives "".
        /// </summary>
        public string Person_Sex(string Param)
        {
            string ESW = "";
            if (Param == "True") { ESW = "男"; } else if (Param == "False") { ESW = "女"; }
            return ESW;
        }

        /// <summary>
        /// English twin of Person_Sex with the same "True"/"False" keys.
        /// </summary>
        public string Person_EnSex(string Param)
        {
            string ESW = "";
            if (Param == "True") { ESW = "Male"; } else if (Param == "False") { ESW = "Female"; }
            return ESW;
        }

        /// <summary>
        /// Codes 1 to 4 cover private, single, married and divorced. Person_EnMarriage uses the
        /// same codes for its English labels.
        /// </summary>
        public string Person_Marriage(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "保密";
                    break;
                case "2":
                    ESW = "未婚";
                    break;
                case "3":
                    ESW = "已婚";
                    break;
                case "4":
                    ESW = "离异";
                    break;
            }
            return ESW;
        }

        public string Person_EnMarriage(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Private";
                    break;
                case "2":
                    ESW = "Single";
                    break;
                case "3":
                    ESW = "Married";
                    break;
                case "4":
                    ESW = "Unmarry";
                    break;
            }
            return ESW;
        }
        /// <summary>
        /// Code "10" is the catch-all; codes 5 to 9 give "". Person_EnPolity shares these keys.
        /// </summary>
        public string Person_Polity(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "党员";
                    break;
                case "2":
                    ESW = "团员";
                    break;
                case "3":
                    ESW = "群众";
                    break;
                case "4":
                    ESW = "民主党派";
                    break;
                case "10":
                    ESW = "其他";
                    break;
            }
            return ESW;
        }
        public string Person_EnPolity(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "CPC Member";
                    break;
                case "2":
                    ESW = "League member";
                    break;
                case "3":
                    ESW = "Mass";
                    break;
                case "4":
                    ESW = "Democratic Parties";
                    break;
                case "10":
                    ESW = "Other";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Codes 1 to 4 rise from average to expert; Person_EnLanguageMastery below uses the same
        /// order.
        /// </summary>
        public string Person_LanguageMastery(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "一般";
                    break;
                case "2":
                    ESW = "良好";
                    break;
                case "3":
                    ESW = "熟练";
                    break;
                case "4":
                    ESW = "精通";
                    break;
            }
            return ESW;
        }

        public string Person_EnLanguageMastery(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Average";
                    break;
                case "2":
                    ESW = "Good";
                    break;
                case "3":
                    ESW = "Very Good";
                    break;
                case "4":
                    ESW = "Excellent";
                    break;
            }
            return ESW;
        }
        /// <summary>
        /// Code "8" is not mapped and gives "", while "9" is the catch-all. The English twin below
        /// has the same gap.
        /// </summary>
        public string Person_AddonsTopic(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "兴趣爱好";
                    break;
                case "2":
                    ESW = "获得荣誉";
                    break;
                case "3":
                    ESW = "特长";
                    break;
                case "4":
                    ESW = "特殊技能";
                    break;
                case "5":
                    ESW = "著作/论文";
                    break;
                case "6":
                    ESW = "专利";
                    break;
                case "7":
                    ESW = "宗教信仰";
                    break;
                case "9":
                    ESW = "其他";
                    break;
            }
            return ESW;
        }
        public string Person_EnAddonsTopic(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Interest";
                    break;
                case "2":
                    ESW = "Credit";
                    break;
                case "3":
                    ESW = "Strength";
                    break;
                case "4":
                    ESW = "Special Skills";
                    break;
                case "5":
                    ESW = "Bookmaking/Discourse";
                    break;
                case "6":
                    ESW = "Patent";
                    break;
                case "7":
                    ESW = "Faith";
                    break;
                case "9":
                    ESW = "Other";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Codes skip 4, 6 and 8, so those give "". The steps run from intern up to senior decision
        /// makers, matching Person_EnCurrentJobLevel.
        /// </summary>
        public string Person_CurrentJobLevel(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "实习生";
                    break;
                case "2":
                    ESW = "初级职位(两年以下工作经验)";
                    break;
                case "3":
                    ESW = "中级职位(两年以上工作经验)";
                    break;
                case "5":
                    ESW = "高级职位(非管理类)";
                    break;
                case "7":
                    ESW = "高级职位(管理类)";
                    break;
                case "9":
                    ESW = "高级决策层(CEO,EVP,GM...)";
                    break;
            }
            return ESW;
        }

        public string Person_EnCurrentJobLevel(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Student";
                    break;
                case "2":
                    ESW = "Entry Level(less than 2 years experience)";
                    break;
                case "3":
                    ESW = "Mid Career(2+ years experience)";
                    break;
                case "5":
                    ESW = "Senior Position(Non-managerial)";
                    break;
                case "7":
                    ESW = "Management(Manager/Director)";
                    break;
                case "9":
                    ESW = "Executive(President,CEO,SVP,EVP,VP)";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Codes are day counts (7, 14, 30, 60, 90) plus "99" for to be discussed. "0" maps to "",
        /// the same result as an unknown code.
        /// </summary>
        public string Person_OnDateType(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "";
                    break;
                case "7":
                    ESW = "1周以内";
                    break;
                case "14":
                    ESW = "2周以内";
                    break;
                case "30":
                    ESW = "1个月内";
                    break;
                case "60":
                    ESW = "1～3个月";
                    break;
                case "90":
                    ESW = "3个月后";
                    break;
                case "99":
                    ESW = "面谈";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Uses the same day-count keys as Person_OnDateType, and again "0" returns "".
        /// </summary>
        public string Person_EnOnDateType(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "";
                    break;
                case "7":
                    ESW = "Within 1 week";
                    break;
                case "14":
                    ESW = "Within 2 week";
                    break;
                case "30":
                    ESW = "Within 1 month";
                    break;
                case "60":
                    ESW = "1 to 3 months";
                    break;
                case "90":
                    ESW = "After 3 months";
                    break;
                case "99":
                    ESW = "Interview";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Uses "1" and "0" strings rather than the "True"/"False" form used by Person_Sex.
        /// </summary>
        public string Person_Abroad(string Param)
        {
            string ESW = "";
            if (Param == "1") { ESW = "有"; } else if (Param == "0") { ESW = "没有"; }
            return ESW;
        }

        public string Person_EnAbroad(string Param)
        {
            string ESW = "";
            if (Param == "1") { ESW = "Yes"; } else if (Param == "0") { ESW = "No"; }
            return ESW;
        }

        /// <summary>
        /// Codes 1 to 4 give full-time, part-time, temporary and internship, in the same order as
        /// Public_EnJobProperty.
        /// </summary>
        public string Public_JobProperty(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "全职";
                    break;
                case "2":
                    ESW = "兼职";
                    break;
                case "3":
                    ESW = "临时";
                    break;
                case "4":
                    ESW = "实习";
                    break;
            }
            return ESW;
        }

        public string Public_EnJobProperty(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Full Time";
                    break;
                case "2":
                    ESW = "Part Time";
                    break;
                case "3":
                    ESW = "Temporary";
                    break;
                case "4":
                    ESW = "Internship";
                    break;
            }
            return ESW;
        }

        /// <summary>
        /// Negative codes stand for students: "-2" is in school and "-1" is about to graduate.
        /// Positive codes mean at least that many years, with 6, 7 and 9 unmapped.
        /// </summary>
        public string Public_WorkYears(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "-2":
                    ESW = "在校学生";
                    break;
                case "-1":
                    ESW = "应届毕业生";
                    break;
                case "1":
                    ESW = "1年以上";
                    break;
                case "2":
                    ESW = "2年以上";
                    break;
                case "3":
                    ESW = "3年以上";
                    break;
                case "4":
                    ESW = "4年以上";
                    break;
                case "5":
                    ESW = "5年以上";
                    break;
                case "8":
                    ESW = "8年以上";
                    break;
                case "10":
                    ESW = "10年以上";
                    break;
            }

            return ESW;
        }

        /// <summary>
        /// Same keys as Public_WorkYears, with labels using the ≥ sign.
        /// </summary>
        public string Public_EnWorkYears(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "-2":
                    ESW = "Student";
                    break;
                case "-1":
                    ESW = "Graduating Student";
                    break;
                case "1":
                    ESW = "≥1Year";
                    break;
                case "2":
                    ESW = "≥2Years";
                    break;
                case "3":
                    ESW = "≥3Years";
                    break;
                case "4":
                    ESW = "≥4Years";
                    break;
                case "5":
                    ESW = "≥5Years";
                    break;
                case "8":
                    ESW = "≥8Years";
                    break;
                case "10":
                    ESW = "≥10Years";
                    break;
            }

            return ESW;
        }

        /// <summary>
        /// Codes 1 to 4 go from annual down to hourly pay.
        /// </summary>
        public string Public_PayType(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "年薪";
                    break;
                case "2":
                    ESW = "月薪";
                    break;
                case "3":
                    ESW = "日薪";
                    break;
                case "4":
                    ESW = "时薪";
                    break;
            }

            return ESW;
        }

        public string Public_EnPayType(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "Annual Salary";
                    break;
                case "2":
                    ESW = "Monthly Salary";
                    break;
                case "3":
                    ESW = "Daily Salary";
                    break;
                case "4":
                    ESW = "Hourly Salary";
                    break;
            }

            return ESW;
        }

        /// <summary>
        /// Codes 1 to 5 name five currencies, in the same order as Public_EnPayCurrency.
        /// </summary>
        public string Public_PayCurrency(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "人民币";
                    break;
                case "2":
                    ESW = "美元";
                    break;
                case "3":
                    ESW = "欧元";
                    break;
                case "4":
                    ESW = "英镑";
                    break;
                case "5":
                    ESW = "港币";
                    break;
            }
            return (ESW);
        }

        public string Public_EnPayCurrency(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "RMB";
                    break;
                case "2":
                    ESW = "US$";
                    break;
                case "3":
                    ESW = "Euro";
                    break;
                case "4":
                    ESW = "Pound";
                    break;
                case "5":
                    ESW = "HK$";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// "0" in either bound means no limit on that side. ("0","0") gives the no-limit label,
        /// ("0","30") gives 30 and under, ("20","0") gives 20 and over, and ("20","35") gives
        /// "20～35" plus the unit. Values are not parsed, so "00" counts as a bound.
        /// </summary>
        public string Public_AgeRange(string MinAge, string MaxAge)
        {
            string ESW = "";
            if (MinAge == "0" && MaxAge == "0")
            {
                ESW = "不限";
            }
            else if (MinAge == "0" && MaxAge != "0")
                ESW = MaxAge + "岁以下";
            else if (MinAge != "0" && MaxAge == "0")
                ESW = MinAge + "岁以上";
            else
                ESW = MinAge + "～" + MaxAge + "岁";

            return (ESW);
        }

        /// <summary>
        /// Unlike Person_Sex, this uses "0" for no requirement, with "1" and "2" for male and
        /// female.
        /// </summary>
        public string Public_Sex(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "不限";
                    break;
                case "1":
                    ESW = "男";
                    break;
                case "2":
                    ESW = "女";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Codes "0" and "2" return HTML font markup with a color, so the result only shows as
        /// intended where it is written into a page unencoded.
        /// </summary>
        public string Company_JobFlag(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "0":
                    ESW = "<font color=#ff0000>未审核</font>";
                    break;
                case "1":
                    ESW = "招聘中";
                    break;
                case "2":
                    ESW = "<font color=#777777>屏蔽中</font>";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Each key is the upper end of its band, so "7999" gives "6000～7999". "50000" is the
        /// exception: it is a lower bound meaning 50000 and above.
        /// </summary>
        public string Company_MonthPay(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "999":
                    ESW = "1000以下";
                    break;
                case "1999":
                    ESW = "1000～1999";
                    break;
                case "2999":
                    ESW = "2000～2999";
                    break;
                case "3999":
                    ESW = "3000～3999";
                    break;
                case "4999":
                    ESW = "4000～4999";
                    break;
                case "5999":
                    ESW = "5000～5999";
                    break;
                case "7999":
                    ESW = "6000～7999";
                    break;
                case "9999":
                    ESW = "8000～9999";
                    break;
                case "14999":
                    ESW = "10000～14999";
                    break;
                case "19999":
                    ESW = "15000～19999";
                    break;
                case "29999":
                    ESW = "20000～29999";
                    break;
                case "49999":
                    ESW = "30000～49999";
                    break;
                case "50000":
                    ESW = "50000以上";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Codes 1 to 12 are ownership types, and "20" is the catch-all. Company_EnProperty uses
        /// the same keys.
        /// </summary>
        public string Company_Property(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "国有企业";
                    break;
                case "2":
                    ESW = "外商独资．外企办事处";
                    break;
                case "3":
                    ESW = "中外合营(合资．合作)";
                    break;
                case "4":
                    ESW = "私营．民营企业";
                    break;
                case "5":
                    ESW = "上市公司";
                    break;
                case "6":
                    ESW = "股份制企业";
                    break;
                case "7":
                    ESW = "集体企业";
                    break;
                case "8":
                    ESW = "乡镇企业";
                    break;
                case "9":
                    ESW = "行政机关";
                    break;
                case "10":
                    ESW = "社会团体．非盈利机构";
                    break;
                case "11":
                    ESW = "事业单位";
                    break;
                case "12":
                    ESW = "跨国企业(集团)";
                    break;
                case "20":
                    ESW = "其他";
                    break;
            }
            return (ESW);
        }

        public string Company_EnProperty(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "State-owned Enterprise";
                    break;
                case "2":
                    ESW = "Overseas-funded Enterprise";
                    break;
                case "3":
                    ESW = "Joint Ventures(co-operative) Enterprise";
                    break;
                case "4":
                    ESW = "Private Enterprise";
                    break;
                case "5":
                    ESW = "Public Company";
                    break;
                case "6":
                    ESW = "Share-holding Enterprises";
                    break;
                case "7":
                    ESW = "Collectively-owned Enterprise";
                    break;
                case "8":
                    ESW = "Township Enterprise";
                    break;
                case "9":
                    ESW = "Administration";
                    break;
                case "10":
                    ESW = "Social Group．Nonprofit Organization";
                    break;
                case "11":
                    ESW = "Institutional Unit";
                    break;
                case "12":
                    ESW = "Multinational Enterprise(Group)";
                    break;
                case "20":
                    ESW = "Other";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Keys are upper ends of head-count bands, "49" labels 10 to 50 people, and "1000" means
        /// over 1000.
        /// </summary>
        public string Company_Employee(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "9":
                    ESW = "10人以下";
                    break;
                case "49":
                    ESW = "10～50人";
                    break;
                case "199":
                    ESW = "50～200人";
                    break;
                case "499":
                    ESW = "200～500人";
                    break;
                case "999":
                    ESW = "500～1000人";
                    break;
                case "1000":
                    ESW = "1000人以上";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Same keys as Company_Employee, with English-style ranges such as "10 - 50".
        /// </summary>
        public string Company_EnEmployee(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "9":
                    ESW = "1 - 10";
                    break;
                case "49":
                    ESW = "10 - 50";
                    break;
                case "199":
                    ESW = "50 - 200";
                    break;
                case "499":
                    ESW = "200 - 500";
                    break;
                case "999":
                    ESW = "500 - 1000";
                    break;
                case "1000":
                    ESW = "1000+";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Three visibility levels: fully public, members only, fully private.
        /// </summary>
        public string Public_VideoState(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "完全公开";
                    break;
                case "2":
                    ESW = "会员公开";
                    break;
                case "3":
                    ESW = "完全保密";
                    break;
            }
            return (ESW);
        }
        /// <summary>
        /// Codes describe when part-time work happens: weekends, evenings, flexible, other.
        /// </summary>
        public string Plurality_JobProperty(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "周末";
                    break;
                case "2":
                    ESW = "晚上";
                    break;
                case "3":
                    ESW = "机动";
                    break;
                case "4":
                    ESW = "其他";
                    break;
            }
            return (ESW);
        }
        public string Train_Property(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "企业内训";
                    break;
                case "2":
                    ESW = "资格认证";
                    break;
                case "3":
                    ESW = "IT培训";
                    break;
                case "4":
                    ESW = "语言培训";
                    break;
                case "5":
                    ESW = "学历招生";
                    break;
                case "6":
                    ESW = "公开课";
                    break;
            }
            return (ESW);
        }
        /// <summary>
        /// Codes "1" to "10" return themselves as labels, and "99" gives a label meaning more than
        /// 10.
        /// </summary>
        public string Train_Mans(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "1";
                    break;
                case "2":
                    ESW = "2";
                    break;
                case "3":
                    ESW = "3";
                    break;
                case "4":
                    ESW = "4";
                    break;
                case "5":
                    ESW = "5";
                    break;
                case "6":
                    ESW = "6";
                    break;
                case "7":
                    ESW = "7";
                    break;
                case "8":
                    ESW = "8";
                    break;
                case "9":
                    ESW = "9";
                    break;
                case "10":
                    ESW = "10";
                    break;
                case "99":
                    ESW = "大于10";
                    break;
            }
            return (ESW);
        }
        /// <summary>
        /// Codes 1 to 8 are study formats, and "19" is the catch-all.
        /// </summary>
        public string Train_Type(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "面授";
                    break;
                case "2":
                    ESW = "函授";
                    break;
                case "3":
                    ESW = "脱产";
                    break;
                case "4":
                    ESW = "远程";
                    break;
                case "5":
                    ESW = "内训";
                    break;
                case "6":
                    ESW = "公开课";
                    break;
                case "7":
                    ESW = "晚班";
                    break;
                case "8":
                    ESW = "周末班";
                    break;
                case "19":
                    ESW = "其他";
                    break;
            }
            return (ESW);
        }
        public string Campus_Property(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "高等院校";
                    break;
                case "2":
                    ESW = "高职学校";
                    break;
                case "3":
                    ESW = "中专学校";
                    break;
                case "4":
                    ESW = "职业技校";
                    break;
                case "5":
                    ESW = "培训机构";
                    break;
                case "6":
                    ESW = "其他";
                    break;
            }
            return (ESW);
        }
        /// <summary>
        /// Keys are band tops as in Company_MonthPay, but the labels show round upper ends, so
        /// "1999" reads 1000～2000. "10000" means 10000 and above.
        /// </summary>
        public string Campus_WishPay(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "999":
                    ESW = "1000以下";
                    break;
                case "1999":
                    ESW = "1000～2000";
                    break;
                case "2999":
                    ESW = "2000～3000";
                    break;
                case "3999":
                    ESW = "3000～4000";
                    break;
                case "4999":
                    ESW = "4000～5000";
                    break;
                case "5999":
                    ESW = "5000～6000";
                    break;
                case "6999":
                    ESW = "6000～7000";
                    break;
                case "7999":
                    ESW = "7000～8000";
                    break;
                case "9999":
                    ESW = "8000～10000";
                    break;
                case "10000":
                    ESW = "10000以上";
                    break;
            }
            return (ESW);
        }

        public string Feedback_Type(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "服务申请";
                    break;
                case "2":
                    ESW = "业务投诉";
                    break;
                case "3":
                    ESW = "建议意见";
                    break;
                case "4":
                    ESW = "操作帮助";
                    break;
                case "5":
                    ESW = "合作意向";
                    break;
                case "6":
                    ESW = "其他信息";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Codes 1 to 13 name site sections, the pages where an advertisement slot is placed.
        /// </summary>
        public string Ads_PageName(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "1":
                    ESW = "首页";
                    break;
                case "2":
                    ESW = "职位搜索";
                    break;
                case "3":
                    ESW = "急聘专区";
                    break;
                case "4":
                    ESW = "企业服务";
                    break;
                case "5":
                    ESW = "英才自荐";
                    break;
                case "6":
                    ESW = "猎头服务";
                    break;
                case "7":
                    ESW = "猎聘职位";
                    break;
                case "8":
                    ESW = "猎聘英才";
                    break;
                case "9":
                    ESW = "兼职招聘";
                    break;
                case "10":
                    ESW = "兼职求职";
                    break;
                case "11":
                    ESW = "校园招聘";
                    break;
                case "12":
                    ESW = "培训机构";
                    break;
                case "13":
                    ESW = "课件下载";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Labels the same "day", "month" and "year" keys that Public_ToDate accepts, so a term
        /// shown to a user matches the date computed from it.
        /// </summary>
        public string Public_ServiceTerm(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "day":
                    ESW = "天";
                    break;
                case "month":
                    ESW = "月";
                    break;
                case "year":
                    ESW = "年";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Service setting codes start at 11 for companies, as they do in Train_SettingName and
        /// Campus_SettingName. Code "11" therefore names a different setting in each of the three
        /// methods.
        /// </summary>
        public string Company_SettingName(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "11":
                    ESW = "查询简历库";
                    break;
                case "12":
                    ESW = "查询高级人才";
                    break;
                case "13":
                    ESW = "查询学子简历";
                    break;
                case "14":
                    ESW = "发送面试邀请";
                    break;
                case "15":
                    ESW = "应聘简历库";
                    break;
                case "16":
                    ESW = "企业人才库";
                    break;
                case "17":
                    ESW = "首页名企招聘";
                    break;
                case "18":
                    ESW = "首页推荐招聘";
                    break;
                case "19":
                    ESW = "发布视频招聘";
                    break;
                case "20":
                    ESW = "制作企业视频";
                    break;
                case "21":
                    ESW = "发布急聘职位";
                    break;
                case "22":
                    ESW = "显示联系方式";
                    break;
                case "23":
                    ESW = "企业自主模板";
                    break;
                case "24":
                    ESW = "企业电子地图";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Codes 11 to 17 name services for training institutions.
        /// </summary>
        public string Train_SettingName(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "11":
                    ESW = "知名机构推荐";
                    break;
                case "12":
                    ESW = "发布课件信息";
                    break;
                case "13":
                    ESW = "发布培训讲师";
                    break;
                case "14":
                    ESW = "发布培训视频";
                    break;
                case "15":
                    ESW = "查看报名信息";
                    break;
                case "16":
                    ESW = "查看培训需求";
                    break;
                case "17":
                    ESW = "显示联系方式";
                    break;
            }
            return (ESW);
        }

        /// <summary>
        /// Only codes 11 to 13 are mapped for campus accounts; any other code gives "".
        /// </summary>
        public string Campus_SettingName(string Param)
        {
            string ESW = "";
            switch (Param)
            {
                case "11":
                    ESW = "高校联盟推荐";
                    break;
                case "12":
                    ESW = "发布校园活动";
                    break;
                case "13":
                    ESW = "显示联系方式";
                    break;
            }
            return (ESW);
        }
    }
}
