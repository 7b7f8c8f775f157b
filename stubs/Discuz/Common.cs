// Stand-in for the forum library's helpers (Discuz.Common): string and hash helpers and the request reader
// that the site's forum bridge (src/Components/Discuz_User.cs) calls.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Discuz.Common
{
	public class Utils
	{
		public static string HtmlEncode(string str)
		{
			return str == null ? "" : HttpUtility.HtmlEncode(str);
		}

		// lower-case hex MD5 of the UTF-8 bytes: the form the forum keeps passwords in
		public static string MD5(string str)
		{
			using (MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? ""));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		public static string GetDateTime()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}

	// Reads the current request's form and query string values.
	public class DNTRequest
	{
		public static string GetString(string name)
		{
			HttpContext context = HttpContext.Current;
			if (context == null || string.IsNullOrEmpty(name))
				return "";
			string value = context.Request.Form[name];
			if (value == null)
				value = context.Request.QueryString[name];
			return value == null ? "" : value;
		}

		public static int GetInt(string name, int defValue)
		{
			int value;
			return int.TryParse(GetString(name), out value) ? value : defValue;
		}

		public static string GetIP()
		{
			HttpContext context = HttpContext.Current;
			if (context == null || context.Request.UserHostAddress == null)
				return "";
			return context.Request.UserHostAddress;
		}
	}
}

// The pages import these two namespaces without using anything from them.
namespace Discuz.Common.Generic
{
	internal class NamespaceMarker
	{
	}
}

namespace Discuz.Common.XML
{
	internal class NamespaceMarker
	{
	}
}
