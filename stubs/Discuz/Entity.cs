// Stand-in for the forum library's records (Discuz.Entity): the fields the site's forum bridge fills in.
namespace Discuz.Entity
{
	// bit mask of the private messages a user takes; the site only casts its own mask to it
	public enum ReceivePMSettingType
	{
	}

	public class UserInfo
	{
		public int Gender, Adminid, Groupid, Groupexpiry, Lastpostid, Posts, Digestposts, Oltime, Pageviews, Credits;
		public float Extcredits1, Extcredits2, Extcredits3, Extcredits4, Extcredits5, Extcredits6, Extcredits7, Extcredits8;
		public int Avatarshowid, Sigstatus, Tpp, Ppp, Templateid, Pmsound, Showemail, Invisible, Newpm, Accessmasks;
		public int Avatarwidth, Avatarheight, Authflag;
		public string Username, Nickname, Password, Secques, Extgroupids, Regip, Joindate, Lastip, Lastvisit, Lastactivity;
		public string Lastpost, Lastposttitle, Email, Bday, Medals, Website, Icq, Qq, Yahoo, Msn, Skype, Location;
		public string Customstatus, Avatar, Bio, Signature, Sightml, Authtime, Authstr, Realname, Idcard, Mobile, Phone;
		public ReceivePMSettingType Newsletter;
	}

	public class UserGroupInfo
	{
		public int Groupid, Allowcstatus, Allowsigbbcode, Allowsigimgcode;
	}

	public class PrivateMessageInfo
	{
		public int Msgtoid, Msgfromid, New, Folder;
		public string Msgto, Msgfrom, Subject, Message, Postdatetime;
	}

	public class ScoresetInfo
	{
		public float Init;
	}

	// a smiley and a custom editor tag: this forum has none of either
	public class SmiliesInfo
	{
	}

	public class CustomEditorButtonInfo
	{
	}

	// what UBB.UBBToHTML needs to turn a signature or post into HTML
	public class PostpramsInfo
	{
		public int Usergroupid, Attachimgpost, Showattachmentpath, Hide, Price, Smileyoff, Bbcodeoff, Parseurloff;
		public int Showimages, Allowhtml, Smiliesmax;
		public string Sdetail;
		public SmiliesInfo[] Smiliesinfo;
		public CustomEditorButtonInfo[] Customeditorbuttoninfo;
	}
}
