-- Stored procedures bsp_System_*, bsp_Offices_*, bsp_Information_* (MariaDB). Parameter names, types and
-- directions follow the SqlParameters of their callers (Components/Systems.cs, Offices.cs, InfoDB.cs);
-- result columns follow what the pages read, by name or by position (ItemArray[n]). Columns are always
-- qualified, since an unqualified name that equals a parameter means the parameter. In the back-office
-- lists (bsp_Offices_*) a Subid of 0 (main site) lists every site's rows; a filter of 0 or '' means any.
DELIMITER $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Add $$
CREATE PROCEDURE bsp_System_Parameter_Add(IN `Subid` INT, IN `WebName` VARCHAR(200), IN `WebState` TINYINT(1), IN `CloseInfo` VARCHAR(400), IN `WebDomain` VARCHAR(100), IN `WebTitle` VARCHAR(400), IN `CopyRight` VARCHAR(100), IN `WebUrl` VARCHAR(200), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100), IN `Msn` VARCHAR(100), IN `Fax` VARCHAR(50), IN `Address` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `IcpCode` VARCHAR(128), IN `MailFrom` VARCHAR(100), IN `MailSmtp` VARCHAR(100), IN `MailUsername` VARCHAR(100), IN `MailPassword` VARCHAR(100), IN `MailRegister` TINYINT, IN `CompanyContact` TINYINT, IN `Payid` VARCHAR(128), IN `Paykey` VARCHAR(128), IN `VideoRecordPath` VARCHAR(150), IN `VideoRoomPath` VARCHAR(150), IN `MetaKeyword` VARCHAR(4000), IN `MetaDesc` VARCHAR(4000))
BEGIN
  INSERT INTO bst_System_Parameter (Subid, WebName, WebState, CloseInfo, WebDomain, WebTitle, CopyRight, WebUrl, Phone, Email,
    Msn, Fax, Address, PostCode, IcpCode, MailFrom, MailSmtp, MailUsername, MailPassword, MailRegister, CompanyContact,
    Payid, Paykey, VideoRecordPath, VideoRoomPath, MetaKeyword, MetaDesc)
  VALUES (Subid, WebName, WebState, CloseInfo, WebDomain, WebTitle, CopyRight, WebUrl, Phone, Email,
    Msn, Fax, Address, PostCode, IcpCode, MailFrom, MailSmtp, MailUsername, MailPassword, MailRegister, CompanyContact,
    Payid, Paykey, VideoRecordPath, VideoRoomPath, MetaKeyword, MetaDesc);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Read $$
CREATE PROCEDURE bsp_System_Parameter_Read(IN `Subid` INT)
BEGIN
  SELECT p.* FROM bst_System_Parameter p WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Header $$
CREATE PROCEDURE bsp_System_Parameter_Header(IN `Subid` INT)
BEGIN
  SELECT p.WebName, p.WebDomain, p.WebUrl, p.WebTitle, p.WebState, p.CloseInfo, s.cnName, s.DomainName, s.LogoUrl
  FROM bst_System_Parameter p LEFT JOIN bst_System_Subweb s ON s.Webid = p.Subid WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_SubHeader $$
CREATE PROCEDURE bsp_System_Parameter_SubHeader(IN `Subid` INT)
BEGIN
  SELECT p.WebName, p.WebDomain, p.WebUrl, p.WebTitle, p.WebState, p.CloseInfo, s.cnName, s.DomainName, s.LogoUrl
  FROM bst_System_Parameter p LEFT JOIN bst_System_Subweb s ON s.Webid = p.Subid WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Footer $$
CREATE PROCEDURE bsp_System_Parameter_Footer(IN `Subid` INT)
BEGIN
  SELECT p.WebName, p.WebUrl, p.CopyRight, p.Phone, p.Fax, p.Email, p.Msn, p.Address, p.PostCode, p.IcpCode
  FROM bst_System_Parameter p WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Title $$
CREATE PROCEDURE bsp_System_Parameter_Title(IN `Subid` INT)
BEGIN
  SELECT p.WebName, p.WebDomain, p.WebTitle, p.WebUrl, p.WebState, p.CloseInfo, p.MetaKeyword, p.MetaDesc, p.Phone, p.Email, p.Fax
  FROM bst_System_Parameter p WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Parameter_Update $$
CREATE PROCEDURE bsp_System_Parameter_Update(IN `Subid` INT, IN `WebName` VARCHAR(200), IN `WebState` TINYINT(1), IN `CloseInfo` VARCHAR(400), IN `WebDomain` VARCHAR(100), IN `WebTitle` VARCHAR(400), IN `CopyRight` VARCHAR(100), IN `WebUrl` VARCHAR(200), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100), IN `Msn` VARCHAR(100), IN `Fax` VARCHAR(50), IN `Address` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `IcpCode` VARCHAR(128), IN `MailFrom` VARCHAR(100), IN `MailSmtp` VARCHAR(100), IN `MailUsername` VARCHAR(100), IN `MailPassword` VARCHAR(100), IN `MailRegister` TINYINT, IN `CompanyContact` TINYINT, IN `Payid` VARCHAR(128), IN `Paykey` VARCHAR(128), IN `FmsServer` VARCHAR(50), IN `VideoRecordPath` VARCHAR(150), IN `VideoRoomPath` VARCHAR(150), IN `MetaKeyword` VARCHAR(4000), IN `MetaDesc` VARCHAR(4000), IN `BbsFlag` TINYINT)
BEGIN
  UPDATE bst_System_Parameter p SET p.WebName = WebName, p.WebState = WebState, p.CloseInfo = CloseInfo,
    p.WebDomain = WebDomain, p.WebTitle = WebTitle, p.CopyRight = CopyRight, p.WebUrl = WebUrl, p.Phone = Phone,
    p.Email = Email, p.Msn = Msn, p.Fax = Fax, p.Address = Address, p.PostCode = PostCode, p.IcpCode = IcpCode,
    p.MailFrom = MailFrom, p.MailSmtp = MailSmtp, p.MailUsername = MailUsername, p.MailPassword = MailPassword,
    p.MailRegister = MailRegister, p.CompanyContact = CompanyContact, p.Payid = Payid, p.Paykey = Paykey,
    p.FmsServer = FmsServer, p.VideoRecordPath = VideoRecordPath, p.VideoRoomPath = VideoRoomPath,
    p.MetaKeyword = MetaKeyword, p.MetaDesc = MetaDesc, p.BbsFlag = BbsFlag
  WHERE p.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_About_Read $$
CREATE PROCEDURE bsp_System_About_Read(IN `Subid` INT)
BEGIN
  SELECT a.* FROM bst_System_About a WHERE a.Subid = Subid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_JobType_Add $$
