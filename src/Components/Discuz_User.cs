/*
 * Ties the site's own accounts to the Discuz forum library, so forum sign-in, sign-out,
 * registration, deletion and password changes follow the site. Login looks up the forum user by
 * name and registers one through Regedit when none exists. It then refreshes credits, writes the
 * forum cookie and records the visit. Regedit fills a new UserInfo from fixed defaults, forum
 * configuration and fields of the current request, creates the user and, depending on
 * configuration, sends a welcome private message. Exceptions from the forum calls reach the
 * caller.
 */
using System;
using System.Data;
using Discuz.Common;
using Discuz.Forum;
using Discuz.Config;
using Discuz.Entity;


namespace DranoVio.Components

{
    public class Discuz_User
    {
        public Discuz_User()
        {
        }

        //使用本站用户登录后同步登录bbs系统
        public void Login( string username,string password,bool express)
        {
            try
            {
                GeneralConfigInfo config = GeneralConfigs.GetConfig();

                int  userid=Users.GetUserID(username);
                // A name lookup of -1, or an id the forum no longer knows, sends the user through
                // Regedit with no email, and the id is fetched again afterwards.
                if(userid==-1 || !Discuz.Forum.Users.Exists(userid))
                {
                    Regedit(username,password,"");
                    userid=Users.GetUserID(username);
                }              

                // Removes the login log entries recorded for the requesting IP before the cookie
                // is written.
                LoginLogs.DeleteLoginLog(DNTRequest.GetIP());

                UserCredits.UpdateUserCredits(userid);
                
                // The expiry argument is 9999 for express sign-ins and -1 otherwise. The template
                // and login mode come from the request's templateid and loginmode values,
                // defaulting to 0 and -1, and config.Passwordkey is passed along.
                ForumUtils.WriteUserCookie(userid, express?9999:-1, config.Passwordkey, DNTRequest.GetInt("templateid", 0), DNTRequest.GetInt("loginmode", -1));

                Users.UpdateUserLastvisit(userid,DNTRequest.GetIP());
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        //使用本站用户退出登录后同步退出bbs系统
        public void Logout(string username)
        {
            try
            {
                // The online-row id is looked up from the user id, and that row is removed before
                // the forum cookie is cleared.
                int userid=Users.GetUserID(username);
                int olid = OnlineUsers.GetOlidByUid(userid);
                OnlineUsers.DeleteRows(olid);

                ForumUtils.ClearUserCookie();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        //通过本站用户注册的信息同时添加bbs的会员
        //注:仅注册除论坛会员设置外的所有信息.
        public bool Regedit(string tmpUsername, string password, string tmpEmail)
        {
            try
            {
                GeneralConfigInfo config = GeneralConfigs.GetConfig();
                // Only Groupid is set on this object. Its other settings stay at whatever a new
                // UserGroupInfo holds, and they decide Customstatus, Bbcodeoff and Showimages
                // below.
                UserGroupInfo usergroupinfo = new UserGroupInfo();
                usergroupinfo.Groupid = 10;//(未验证会员)

                // An existing name returns false before anything is written.
                if (Users.Exists(tmpUsername))
                {
                    return false;
                }

                UserInfo userinfo = new UserInfo();
                userinfo.Username = Utils.HtmlEncode(tmpUsername);
                userinfo.Nickname = Utils.HtmlEncode(DNTRequest.GetString(""));

                // The forum stores Utils.MD5 of the password it is given; the login controls pass
                // the unhashed text.
                userinfo.Password = Utils.MD5(password);
                userinfo.Secques = "";
                // Values read through DNTRequest come from the current request, which during a
                // site login is the login form's postback. Absent fields fall back to the given
                // defaults.
                userinfo.Gender = DNTRequest.GetInt("gender", 0);
                userinfo.Adminid = 0;
                userinfo.Groupexpiry = 0;
                userinfo.Extgroupids = "";
                userinfo.Regip = DNTRequest.GetIP();
                userinfo.Joindate = Utils.GetDateTime();
                userinfo.Lastip = DNTRequest.GetIP();
                userinfo.Lastvisit = Utils.GetDateTime();
                userinfo.Lastactivity = Utils.GetDateTime();
                userinfo.Lastpost = Utils.GetDateTime();
                userinfo.Lastpostid = 0;
                userinfo.Lastposttitle = "";
                userinfo.Posts = 0;
                userinfo.Digestposts = 0;
                userinfo.Oltime = 0;
                userinfo.Pageviews = 0;
                userinfo.Credits = 0;
                userinfo.Extcredits1 = Scoresets.GetScoreSet(1).Init;
                userinfo.Extcredits2 = Scoresets.GetScoreSet(2).Init;
                userinfo.Extcredits3 = Scoresets.GetScoreSet(3).Init;
                userinfo.Extcredits4 = Scoresets.GetScoreSet(4).Init;
                userinfo.Extcredits5 = Scoresets.GetScoreSet(5).Init;
                userinfo.Extcredits6 = Scoresets.GetScoreSet(6).Init;
                userinfo.Extcredits7 = Scoresets.GetScoreSet(7).Init;
                userinfo.Extcredits8 = Scoresets.GetScoreSet(8).Init;

                userinfo.Avatarshowid = 0;

                userinfo.Email = tmpEmail;
                userinfo.Bday = "";
                userinfo.Sigstatus = DNTRequest.GetInt("sigstatus", 0);
                // Any nonzero value, such as 5, is narrowed to 1.
                if (userinfo.Sigstatus != 0)
                {
                    userinfo.Sigstatus = 1;
                }
                userinfo.Tpp = DNTRequest.GetInt("tpp", 0);
                userinfo.Ppp = DNTRequest.GetInt("ppp", 0);
                userinfo.Templateid = DNTRequest.GetInt("templateid", 1);
                userinfo.Pmsound = DNTRequest.GetInt("pmsound", 0);
                userinfo.Showemail = DNTRequest.GetInt("showemail", 0);

                int newsletter = 1;
                string receivesetting = DNTRequest.GetString("receivesetting");
                // Each non-empty comma-separated item is parsed and OR-ed into a base of 1, so
                // "2,,8" gives 1|2|8 = 11. A non-numeric item makes int.Parse throw.
                string[] settingtype = receivesetting.Split(',');
                foreach (string type in settingtype)
                {
                    if (type != string.Empty)
                    {
                        int typeid = int.Parse(type);
                        newsletter |= typeid;
                    }
                }

                // When Regadvance is 0, the parsed value is replaced by 7.
                if (config.Regadvance == 0)
                    newsletter = 7;

                userinfo.Newsletter = (ReceivePMSettingType)newsletter;

                userinfo.Invisible = DNTRequest.GetInt("invisible", 0);
                userinfo.Newpm = 0;
                userinfo.Medals = ""; //新注册用户没有纪念章
                // Newpm is raised here to match the welcome message sent after the user is
                // created.
                if (config.Welcomemsg == 1)
                {
                    userinfo.Newpm = 1;
                }
                userinfo.Accessmasks = DNTRequest.GetInt("accessmasks", 0);


                userinfo.Website = Utils.HtmlEncode(DNTRequest.GetString("website"));

                userinfo.Icq = Utils.HtmlEncode(DNTRequest.GetString("icq"));

                userinfo.Qq = Utils.HtmlEncode(DNTRequest.GetString("qq"));

                userinfo.Yahoo = Utils.HtmlEncode(DNTRequest.GetString("yahoo"));

                userinfo.Msn = Utils.HtmlEncode(DNTRequest.GetString("msn"));

                userinfo.Skype = Utils.HtmlEncode(DNTRequest.GetString("skype"));
                userinfo.Location = Utils.HtmlEncode(DNTRequest.GetString("location"));
                if (usergroupinfo.Allowcstatus == 1)
                {
                    userinfo.Customstatus = Utils.HtmlEncode(DNTRequest.GetString("customstatus"));
                }
                else
                {
                    userinfo.Customstatus = "";
                }

                userinfo.Avatar = "avatars\\common\\0.gif";
                userinfo.Avatarwidth = 0;
                userinfo.Avatarheight = 0;

                userinfo.Bio = DNTRequest.GetString("bio");

                // Banned words are filtered before HTML encoding, and the encoded text then feeds
                // the signature HTML built below.
                userinfo.Signature = Utils.HtmlEncode(ForumUtils.BanWordFilter(DNTRequest.GetString("signature")));

                PostpramsInfo postpramsInfo = new PostpramsInfo();

                postpramsInfo.Usergroupid = usergroupinfo.Groupid;

                postpramsInfo.Attachimgpost = config.Attachimgpost;

                postpramsInfo.Showattachmentpath = config.Showattachmentpath;

                postpramsInfo.Hide = 0;

                postpramsInfo.Price = 0;

                postpramsInfo.Sdetail = userinfo.Signature;
                postpramsInfo.Smileyoff = 1;

                // An Allowsigbbcode of 1 gives 0 here, and 0 gives 1.
                postpramsInfo.Bbcodeoff = 1 - usergroupinfo.Allowsigbbcode;
                postpramsInfo.Parseurloff = 1;
                postpramsInfo.Showimages = usergroupinfo.Allowsigimgcode;
                postpramsInfo.Allowhtml = 0;
                postpramsInfo.Smiliesinfo = Smilies.GetSmiliesListWithInfo();
                postpramsInfo.Customeditorbuttoninfo = Editors.GetCustomEditButtonListWithInfo();
                postpramsInfo.Smiliesmax = config.Smiliesmax;
                userinfo.Sightml = UBB.UBBToHTML(postpramsInfo);

                userinfo.Authtime = Utils.GetDateTime();

                // Regverify 1 takes its auth string from CreateAuthStr(20), while 2 uses the
                // request's website field; both set Authflag 1. Any other value leaves the auth
                // string empty and takes the group from GetCreditsUserGroupID(0).
                if (config.Regverify == 1)
                {
                    userinfo.Authstr = ForumUtils.CreateAuthStr(20);
                    userinfo.Authflag = 1;
                    userinfo.Groupid = 8;//设置为 等待验证会员组
                }
                else if (config.Regverify == 2)
                {
                    userinfo.Authstr = DNTRequest.GetString("website");
                    userinfo.Groupid = 8;
                    userinfo.Authflag = 1;
                }
                else
                {
                    userinfo.Authstr = "";
                    userinfo.Authflag = 0;
                    userinfo.Groupid = UserCredits.GetCreditsUserGroupID(0).Groupid;
                }

                userinfo.Realname = DNTRequest.GetString("realname");
                userinfo.Idcard = DNTRequest.GetString("idcard");
                userinfo.Mobile = DNTRequest.GetString("mobile");
                userinfo.Phone = DNTRequest.GetString("phone");

                // The returned id addresses the welcome message below.
                int newuid = Users.CreateUser(userinfo);

                if (config.Welcomemsg == 1)
                {
                    PrivateMessageInfo privateMessageInfo = new PrivateMessageInfo();
                    string dtNow = Utils.GetDateTime();

                    privateMessageInfo.Message = config.Welcomemsgtxt;
                    privateMessageInfo.Subject = "欢迎您的加入! (请勿回复本信息)";
                    privateMessageInfo.Msgto = userinfo.Username;
                    privateMessageInfo.Msgtoid = newuid;
                    privateMessageInfo.Msgfrom = "系统";
                    privateMessageInfo.Msgfromid = 0;
                    privateMessageInfo.New = 1;
                    privateMessageInfo.Postdatetime = dtNow;
                    privateMessageInfo.Folder = 0;

                    PrivateMessages.CreatePrivateMessage(privateMessageInfo, 0);
                }
                // The online action update and the statistics cache reset run for every successful
                // registration, whether or not a welcome message was sent.
                OnlineUsers.UpdateAction(0, UserAction.Register.ActionID, 0, config.Onlinetimeout);
                Statistics.ReSetStatisticsCache();
                return true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public bool Delete(string userName)
        {
           
           int resuserid=Users.GetUserID(userName);

            // An unknown name yields -1 and also returns false. Any id of 2 or more is deleted
            // with DelUserAllInf(uid, true, true).
            if(Convert.ToInt32(resuserid)>1)// 1为系统默认
            {
                int uid= System.Convert.ToInt32(resuserid);

                AdminUsers.DelUserAllInf(uid,true,true);
                return true;
            }
            else
            {
                return false;
            }

        }

        public bool ChangePassword(string userName, string password)
        {
            try
            {
                int userid=Users.GetUserID(userName);
                // The password is passed on as given, with no hashing here, and the library's
                // result is returned.
                return Discuz.Forum.Users.UpdateUserPassword(userid,password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
