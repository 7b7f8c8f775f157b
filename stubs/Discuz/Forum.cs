// Stand-in for the forum library's logic (Discuz.Forum): forum users, their online entries and private
// messages kept in their own tables (db/1_Forum.sql) of the site's database, the forum login cookie,
// and the signature markup, as the site's forum bridge (src/Components/Discuz_User.cs) calls them.
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Discuz.Common;
using Discuz.Entity;

namespace Discuz.Forum
{
	// SQL against the site's database, with name/value pairs as parameters
	internal class ForumDb
	{
		private static SqlCommand Command(SqlConnection conn, string sql, object[] args)
		{
			SqlCommand cmd = new SqlCommand(sql, conn);
			for (int i = 0; i < args.Length; i += 2)
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
			return cmd;
		}

		public static int Execute(string sql, params object[] args)
		{
			using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
			{
				conn.Open();
				return Command(conn, sql, args).ExecuteNonQuery();
			}
		}

		// first column of the first row, or null
		public static object Scalar(string sql, params object[] args)
		{
			using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
			{
				conn.Open();
				object o = Command(conn, sql, args).ExecuteScalar();
				return o == DBNull.Value ? null : o;
			}
		}

		public static DateTime Date(string s)
		{
			DateTime d;
			return DateTime.TryParse(s, out d) ? d : DateTime.Now;
		}
	}

	public class Users
	{
		public static int GetUserID(string username)
		{
			object uid = ForumDb.Scalar("SELECT uid FROM dnt_users WHERE username=@username", "@username", username ?? "");
			return uid == null ? -1 : Convert.ToInt32(uid);
		}

		public static bool Exists(int uid)
		{
			return Convert.ToInt32(ForumDb.Scalar("SELECT COUNT(*) FROM dnt_users WHERE uid=@uid", "@uid", uid)) > 0;
		}

		public static bool Exists(string username)
		{
			return GetUserID(username) != -1;
		}

		// stores the user (its password already hashed) and gives the new uid
		public static int CreateUser(UserInfo u)
		{
			ForumDb.Execute("INSERT INTO dnt_users (username, nickname, password, email, groupid, gender, regip, joindate, lastip, lastvisit, posts, credits, newpm)"
				+ " VALUES (@username, @nickname, @password, @email, @groupid, @gender, @regip, @joindate, @lastip, @lastvisit, @posts, @credits, @newpm)",
				"@username", u.Username, "@nickname", u.Nickname ?? "", "@password", u.Password, "@email", u.Email ?? "",
				"@groupid", u.Groupid, "@gender", u.Gender, "@regip", u.Regip ?? "", "@joindate", ForumDb.Date(u.Joindate),
				"@lastip", u.Lastip ?? "", "@lastvisit", ForumDb.Date(u.Lastvisit), "@posts", u.Posts, "@credits", u.Credits, "@newpm", u.Newpm);
			return GetUserID(u.Username);
		}

		// a visit: its time and address, and the user's entry in the online list
		public static void UpdateUserLastvisit(int uid, string ip)
		{
			ForumDb.Execute("UPDATE dnt_users SET lastvisit=@now, lastip=@ip WHERE uid=@uid", "@now", DateTime.Now, "@ip", ip, "@uid", uid);
			ForumDb.Execute("DELETE FROM dnt_online WHERE userid=@uid", "@uid", uid);
			ForumDb.Execute("INSERT INTO dnt_online (userid, ip, action, lastupdatetime) VALUES (@uid, @ip, 0, @now)", "@uid", uid, "@ip", ip, "@now", DateTime.Now);
		}

		// password in clear text; stored as its MD5
		public static bool UpdateUserPassword(int uid, string password)
		{
			return ForumDb.Execute("UPDATE dnt_users SET password=@password WHERE uid=@uid", "@password", Utils.MD5(password), "@uid", uid) > 0;
		}
	}

	public class UserCredits
	{
		// member groups by the credits they start at
		private static readonly int[,] creditGroups = { { 10, 0 }, { 11, 50 }, { 12, 200 }, { 13, 500 }, { 14, 1000 } };