CREATE PROCEDURE bsp_System_JobType_Add(IN `cnJobName` VARCHAR(100), IN `enJobName` VARCHAR(200), IN `Parentid` INT, IN `Orderid` INT)
BEGIN
  INSERT INTO bst_System_JobType (cnJobName, enJobName, Parentid, Orderid) VALUES (cnJobName, enJobName, Parentid, Orderid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_JobType_Read $$
CREATE PROCEDURE bsp_System_JobType_Read(IN `Jid` INT, IN `Parentid` INT)
BEGIN
  SELECT t.Jid, t.cnJobName, t.enJobName, t.Parentid, t.Orderid FROM bst_System_JobType t
  WHERE t.Jid = Jid AND (Parentid IS NULL OR t.Parentid = Parentid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_JobType_Update $$
CREATE PROCEDURE bsp_System_JobType_Update(IN `Jid` INT, IN `cnJobName` VARCHAR(100), IN `enJobName` VARCHAR(200), IN `Parentid` INT, IN `Orderid` INT)
BEGIN
  UPDATE bst_System_JobType t SET t.cnJobName = cnJobName, t.enJobName = enJobName, t.Parentid = Parentid, t.Orderid = Orderid
  WHERE t.Jid = Jid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Place_Add $$
CREATE PROCEDURE bsp_System_Place_Add(IN `cnPlaceName` VARCHAR(100), IN `enPlaceName` VARCHAR(100), IN `Parentid` INT, IN `Orderid` INT)
BEGIN
  INSERT INTO bst_System_Place (cnPlaceName, enPlaceName, Parentid, Orderid) VALUES (cnPlaceName, enPlaceName, Parentid, Orderid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Place_Read $$
CREATE PROCEDURE bsp_System_Place_Read(IN `Pid` INT, IN `Parentid` INT)
BEGIN
  SELECT t.Pid, t.cnPlaceName, t.enPlaceName, t.Parentid, t.Orderid FROM bst_System_Place t
  WHERE t.Pid = Pid AND (Parentid IS NULL OR t.Parentid = Parentid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Place_Update $$
CREATE PROCEDURE bsp_System_Place_Update(IN `Pid` INT, IN `cnPlaceName` VARCHAR(100), IN `enPlaceName` VARCHAR(100), IN `Parentid` INT, IN `Orderid` INT)
BEGIN
  UPDATE bst_System_Place t SET t.cnPlaceName = cnPlaceName, t.enPlaceName = enPlaceName, t.Parentid = Parentid, t.Orderid = Orderid
  WHERE t.Pid = Pid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Trade_Add $$
CREATE PROCEDURE bsp_System_Trade_Add(IN `cnName` VARCHAR(100), IN `enName` VARCHAR(150), IN `Orderid` INT)
BEGIN
  INSERT INTO bst_System_Trade (cnName, enName, Orderid) VALUES (cnName, enName, Orderid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Trade_Read $$
CREATE PROCEDURE bsp_System_Trade_Read(IN `Tid` INT)
BEGIN
  SELECT t.* FROM bst_System_Trade t WHERE t.Tid = Tid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Trade_Update $$
CREATE PROCEDURE bsp_System_Trade_Update(IN `Tid` INT, IN `cnName` VARCHAR(100), IN `enName` VARCHAR(150), IN `Orderid` INT)
BEGIN
  UPDATE bst_System_Trade t SET t.cnName = cnName, t.enName = enName, t.Orderid = Orderid WHERE t.Tid = Tid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Degree_Read $$
CREATE PROCEDURE bsp_System_Degree_Read(IN `Mid` TINYINT)
BEGIN
  SELECT t.* FROM bst_System_Degree t WHERE t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Contactway_Read $$
CREATE PROCEDURE bsp_System_Contactway_Read(IN `Mid` TINYINT)
BEGIN
  SELECT t.* FROM bst_System_Contactway t WHERE t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Specialty_Add $$
CREATE PROCEDURE bsp_System_Specialty_Add(IN `cnName` VARCHAR(100), IN `enName` VARCHAR(100), IN `Orderid` INT)
BEGIN
  INSERT INTO bst_System_Specialty (cnName, enName, Orderid) VALUES (cnName, enName, Orderid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Specialty_Update $$
CREATE PROCEDURE bsp_System_Specialty_Update(IN `Mid` INT, IN `cnName` VARCHAR(100), IN `enName` VARCHAR(100), IN `Orderid` INT)
BEGIN
  UPDATE bst_System_Specialty t SET t.cnName = cnName, t.enName = enName, t.Orderid = Orderid WHERE t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Language_Read $$
CREATE PROCEDURE bsp_System_Language_Read(IN `Lid` TINYINT)
BEGIN
  SELECT t.* FROM bst_System_Language t WHERE t.Lid = Lid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_ItSkill_Read $$
CREATE PROCEDURE bsp_System_ItSkill_Read(IN `Mid` INT, IN `Parentid` INT)
BEGIN
  SELECT t.* FROM bst_System_ItSkill t WHERE t.Mid = Mid AND (Parentid IS NULL OR t.Parentid = Parentid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Certificate_Read $$
CREATE PROCEDURE bsp_System_Certificate_Read(IN `Mid` INT, IN `Parentid` INT)
BEGIN
  SELECT t.* FROM bst_System_Certificate t WHERE t.Mid = Mid AND (Parentid IS NULL OR t.Parentid = Parentid);
END $$

DROP PROCEDURE IF EXISTS bsp_System_Nation_Read $$
CREATE PROCEDURE bsp_System_Nation_Read(IN `Mid` TINYINT)
BEGIN
  SELECT t.* FROM bst_System_Nation t WHERE t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_Plurality_Read $$
CREATE PROCEDURE bsp_System_Plurality_Read(IN `Mid` TINYINT)
BEGIN
  SELECT t.* FROM bst_System_Plurality t WHERE t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_SubWeb_Add $$
CREATE PROCEDURE bsp_System_SubWeb_Add(OUT `Webid` INT, IN `cnName` VARCHAR(100), IN `enName` VARCHAR(100), IN `Flag` TINYINT, IN `SupperName` VARCHAR(50), IN `Password` VARCHAR(128), IN `DomainName` VARCHAR(100), IN `Orderid` INT, IN `LogoUrl` VARCHAR(50))
BEGIN
  INSERT INTO bst_System_Subweb (cnName, enName, Flag, SupperName, Password, DomainName, Orderid, LogoUrl)
  VALUES (cnName, enName, Flag, SupperName, Password, DomainName, Orderid, LogoUrl);
  SET Webid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_System_Subweb_List $$
CREATE PROCEDURE bsp_System_Subweb_List()
BEGIN
  SELECT s.Webid, s.cnName, s.enName, s.DomainName, s.Flag, s.Orderid, s.LogoUrl FROM bst_System_Subweb s
  WHERE s.Flag = 1 ORDER BY s.Orderid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_SubWeb_Read $$
CREATE PROCEDURE bsp_System_SubWeb_Read(IN `Webid` INT)
BEGIN
  SELECT s.* FROM bst_System_Subweb s WHERE s.Webid = Webid;
END $$

DROP PROCEDURE IF EXISTS bsp_System_SubWeb_Update $$
CREATE PROCEDURE bsp_System_SubWeb_Update(IN `Webid` INT, IN `cnName` VARCHAR(100), IN `enName` VARCHAR(100), IN `Flag` TINYINT, IN `SupperName` VARCHAR(50), IN `DomainName` VARCHAR(100), IN `Orderid` INT, IN `LogoUrl` VARCHAR(50))
BEGIN
  UPDATE bst_System_Subweb s SET s.cnName = cnName, s.enName = enName, s.Flag = Flag, s.SupperName = SupperName,
    s.DomainName = DomainName, s.Orderid = Orderid, s.LogoUrl = LogoUrl
  WHERE s.Webid = Webid;
END $$

-- True (a row) when the user is the super administrator of that city site.
DROP PROCEDURE IF EXISTS bsp_System_Subweb_Valid $$
CREATE PROCEDURE bsp_System_Subweb_Valid(IN `SupperName` VARCHAR(50), IN `Webid` INT)
BEGIN
  SELECT s.Webid, s.SupperName FROM bst_System_Subweb s WHERE s.SupperName = SupperName AND s.Webid = Webid;
END $$

-- ---------------------------------------------------------------- Information
DROP PROCEDURE IF EXISTS bsp_Information_Base_Add $$
CREATE PROCEDURE bsp_Information_Base_Add(OUT `Nid` INT, IN `Title` VARCHAR(200), IN `Typeid` INT, IN `TypeSubid` INT, IN `TypeName` VARCHAR(100), IN `Flag` TINYINT, IN `Best` TINYINT, IN `Hot` TINYINT, IN `Author` VARCHAR(100), IN `NewFrom` VARCHAR(200), IN `TitleColor` VARCHAR(7), IN `SourceWeb` INT, IN `SourceNewid` INT, IN `Subid` INT)
BEGIN
  INSERT INTO bst_Information_Base (Title, Typeid, TypeSubid, TypeName, Flag, Best, Hot, Author, NewFrom, TitleColor,
    SourceWeb, SourceNewid, Subid, Content, Hits, UpdateDate)
  VALUES (Title, Typeid, TypeSubid, TypeName, Flag, Best, Hot, Author, NewFrom, TitleColor,
    IFNULL(SourceWeb, 0), IFNULL(SourceNewid, 0), IFNULL(Subid, 0), '', 0, NOW());
  SET Nid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_All $$
CREATE PROCEDURE bsp_Information_Base_All(IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.TypeName, i.Author, i.UpdateDate, i.Flag, i.Best, i.Hot, i.Hits, i.Typeid, i.TypeSubid, i.Subid
  FROM bst_Information_Base i WHERE Subid = 0 OR i.Subid = Subid ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Search $$
CREATE PROCEDURE bsp_Information_Base_Search(IN `Typeid` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.TypeName, i.Author, i.UpdateDate, i.Flag, i.Best, i.Hot, i.Hits, i.Typeid, i.TypeSubid, i.Subid
  FROM bst_Information_Base i
  WHERE (IFNULL(Subid, 0) = 0 OR i.Subid = Subid) AND (IFNULL(Typeid, 0) IN (0, 1000) OR i.Typeid = Typeid OR i.TypeSubid = Typeid)
    AND (IFNULL(PublishDate, 0) = 0 OR i.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR i.Title LIKE CONCAT('%', `Key`, '%'))
  ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Commend $$
CREATE PROCEDURE bsp_Information_Base_Commend(IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.TypeName, i.Author, i.UpdateDate, i.Flag, i.Best, i.Hot, i.Hits, i.Typeid, i.TypeSubid, i.Subid
  FROM bst_Information_Base i WHERE i.Best = 1 AND (Subid = 0 OR i.Subid = Subid) ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Hot $$
CREATE PROCEDURE bsp_Information_Base_Hot(IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.TypeName, i.Author, i.UpdateDate, i.Flag, i.Best, i.Hot, i.Hits, i.Typeid, i.TypeSubid, i.Subid
  FROM bst_Information_Base i WHERE i.Hot = 1 AND (Subid = 0 OR i.Subid = Subid) ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Read $$
CREATE PROCEDURE bsp_Information_Base_Read(IN `Nid` INT)
BEGIN
  SELECT i.* FROM bst_Information_Base i WHERE i.Nid = Nid;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Update $$
CREATE PROCEDURE bsp_Information_Base_Update(IN `Nid` INT, IN `Title` VARCHAR(200), IN `Typeid` INT, IN `TypeSubid` INT, IN `TypeName` VARCHAR(100), IN `Flag` TINYINT, IN `Best` TINYINT, IN `Hot` TINYINT, IN `Author` VARCHAR(100), IN `NewFrom` VARCHAR(200), IN `TitleColor` VARCHAR(7))
BEGIN
  UPDATE bst_Information_Base i SET i.Title = Title, i.Typeid = Typeid, i.TypeSubid = TypeSubid, i.TypeName = TypeName,
    i.Flag = Flag, i.Best = Best, i.Hot = Hot, i.Author = Author, i.NewFrom = NewFrom, i.TitleColor = TitleColor,
    i.UpdateDate = NOW()
  WHERE i.Nid = Nid;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Delete $$
CREATE PROCEDURE bsp_Information_Base_Delete(IN `Nid` INT)
BEGIN
  DELETE FROM bst_Information_Base WHERE bst_Information_Base.Nid = Nid;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_Flag $$
CREATE PROCEDURE bsp_Information_Base_Flag(IN `Nid` INT, IN `Flag` TINYINT)
BEGIN
  UPDATE bst_Information_Base i SET i.Flag = Flag WHERE i.Nid = Nid;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_CommendUpdate $$
CREATE PROCEDURE bsp_Information_Base_CommendUpdate(IN `Nid` INT, IN `Best` TINYINT)
BEGIN
  UPDATE bst_Information_Base i SET i.Best = Best WHERE i.Nid = Nid;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Base_HotUpdate $$
CREATE PROCEDURE bsp_Information_Base_HotUpdate(IN `Nid` INT, IN `Hot` TINYINT)
BEGIN
  UPDATE bst_Information_Base i SET i.Hot = Hot WHERE i.Nid = Nid;
END $$

-- The short lists of the information pages read UpdateDate at position 3.
DROP PROCEDURE IF EXISTS bsp_Information_BigTypeNew $$
CREATE PROCEDURE bsp_Information_BigTypeNew(IN `Typeid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.Typeid = Typeid AND i.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 10;
END $$

-- The pages read Content at position 3 (a summary of the newest hot article).
DROP PROCEDURE IF EXISTS bsp_Information_HotTop $$
CREATE PROCEDURE bsp_Information_HotTop(IN `Typeid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.Content, i.UpdateDate, i.TypeName, i.TypeSubid, i.Content AS InfoContent FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.Hot = 1 AND i.Typeid = Typeid AND i.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 1;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_ListNew $$
CREATE PROCEDURE bsp_Information_ListNew(IN `TypeSubid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.TypeSubid = TypeSubid AND i.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 10;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Hot $$
CREATE PROCEDURE bsp_Information_Hot(IN `Typeid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.Hot = 1 AND i.Typeid = Typeid AND i.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 10;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Best $$
CREATE PROCEDURE bsp_Information_Best(IN `Typeid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.Best = 1 AND i.Typeid = Typeid AND i.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 10;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_List $$
CREATE PROCEDURE bsp_Information_List(IN `TypeSubid` INT, IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid, i.Typeid, i.Author, i.Hits FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.TypeSubid = TypeSubid AND i.Subid = Subid ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Search $$
CREATE PROCEDURE bsp_Information_Search(IN `Typeid` INT, IN `TypeSubid` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid, i.Typeid, i.Author, i.Hits FROM bst_Information_Base i
  WHERE i.Flag = 1 AND i.Subid = Subid AND (IFNULL(Typeid, 0) = 0 OR i.Typeid = Typeid)
    AND (IFNULL(TypeSubid, 0) = 0 OR i.TypeSubid = TypeSubid)
    AND (IFNULL(`Key`, '') = '' OR i.Title LIKE CONCAT('%', `Key`, '%') OR i.Content LIKE CONCAT('%', `Key`, '%'))
  ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Information_Detail $$
CREATE PROCEDURE bsp_Information_Detail(IN `Nid` INT)
BEGIN
  SELECT i.Nid, i.Title, i.TitleColor, i.UpdateDate, i.TypeName, i.TypeSubid, i.Typeid, i.Author, i.NewFrom, i.Content, i.Hits, i.Subid
  FROM bst_Information_Base i WHERE i.Nid = Nid;
END $$

-- ---------------------------------------------------------------- Offices (back office)
-- Company lists: ItemArray[0] Comid; [6] UserLevel (All, Search), [6..8] RegDate, BeginDate, EndDate (Free),
-- [8] BeginDate, [9] EndDate (Vip).
DROP PROCEDURE IF EXISTS bsp_Offices_Company_All $$
CREATE PROCEDURE bsp_Offices_Company_All(IN `Subid` INT)
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Linkman, c.Phone, c.Email, c.UserLevel, c.RegDate, c.BeginDate, c.EndDate, c.Subid
  FROM bst_Company_Account c WHERE Subid = 0 OR c.Subid = Subid ORDER BY c.Comid DESC;
END $$

-- Member levels: 0 awaits auditing, 1 is the trial (Free lists), above 1 paid (Vip lists).
DROP PROCEDURE IF EXISTS bsp_Offices_Company_Vip $$
CREATE PROCEDURE bsp_Offices_Company_Vip(IN `Subid` INT)
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Linkman, c.Phone, c.Email, c.UserLevel, c.RegDate, c.BeginDate, c.EndDate, c.Subid
  FROM bst_Company_Account c WHERE c.UserLevel > 1 AND (Subid = 0 OR c.Subid = Subid) ORDER BY c.Comid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Company_Free $$
CREATE PROCEDURE bsp_Offices_Company_Free(IN `Subid` INT)
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Linkman, c.Phone, c.Email, c.RegDate, c.BeginDate, c.EndDate, c.UserLevel, c.Subid
  FROM bst_Company_Account c WHERE c.UserLevel = 1 AND (Subid = 0 OR c.Subid = Subid) ORDER BY c.Comid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Company_Search $$
CREATE PROCEDURE bsp_Offices_Company_Search(IN `Subid` INT, IN `Trade` INT, IN `Property` INT, IN `Employee` INT, IN `WorkPlace` INT, IN `RegDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Linkman, c.Phone, c.Email, c.UserLevel, c.RegDate, c.BeginDate, c.EndDate, c.Subid
  FROM bst_Company_Account c
  WHERE (IFNULL(Subid, 0) = 0 OR c.Subid = Subid) AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
    AND (IFNULL(Property, 0) = 0 OR c.Property = Property) AND (IFNULL(Employee, 0) = 0 OR c.Employee = Employee)
    AND (IFNULL(WorkPlace, 0) = 0 OR c.LocusArea = WorkPlace OR c.LocusCity = WorkPlace)
    AND (IFNULL(RegDate, 0) = 0 OR c.RegDate >= NOW() - INTERVAL RegDate DAY)
    AND (IFNULL(`Key`, '') = '' OR c.CompanyName LIKE CONCAT('%', `Key`, '%') OR c.Username LIKE CONCAT('%', `Key`, '%'))
  ORDER BY c.Comid DESC;
END $$

-- Removes the company and what hangs on it.
DROP PROCEDURE IF EXISTS bsp_Offices_Company_Delete $$
CREATE PROCEDURE bsp_Offices_Company_Delete(IN `Comid` INT)
BEGIN
  DELETE FROM bst_Company_Job WHERE bst_Company_Job.Comid = Comid;
  DELETE FROM bst_Company_Department WHERE bst_Company_Department.Comid = Comid;
  DELETE FROM bst_Company_JobTemplate WHERE bst_Company_JobTemplate.Comid = Comid;
  DELETE FROM bst_Company_ResumeAccept WHERE bst_Company_ResumeAccept.Comid = Comid;
  DELETE FROM bst_Company_ResumeFavorite WHERE bst_Company_ResumeFavorite.Comid = Comid;
  DELETE FROM bst_Company_ResumeDatabase WHERE bst_Company_ResumeDatabase.Comid = Comid;
  DELETE FROM bst_Company_ResumeDownload WHERE bst_Company_ResumeDownload.Comid = Comid;
  DELETE FROM bst_Company_ResumeInterview WHERE bst_Company_ResumeInterview.Comid = Comid;
  DELETE FROM bst_Company_ResumeRecycle WHERE bst_Company_ResumeRecycle.Comid = Comid;
  DELETE FROM bst_Company_Searcher WHERE bst_Company_Searcher.Comid = Comid;
  DELETE FROM bst_Company_Plurality WHERE bst_Company_Plurality.Comid = Comid;
  DELETE FROM bst_Company_Account WHERE bst_Company_Account.Comid = Comid;
END $$

-- [4] UpFlag.
DROP PROCEDURE IF EXISTS bsp_Offices_Company_ServiceApply $$
CREATE PROCEDURE bsp_Offices_Company_ServiceApply(IN `Subid` INT)
BEGIN
  SELECT a.Mid, a.Comid, a.Username, s.ServiceName, a.UpFlag, a.ApplyDate, a.Levelid
  FROM bst_Company_ServiceApply a LEFT JOIN bst_Company_Service s ON s.Levelid = a.Levelid
  LEFT JOIN bst_Company_Account c ON c.Comid = a.Comid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY a.Mid DESC;
END $$

-- [5] PayState, [6] UpState.
DROP PROCEDURE IF EXISTS bsp_Offices_Company_ServicePay $$
CREATE PROCEDURE bsp_Offices_Company_ServicePay(IN `Subid` INT)
BEGIN
  SELECT p.Pid, p.Comid, p.Username, s.ServiceName, p.v_amount, p.PayState, p.UpState, p.PayDate, p.v_oid, p.Levelid, p.Memo
  FROM bst_Company_ServicePay p LEFT JOIN bst_Company_Service s ON s.Levelid = p.Levelid
  LEFT JOIN bst_Company_Account c ON c.Comid = p.Comid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY p.Pid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Collection_CompanyAdd $$
CREATE PROCEDURE bsp_Offices_Collection_CompanyAdd(OUT `Comid` INT, IN `Email` VARCHAR(100), IN `CompanyName` VARCHAR(200), IN `Licence` VARCHAR(30), IN `Trade` INT, IN `Property` TINYINT, IN `Employee` SMALLINT, IN `CompanyMemo` VARCHAR(4000), IN `Linkman` VARCHAR(60), IN `Gender` TINYINT, IN `LinkmanJob` VARCHAR(60), IN `Phone` VARCHAR(30), IN `Fax` VARCHAR(30), IN `PhoneKeep` TINYINT, IN `EmailKeep` TINYINT, IN `LocusArea` INT, IN `LocusCity` INT, IN `Address` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `WebSite` VARCHAR(150), IN `ExistDate` VARCHAR(10), IN `ClientIp` VARCHAR(20), IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `UserSetting` VARCHAR(300), IN `JobNum` INT, IN `ResumeNum` INT, IN `AutoReplySubject` VARCHAR(200), IN `AutoReplyBody` VARCHAR(1000), IN `Subid` INT)
BEGIN
  INSERT INTO bst_Company_Account (Username, Password, Email, CompanyName, Licence, Trade, Property, Employee, CompanyMemo,
    Linkman, Gender, LinkmanJob, Phone, Fax, PhoneKeep, EmailKeep, LocusArea, LocusCity, Address, PostCode, WebSite,
    ExistDate, ClientIp, BeginDate, EndDate, UserSetting, JobNum, ResumeNum, AutoReplySubject, AutoReplyBody, Subid,
    UserLevel, RegDate, UpdateDate)
  VALUES ('', '', Email, CompanyName, Licence, Trade, Property, Employee, CompanyMemo,
    Linkman, Gender, LinkmanJob, Phone, Fax, PhoneKeep, EmailKeep, LocusArea, LocusCity, Address, PostCode, WebSite,
    ExistDate, ClientIp, BeginDate, EndDate, UserSetting, JobNum, ResumeNum, AutoReplySubject, AutoReplyBody, IFNULL(Subid, 0),
    0, NOW(), NOW());
  SET Comid = LAST_INSERT_ID();
END $$

-- Person lists: [0] Perid, [3] ResumeNum, [5] Sex, [6] Degree, [8] WorkPlaceArea, [9] WorkPlaceCity, [11] Flag.
DROP PROCEDURE IF EXISTS bsp_Offices_Person_All $$
CREATE PROCEDURE bsp_Offices_Person_All(IN `Subid` INT)
BEGIN
  SELECT a.Perid, a.Username, b.RealName, a.ResumeNum, a.Email, b.Sex, b.Degree, b.BirthDate, b.WorkPlaceArea, b.WorkPlaceCity,
    a.RegDate, a.Flag, a.LoginNum, a.Subid
  FROM bst_Person_Account a LEFT JOIN bst_Person_Basic b ON b.Perid = a.Perid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY a.Perid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Person_Search $$
CREATE PROCEDURE bsp_Offices_Person_Search(IN `Subid` INT, IN `WorkPlace` INT, IN `Sex` INT, IN `Degree` INT, IN `RegDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT a.Perid, a.Username, b.RealName, a.ResumeNum, a.Email, b.Sex, b.Degree, b.BirthDate, b.WorkPlaceArea, b.WorkPlaceCity,
    a.RegDate, a.Flag, a.LoginNum, a.Subid
  FROM bst_Person_Account a LEFT JOIN bst_Person_Basic b ON b.Perid = a.Perid
  WHERE (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(WorkPlace, 0) = 0 OR b.WorkPlaceArea = WorkPlace OR b.WorkPlaceCity = WorkPlace)
    AND (IFNULL(Sex, 0) = 0 OR b.Sex = (Sex = 1)) AND (IFNULL(Degree, 0) = 0 OR b.Degree = Degree)
    AND (IFNULL(RegDate, 0) = 0 OR a.RegDate >= NOW() - INTERVAL RegDate DAY)
    AND (IFNULL(`Key`, '') = '' OR a.Username LIKE CONCAT('%', `Key`, '%') OR b.RealName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY a.Perid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Person_Delete $$
CREATE PROCEDURE bsp_Offices_Person_Delete(IN `Perid` INT)
BEGIN
  DELETE FROM bst_Person_Resume WHERE bst_Person_Resume.Perid = Perid;
  DELETE FROM bst_Person_Basic WHERE bst_Person_Basic.Perid = Perid;
  DELETE FROM bst_Person_Advance WHERE bst_Person_Advance.Perid = Perid;
  DELETE FROM bst_Person_Account WHERE bst_Person_Account.Perid = Perid;
END $$

-- [4] Sex, [5] Degree, [7] WorkPlaceArea, [8] WorkPlaceCity, [9] WorkYears, [10] Flag.
DROP PROCEDURE IF EXISTS bsp_Offices_Person_Advance $$
CREATE PROCEDURE bsp_Offices_Person_Advance(IN `Subid` INT)
BEGIN
  SELECT v.Advid, v.Perid, v.Username, b.Realname, b.Sex, b.Degree, b.BirthDate, b.WorkPlaceArea, b.WorkPlaceCity, v.WorkYears, v.Flag, a.Subid
  FROM bst_Person_Advance v LEFT JOIN bst_Person_Basic b ON b.Perid = v.Perid LEFT JOIN bst_Person_Account a ON a.Perid = v.Perid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY v.Advid DESC;
END $$

-- Resume lists: [6] VisitState, [7] Flag, [8] cnResume, [9] enResume, [10] ResumeLevel, [11] enResumeLevel.
DROP PROCEDURE IF EXISTS bsp_Offices_Person_Resume $$
CREATE PROCEDURE bsp_Offices_Person_Resume(IN `Subid` INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, b.RealName, r.UpdateDate, r.VisitState, r.Flag, r.cnResume, r.enResume,
    r.ResumeLevel, r.enResumeLevel, r.VisitNum
  FROM bst_Person_Resume r LEFT JOIN bst_Person_Basic b ON b.Perid = r.Perid LEFT JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY r.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Person_ResumeDelete $$
CREATE PROCEDURE bsp_Offices_Person_ResumeDelete(IN `Resid` INT)
BEGIN
  DELETE FROM bst_Person_Resume WHERE bst_Person_Resume.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Person_ResumeSearch $$
-- Type and place 1000 (不限, the search form's first item) match any.
CREATE PROCEDURE bsp_Offices_Person_ResumeSearch(IN `JobType` VARCHAR(60), IN `WishWorkPlace` VARCHAR(60), IN `Trade` VARCHAR(60), IN `JobProperty` INT, IN `Degree` INT, IN `WorkYears` INT, IN `Sex` INT, IN `MinAge` INT, IN `MaxAge` INT, IN `Language` INT, IN `PublishDate` INT, IN `VisitState` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, b.RealName, r.UpdateDate, r.VisitState, r.Flag, r.cnResume, r.enResume,
    r.ResumeLevel, r.enResumeLevel, r.VisitNum
  FROM bst_Person_Resume r LEFT JOIN bst_Person_Basic b ON b.Perid = r.Perid LEFT JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(JobType, '') IN ('', '0', '1000') OR r.WishJob LIKE CONCAT('%', JobType, '%') OR r.CurrentJobType = JobType)
    AND (IFNULL(WishWorkPlace, '') IN ('', '0', '1000') OR r.WishWorkPlace LIKE CONCAT('%', WishWorkPlace, '%'))
    AND (IFNULL(Trade, '') IN ('', '0') OR r.WishTrade LIKE CONCAT('%', Trade, '%') OR r.CurrentTrade = Trade)
    AND (IFNULL(JobProperty, 0) = 0 OR r.WishJobProperty = JobProperty)
    AND (IFNULL(Degree, 0) = 0 OR b.Degree >= Degree) AND (IFNULL(WorkYears, 0) = 0 OR r.WorkYears >= WorkYears)
    AND (IFNULL(Sex, 0) = 0 OR b.Sex = (Sex = 1))
    AND (IFNULL(MinAge, 0) = 0 OR TIMESTAMPDIFF(YEAR, b.BirthDate, NOW()) >= MinAge)
    AND (IFNULL(MaxAge, 0) = 0 OR TIMESTAMPDIFF(YEAR, b.BirthDate, NOW()) <= MaxAge)
    AND (IFNULL(`Language`, 0) = 0 OR (`Language` = 1 AND r.cnResume = 1) OR (`Language` = 2 AND r.enResume = 1))
    AND (IFNULL(VisitState, 0) = 0 OR r.VisitState = VisitState)
    AND (IFNULL(PublishDate, 0) = 0 OR r.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR r.ResumeName LIKE CONCAT('%', `Key`, '%') OR b.RealName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

-- [6] ShowmeId, [7] ShowmeDate, [8] ShowmeEndDate.
DROP PROCEDURE IF EXISTS bsp_Offices_Person_Showme $$
CREATE PROCEDURE bsp_Offices_Person_Showme(IN `Subid` INT)
BEGIN
  SELECT b.Perid, b.Username, b.RealName, b.Sex, b.Degree, b.ShowmeFlag, b.ShowmeId, b.ShowmeDate, b.ShowmeEndDate, b.ShowmeAds
  FROM bst_Person_Basic b LEFT JOIN bst_Person_Account a ON a.Perid = b.Perid
  WHERE b.ShowmeFlag > 0 AND (Subid = 0 OR a.Subid = Subid) ORDER BY b.ShowmeDate DESC;
END $$

-- Campus lists: [0] Camid, [5] BeginDate, [6] EndDate.
DROP PROCEDURE IF EXISTS bsp_Offices_Campus_All $$
CREATE PROCEDURE bsp_Offices_Campus_All(IN `Subid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Linkman, c.Phone, c.BeginDate, c.EndDate, c.UserLevel, c.Email, c.RegDate, c.Subid
  FROM bst_Campus_Account c WHERE Subid = 0 OR c.Subid = Subid ORDER BY c.Camid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Vip $$
CREATE PROCEDURE bsp_Offices_Campus_Vip(IN `Subid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Linkman, c.Phone, c.BeginDate, c.EndDate, c.UserLevel, c.Email, c.RegDate, c.Subid
  FROM bst_Campus_Account c WHERE c.UserLevel > 1 AND (Subid = 0 OR c.Subid = Subid) ORDER BY c.Camid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Free $$
CREATE PROCEDURE bsp_Offices_Campus_Free(IN `Subid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Linkman, c.Phone, c.BeginDate, c.EndDate, c.UserLevel, c.Email, c.RegDate, c.Subid
  FROM bst_Campus_Account c WHERE c.UserLevel = 1 AND (Subid = 0 OR c.Subid = Subid) ORDER BY c.Camid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Search $$
CREATE PROCEDURE bsp_Offices_Campus_Search(IN `Subid` INT, IN `Property` INT, IN `WorkPlace` INT, IN `RegDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Linkman, c.Phone, c.BeginDate, c.EndDate, c.UserLevel, c.Email, c.RegDate, c.Subid
  FROM bst_Campus_Account c
  WHERE (IFNULL(Subid, 0) = 0 OR c.Subid = Subid) AND (IFNULL(Property, 0) = 0 OR c.Property = Property)
    AND (IFNULL(WorkPlace, 0) = 0 OR c.LocusArea = WorkPlace OR c.LocusCity = WorkPlace)
    AND (IFNULL(RegDate, 0) = 0 OR c.RegDate >= NOW() - INTERVAL RegDate DAY)
    AND (IFNULL(`Key`, '') = '' OR c.SchoolName LIKE CONCAT('%', `Key`, '%') OR c.Username LIKE CONCAT('%', `Key`, '%'))
  ORDER BY c.Camid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Delete $$
CREATE PROCEDURE bsp_Offices_Campus_Delete(IN `Camid` INT)
BEGIN
  DELETE FROM bst_Campus_Student WHERE bst_Campus_Student.Camid = Camid;
  DELETE FROM bst_Campus_Information WHERE bst_Campus_Information.Camid = Camid;
  DELETE FROM bst_Campus_ServiceApply WHERE bst_Campus_ServiceApply.Camid = Camid;
  DELETE FROM bst_Campus_Account WHERE bst_Campus_Account.Camid = Camid;
END $$

-- [5] Sex, [6] Degree, [9] Flag, [10] Commend.
DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Student $$
CREATE PROCEDURE bsp_Offices_Campus_Student(IN `Subid` INT)
BEGIN
  SELECT s.Mid, s.Camid, s.Username, s.Realname, s.Specialty, s.Sex, s.Degree, s.Graduate, s.WishJob, s.Flag, s.Commend, c.Subid
  FROM bst_Campus_Student s LEFT JOIN bst_Campus_Account c ON c.Camid = s.Camid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY s.Mid DESC;
END $$

-- [5] Flag, [6] Commend.
DROP PROCEDURE IF EXISTS bsp_Offices_Campus_Info $$
CREATE PROCEDURE bsp_Offices_Campus_Info(IN `Subid` INT)
BEGIN
  SELECT i.Mid, i.Camid, i.Username, i.Title, i.UpdateDate, i.Flag, i.Commend, c.Subid
  FROM bst_Campus_Information i LEFT JOIN bst_Campus_Account c ON c.Camid = i.Camid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY i.UpdateDate DESC;
END $$

-- Train lists: [0] Traid, [5] BeginDate, [6] EndDate.
DROP PROCEDURE IF EXISTS bsp_Offices_Train_All $$
CREATE PROCEDURE bsp_Offices_Train_All(IN `Subid` INT)
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.Linkman, t.Phone, t.BeginDate, t.EndDate, t.UserLevel, t.Email, t.RegDate, t.Subid
  FROM bst_Train_Account t WHERE Subid = 0 OR t.Subid = Subid ORDER BY t.Traid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Train_Vip $$
CREATE PROCEDURE bsp_Offices_Train_Vip(IN `Subid` INT)
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.Linkman, t.Phone, t.BeginDate, t.EndDate, t.UserLevel, t.Email, t.RegDate, t.Subid
  FROM bst_Train_Account t WHERE t.UserLevel > 1 AND (Subid = 0 OR t.Subid = Subid) ORDER BY t.Traid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Train_Free $$
CREATE PROCEDURE bsp_Offices_Train_Free(IN `Subid` INT)
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.Linkman, t.Phone, t.BeginDate, t.EndDate, t.UserLevel, t.Email, t.RegDate, t.Subid
  FROM bst_Train_Account t WHERE t.UserLevel = 1 AND (Subid = 0 OR t.Subid = Subid) ORDER BY t.Traid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Train_Search $$
CREATE PROCEDURE bsp_Offices_Train_Search(IN `Subid` INT, IN `Property` INT, IN `WorkPlace` INT, IN `RegDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.Linkman, t.Phone, t.BeginDate, t.EndDate, t.UserLevel, t.Email, t.RegDate, t.Subid
  FROM bst_Train_Account t
  WHERE (IFNULL(Subid, 0) = 0 OR t.Subid = Subid) AND (IFNULL(Property, 0) = 0 OR t.Property = Property)
    AND (IFNULL(WorkPlace, 0) = 0 OR t.LocusArea = WorkPlace OR t.LocusCity = WorkPlace)
    AND (IFNULL(RegDate, 0) = 0 OR t.RegDate >= NOW() - INTERVAL RegDate DAY)
    AND (IFNULL(`Key`, '') = '' OR t.TrainName LIKE CONCAT('%', `Key`, '%') OR t.Username LIKE CONCAT('%', `Key`, '%'))
  ORDER BY t.Traid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Train_Delete $$
CREATE PROCEDURE bsp_Offices_Train_Delete(IN `Traid` INT)
BEGIN
  DELETE FROM bst_Train_Lesson WHERE bst_Train_Lesson.Traid = Traid;
  DELETE FROM bst_Train_Teacher WHERE bst_Train_Teacher.Traid = Traid;
  DELETE FROM bst_Train_Download WHERE bst_Train_Download.Traid = Traid;
  DELETE FROM bst_Train_Action WHERE bst_Train_Action.Traid = Traid;
  DELETE FROM bst_Train_ServiceApply WHERE bst_Train_ServiceApply.Traid = Traid;
  DELETE FROM bst_Train_Account WHERE bst_Train_Account.Traid = Traid;
END $$

-- [5] Property, [7] Flag, [8] Comment.
DROP PROCEDURE IF EXISTS bsp_Offices_Train_Lesson $$
CREATE PROCEDURE bsp_Offices_Train_Lesson(IN `Subid` INT)
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.Username, l.UpdateDate, l.Property, l.Price, l.Flag, l.Comment, a.Subid
  FROM bst_Train_Lesson l LEFT JOIN bst_Train_Account a ON a.Traid = l.Traid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY l.UpdateDate DESC;
END $$

-- [6] Flag, [7] Comment.
DROP PROCEDURE IF EXISTS bsp_Offices_Train_Teacher $$
CREATE PROCEDURE bsp_Offices_Train_Teacher(IN `Subid` INT)
BEGIN
  SELECT t.Mid, t.Traid, t.RealName, t.Username, t.Lessons, t.UpdateDate, t.Flag, t.Comment, a.Subid
  FROM bst_Train_Teacher t LEFT JOIN bst_Train_Account a ON a.Traid = t.Traid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY t.UpdateDate DESC;
END $$

-- [5] Flag, [6] Commend.
DROP PROCEDURE IF EXISTS bsp_Offices_Train_Download $$
CREATE PROCEDURE bsp_Offices_Train_Download(IN `Subid` INT)
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Username, d.Filename, d.Flag, d.Commend, a.Subid
  FROM bst_Train_Download d LEFT JOIN bst_Train_Account a ON a.Traid = d.Traid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY d.Mid DESC;
END $$

-- Job lists: [5] JobProperty, [6] JobFlag, [7] BestFlag, [8] TopFlag, [9] HotFlag, [10] CreateDate,
-- [11] ValidityDays, [12] TopDate, [13] TopDays.
DROP PROCEDURE IF EXISTS bsp_Offices_Job_All $$
CREATE PROCEDURE bsp_Offices_Job_All(IN `Subid` INT)
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, c.CompanyName, j.Username, j.JobProperty, j.JobFlag, j.BestFlag, j.TopFlag, j.HotFlag,
    j.CreateDate, j.ValidityDays, j.TopDate, j.TopDays, j.UpdateDate, j.VisitNum, c.Subid
  FROM bst_Company_Job j LEFT JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Job_Search $$
-- Type and place 1000 (不限, the search form's first item) match any.
CREATE PROCEDURE bsp_Offices_Job_Search(IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `Trade` INT, IN `JobProperty` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, c.CompanyName, j.Username, j.JobProperty, j.JobFlag, j.BestFlag, j.TopFlag, j.HotFlag,
    j.CreateDate, j.ValidityDays, j.TopDate, j.TopDays, j.UpdateDate, j.VisitNum, c.Subid
  FROM bst_Company_Job j LEFT JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(JobType, '') IN ('', '0', '1000') OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') IN ('', '0', '1000') OR j.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade) AND (IFNULL(JobProperty, 0) = 0 OR j.JobProperty = JobProperty)
    AND (IFNULL(PublishDate, 0) = 0 OR j.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR j.JobName LIKE CONCAT('%', `Key`, '%') OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

-- Jobs matching a saved search's fields; the page reads [3] Sex, [4] Degree, [5] JobType, [6] WorkPlace, [7] WorkYears.
DROP PROCEDURE IF EXISTS bsp_Offices_Job_Auto $$
CREATE PROCEDURE bsp_Offices_Job_Auto(IN `Provinceid` VARCHAR(200), IN `Title` VARCHAR(200), IN `Tradeid` VARCHAR(200), IN `Placeid` VARCHAR(200), IN `JobType` VARCHAR(200), IN `JobPayType` VARCHAR(200), IN `Degreeid` VARCHAR(200), IN `Sex` VARCHAR(200), IN `AddDate` VARCHAR(200), IN `Keyword` VARCHAR(200), IN `Subid` VARCHAR(200))
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, j.Sex, j.Degree, j.JobType, j.WorkPlace, j.WorkYears, c.CompanyName, j.UpdateDate, j.MonthPay
  FROM bst_Company_Job j LEFT JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1
    AND (IFNULL(Subid, '') IN ('', '0') OR c.Subid = Subid)
    AND (IFNULL(Title, '') = '' OR j.JobName LIKE CONCAT('%', Title, '%'))
    AND (IFNULL(Tradeid, '') IN ('', '0') OR c.Trade = Tradeid)
    AND (IFNULL(Provinceid, '') IN ('', '0') OR j.WorkPlace LIKE CONCAT('%', Provinceid, '%'))
    AND (IFNULL(Placeid, '') IN ('', '0') OR j.WorkPlace LIKE CONCAT('%', Placeid, '%'))
    AND (IFNULL(JobType, '') IN ('', '0') OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(JobPayType, '') IN ('', '0') OR j.MonthPay = JobPayType)
    AND (IFNULL(Degreeid, '') IN ('', '0') OR j.Degree = Degreeid)
    AND (IFNULL(Sex, '') IN ('', '0') OR j.Sex = Sex)
    AND (IFNULL(AddDate, '') IN ('', '0') OR j.UpdateDate >= NOW() - INTERVAL AddDate DAY)
    AND (IFNULL(Keyword, '') = '' OR j.JobName LIKE CONCAT('%', Keyword, '%') OR j.JobDesc LIKE CONCAT('%', Keyword, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Job_Delete $$
CREATE PROCEDURE bsp_Offices_Job_Delete(IN `Jobid` INT)
BEGIN
  DELETE FROM bst_Company_Job WHERE bst_Company_Job.Jobid = Jobid;
END $$

-- [6] JobProperty, [7] CreateDate, [8] ValidityDays.
DROP PROCEDURE IF EXISTS bsp_Offices_Plurality_JobAll $$
CREATE PROCEDURE bsp_Offices_Plurality_JobAll(IN `Subid` INT)
BEGIN
  SELECT p.Pluid, p.Comid, p.Username, p.JobName, p.WorkPlace, p.JobFlag, p.JobProperty, p.CreateDate, p.ValidityDays, p.VisitNum, c.Subid
  FROM bst_Company_Plurality p LEFT JOIN bst_Company_Account c ON c.Comid = p.Comid
  WHERE Subid = 0 OR c.Subid = Subid ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_Plurality_PersonAll $$
CREATE PROCEDURE bsp_Offices_Plurality_PersonAll(IN `Subid` INT)
BEGIN
  SELECT p.Pluid, p.Perid, p.Username, p.JobName, p.WorkPlace, p.Flag, p.JobProperty, p.CreateDate, p.ValidityDays, p.VisitNum, a.Subid
  FROM bst_Person_Plurality p LEFT JOIN bst_Person_Account a ON a.Perid = p.Perid
  WHERE Subid = 0 OR a.Subid = Subid ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_FriendLink_All $$
CREATE PROCEDURE bsp_Offices_FriendLink_All(IN `Subid` INT, IN `Classid` TINYINT)
BEGIN
  SELECT f.Mid, f.LinkName, f.WebUrl, f.LogoFile, f.Classid, f.Style, f.Flag, f.OrderNum, f.UpdateDate, f.Subid
  FROM bst_Other_FriendLink f WHERE f.Subid = Subid AND (Classid IS NULL OR f.Classid = Classid) ORDER BY f.OrderNum;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_FriendLink_Add $$
CREATE PROCEDURE bsp_Offices_FriendLink_Add(IN `Subid` INT, IN `LinkName` VARCHAR(150), IN `WebUrl` VARCHAR(150), IN `Classid` TINYINT, IN `LogoFile` VARCHAR(50), IN `Style` TINYINT, IN `Flag` TINYINT, IN `OrderNum` INT)
BEGIN
  INSERT INTO bst_Other_FriendLink (Subid, LinkName, WebUrl, Classid, LogoFile, Style, Flag, OrderNum, UpdateDate)
  VALUES (IFNULL(Subid, 0), LinkName, WebUrl, Classid, LogoFile, Style, Flag, OrderNum, NOW());
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_FriendLink_Read $$
CREATE PROCEDURE bsp_Offices_FriendLink_Read(IN `Mid` INT)
BEGIN
  SELECT f.* FROM bst_Other_FriendLink f WHERE f.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Offices_FriendLink_Update $$
CREATE PROCEDURE bsp_Offices_FriendLink_Update(IN `Mid` INT, IN `LinkName` VARCHAR(150), IN `WebUrl` VARCHAR(150), IN `LogoFile` VARCHAR(50), IN `Style` TINYINT, IN `Flag` TINYINT, IN `OrderNum` INT)
BEGIN
  UPDATE bst_Other_FriendLink f SET f.LinkName = LinkName, f.WebUrl = WebUrl, f.LogoFile = LogoFile, f.Style = Style,
    f.Flag = Flag, f.OrderNum = OrderNum, f.UpdateDate = NOW()
  WHERE f.Mid = Mid;
END $$

DELIMITER ;
