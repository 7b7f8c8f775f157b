// Stand-in for the forum library's settings (Discuz.Config): the forum settings the site's forum bridge reads.
using Discuz.Forum;

namespace Discuz.Config
{
	public class GeneralConfigInfo
	{
		public string Passwordkey = "";
		public int Regadvance;
		public int Regverify;
		public int Welcomemsg;
		public string Welcomemsgtxt = "";
		public int Attachimgpost;
		public int Showattachmentpath;
		public int Smiliesmax;
		public int Onlinetimeout;
	}

	public class GeneralConfigs
	{
		private static GeneralConfigInfo config;

		// One settings object per application: plain registration (no verification), a welcome message,
		// online users forgotten after 10 minutes, a cookie key made at start.
		public static GeneralConfigInfo GetConfig()
		{
			if (config == null)
			{
				GeneralConfigInfo c = new GeneralConfigInfo();
				c.Passwordkey = ForumUtils.CreateAuthStr(10);
				c.Welcomemsg = 1;
				c.Welcomemsgtxt = "欢迎您注册成为本站论坛的会员！";
				c.Onlinetimeout = 10;
				config = c;
			}
			return config;
		}
	}
}