		public static UserGroupInfo GetCreditsUserGroupID(float credits)
		{
			UserGroupInfo group = new UserGroupInfo();
			for (int i = 0; i < creditGroups.GetLength(0); i++)
				if (credits >= creditGroups[i, 1])
					group.Groupid = creditGroups[i, 0];
			if (group.Groupid == 0)
				group.Groupid = creditGroups[0, 0];
			return group;
		}

		// credits are the user's posts; a member in a credits group moves to the group they reach
		public static void UpdateUserCredits(int uid)
		{
			ForumDb.Execute("UPDATE dnt_users SET credits=posts WHERE uid=@uid", "@uid", uid);
			object credits = ForumDb.Scalar("SELECT credits FROM dnt_users WHERE uid=@uid", "@uid", uid);
			if (credits != null)
				ForumDb.Execute("UPDATE dnt_users SET groupid=@groupid WHERE uid=@uid AND groupid>=@first",
					"@groupid", GetCreditsUserGroupID(Convert.ToSingle(credits)).Groupid, "@uid", uid, "@first", creditGroups[0, 0]);
		}
	}

	public class Scoresets
	{
		// this forum defines no extended credits of its own: each starts at 0
		public static ScoresetInfo GetScoreSet(int id)
		{
			return new ScoresetInfo();
		}
	}

	public class UserAction
	{
		public static readonly UserAction Register = new UserAction(1);
		public readonly int ActionID;

		private UserAction(int id)
		{
			ActionID = id;
		}
	}

	public class OnlineUsers
	{
		public static int GetOlidByUid(int uid)
		{
			object olid = ForumDb.Scalar("SELECT olid FROM dnt_online WHERE userid=@uid", "@uid", uid);
			return olid == null ? -1 : Convert.ToInt32(olid);
		}

		public static void DeleteRows(int olid)
		{
			ForumDb.Execute("DELETE FROM dnt_online WHERE olid=@olid", "@olid", olid);
		}

		// records what the entry is doing and drops entries idle longer than the timeout (minutes)
		public static void UpdateAction(int olid, int action, int fid, int timeout)
		{
			ForumDb.Execute("UPDATE dnt_online SET action=@action, lastupdatetime=@now WHERE olid=@olid", "@action", action, "@now", DateTime.Now, "@olid", olid);
			ForumDb.Execute("DELETE FROM dnt_online WHERE lastupdatetime<@expiry", "@expiry", DateTime.Now.AddMinutes(-timeout));
		}
	}

	public class ForumUtils
	{
		private static readonly Random random = new Random();

		// the forum login cookie "dnt": user id, password keyed with the forum's key, template and login mode;
		// expires in days, -1 for the browser session
		public static void WriteUserCookie(int uid, int expires, string passwordkey, int templateid, int loginmode)
		{
			object password = ForumDb.Scalar("SELECT password FROM dnt_users WHERE uid=@uid", "@uid", uid);
			HttpCookie cookie = new HttpCookie("dnt");
			cookie.Values["userid"] = uid.ToString();
			cookie.Values["password"] = Utils.MD5(password + passwordkey);
			cookie.Values["templateid"] = templateid.ToString();
			cookie.Values["loginmode"] = loginmode.ToString();
			cookie.Values["expires"] = expires.ToString();
			cookie.Path = "/";
			if (expires > 0)
				cookie.Expires = DateTime.Now.AddDays(expires);
			HttpContext.Current.Response.AppendCookie(cookie);
		}

		public static void ClearUserCookie()
		{
			HttpCookie cookie = new HttpCookie("dnt");
			cookie.Path = "/";
			cookie.Expires = DateTime.Now.AddYears(-1);
			HttpContext.Current.Response.AppendCookie(cookie);
		}

		// this forum bans no words
		public static string BanWordFilter(string text)
		{
			return text;
		}

		public static string CreateAuthStr(int len)
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			StringBuilder sb = new StringBuilder();
			lock (random)
				for (int i = 0; i < len; i++)
					sb.Append(chars[random.Next(chars.Length)]);
			return sb.ToString();
		}
	}

	public class Statistics
	{
		// this forum keeps no cached counts: nothing to reset
		public static void ReSetStatisticsCache()
		{
		}
	}

	public class LoginLogs
	{
		// this forum records no failed logins, so an address has none to clear
		public static void DeleteLoginLog(string ip)
		{
		}
	}

	public class Smilies
	{
		// this forum has no smilies
		public static SmiliesInfo[] GetSmiliesListWithInfo()
		{
			return new SmiliesInfo[0];
		}
	}

	public class Editors
	{
		// this forum adds no custom editor tags
		public static CustomEditorButtonInfo[] GetCustomEditButtonListWithInfo()
		{
			return new CustomEditorButtonInfo[0];
		}
	}

	public class PrivateMessages
	{
		// stores the message for its receiver (and a copy in the sender's sent box when asked); gives its id
		public static int CreatePrivateMessage(PrivateMessageInfo pm, int savetosentbox)
		{
			for (int folder = savetosentbox == 1 ? 1 : 0; folder >= 0; folder--)
				ForumDb.Execute("INSERT INTO dnt_pms (msgfrom, msgfromid, msgto, msgtoid, folder, new, subject, postdatetime, message)"
					+ " VALUES (@msgfrom, @msgfromid, @msgto, @msgtoid, @folder, @new, @subject, @postdatetime, @message)",
					"@msgfrom", pm.Msgfrom, "@msgfromid", pm.Msgfromid, "@msgto", pm.Msgto, "@msgtoid", pm.Msgtoid,
					"@folder", folder == 0 ? pm.Folder : folder, "@new", folder == 0 ? pm.New : 0, "@subject", pm.Subject,
					"@postdatetime", ForumDb.Date(pm.Postdatetime), "@message", pm.Message);
			if (pm.New == 1)
				ForumDb.Execute("UPDATE dnt_users SET newpm=1 WHERE uid=@uid", "@uid", pm.Msgtoid);
			return Convert.ToInt32(ForumDb.Scalar("SELECT MAX(pmid) FROM dnt_pms WHERE msgtoid=@msgtoid AND folder=@folder",
				"@msgtoid", pm.Msgtoid, "@folder", pm.Folder));
		}
	}

	public class AdminUsers
	{
		// removes the user, its online entry and, when asked, its messages (posts live in the forum, not here)
		public static bool DelUserAllInf(int uid, bool delposts, bool delpms)
		{
			ForumDb.Execute("DELETE FROM dnt_online WHERE userid=@uid", "@uid", uid);
			if (delpms)
				ForumDb.Execute("DELETE FROM dnt_pms WHERE msgtoid=@uid OR msgfromid=@uid", "@uid", uid);
			return ForumDb.Execute("DELETE FROM dnt_users WHERE uid=@uid", "@uid", uid) > 0;
		}
	}

	public class UBB
	{
		private static readonly string[,] codes = {
			{ @"\[b\](.*?)\[/b\]", "<b>$1</b>" },
			{ @"\[i\](.*?)\[/i\]", "<i>$1</i>" },
			{ @"\[u\](.*?)\[/u\]", "<u>$1</u>" },
			{ @"\[url=(https?://[^\]""<>]+)\](.*?)\[/url\]", "<a href=\"$1\" target=\"_blank\">$2</a>" },
			{ @"\[url\](https?://[^\[""<>]+)\[/url\]", "<a href=\"$1\" target=\"_blank\">$1</a>" } };

		// the text's forum codes and links as HTML, as the switches allow (this forum has no smilies or custom tags); line breaks as <br />
		public static string UBBToHTML(PostpramsInfo p)
		{
			string s = p.Sdetail ?? "";
			if (p.Bbcodeoff == 0)
			{
				for (int i = 0; i < codes.GetLength(0); i++)
					s = Regex.Replace(s, codes[i, 0], codes[i, 1], RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (p.Showimages == 1)
					s = Regex.Replace(s, @"\[img\](https?://[^\[""<>]+)\[/img\]", "<img src=\"$1\" border=\"0\" />", RegexOptions.IgnoreCase);
			}
			if (p.Parseurloff == 0)
				s = Regex.Replace(s, @"(?<![=""\]>])(https?://[\w\-\.~/%\?&;=#:+]+)", "<a href=\"$1\" target=\"_blank\">$1</a>", RegexOptions.IgnoreCase);
			return s.Replace("\r\n", "\n").Replace("\n", "<br />");
		}
	}
}
