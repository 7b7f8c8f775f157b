-- Stored procedures bsp_Train_* and bsp_Campus_* (MariaDB). Parameter names, types and directions follow the
-- SqlParameters of their callers (Components/TrainDB.cs, CampusDB.cs); result columns follow what the pages
-- read, by name or by position (ItemArray[n]). Columns are always qualified, since an unqualified name that
-- equals a parameter means the parameter. Public lists show approved rows (Flag = 1); a filter of 0 or '' means any.
DELIMITER $$

-- ---------------------------------------------------------------- Train: account
DROP PROCEDURE IF EXISTS bsp_Train_Account_Add $$
CREATE PROCEDURE bsp_Train_Account_Add(OUT `Traid` INT, IN `Username` VARCHAR(30), IN `Password` VARCHAR(64), IN `Email` VARCHAR(100), IN `ClientIp` VARCHAR(20), IN `UserSetting` VARCHAR(300), IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `LessonNum` INT, IN `Subid` INT)
BEGIN
  INSERT INTO bst_Train_Account (Username, Password, Email, ClientIp, UserSetting, BeginDate, EndDate, LessonNum, Subid,
    UserLevel, LoginNum, VisitNum, RegDate, LoginDate, UpdateDate)
  VALUES (Username, Password, Email, ClientIp, UserSetting, BeginDate, EndDate, LessonNum, IFNULL(Subid, 0),
    0, 0, 0, NOW(), NOW(), NOW());
  SET Traid = LAST_INSERT_ID();
END $$

-- The caller compares the password itself.
DROP PROCEDURE IF EXISTS bsp_Train_Account_Login $$
CREATE PROCEDURE bsp_Train_Account_Login(IN `Username` VARCHAR(30), IN `Password` VARCHAR(64))
BEGIN
  SELECT t.Traid, t.Username, t.Password, t.Email, t.TrainName, t.UserLevel, t.UserSetting, t.BeginDate, t.EndDate, t.Subid
  FROM bst_Train_Account t WHERE t.Username = Username AND t.Password = Password;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Account_Basic $$
CREATE PROCEDURE bsp_Train_Account_Basic(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.* FROM bst_Train_Account t WHERE t.Traid = Traid AND t.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Account_BasicUpdate $$
CREATE PROCEDURE bsp_Train_Account_BasicUpdate(IN `Traid` INT, IN `Username` VARCHAR(30), IN `TrainName` VARCHAR(200), IN `Email` VARCHAR(100), IN `Property` INT, IN `LocusArea` INT, IN `LocusCity` INT, IN `ExistDate` VARCHAR(10), IN `TrainDesc` VARCHAR(6000), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(50), IN `Fax` VARCHAR(50), IN `Postcode` VARCHAR(6), IN `Website` VARCHAR(150), IN `Address` VARCHAR(200))
BEGIN
  UPDATE bst_Train_Account t SET t.TrainName = TrainName, t.Email = Email, t.Property = Property, t.LocusArea = LocusArea,
    t.LocusCity = LocusCity, t.ExistDate = ExistDate, t.TrainDesc = TrainDesc, t.Linkman = Linkman, t.Phone = Phone,
    t.Fax = Fax, t.Postcode = Postcode, t.Website = Website, t.Address = Address, t.UpdateDate = NOW()
  WHERE t.Traid = Traid AND t.Username = Username;
END $$

-- [0] Traid, [4] Property, [5] LocusArea, [6] LocusCity, [7] ExistDate, [8] LogoUrl, [9] LogoKeep, [10] TrainDesc,
-- [17] UserSetting, [18] BeginDate, [19] EndDate.
DROP PROCEDURE IF EXISTS bsp_Train_Account_Detail $$
CREATE PROCEDURE bsp_Train_Account_Detail(IN `Traid` INT)
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.Email, t.Property, t.LocusArea, t.LocusCity, t.ExistDate, t.LogoUrl, t.LogoKeep,
    t.TrainDesc, t.Linkman, t.Phone, t.Fax, t.Postcode, t.Website, t.Address, t.UserSetting, t.BeginDate, t.EndDate,
    t.UserLevel, t.VisitNum, t.UpdateDate, t.LessonNum, t.Subid, t.VideoFlag, t.VideoUrl, t.VideoDate, t.VideoDays, t.VideoState
  FROM bst_Train_Account t WHERE t.Traid = Traid;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Account_Level $$
CREATE PROCEDURE bsp_Train_Account_Level(IN `Traid` INT)
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.UserLevel, t.UserSetting, t.BeginDate, t.EndDate, t.LessonNum, t.Subid
  FROM bst_Train_Account t WHERE t.Traid = Traid;
END $$

-- [2] Property, [3] LocusArea, [4] LocusCity.
DROP PROCEDURE IF EXISTS bsp_Train_Account_New $$
CREATE PROCEDURE bsp_Train_Account_New(IN `Subid` INT)
BEGIN
  SELECT t.Traid, t.TrainName, t.Property, t.LocusArea, t.LocusCity, t.UpdateDate, t.LogoUrl, t.Username
  FROM bst_Train_Account t WHERE t.Subid = Subid ORDER BY t.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Account_Search $$
CREATE PROCEDURE bsp_Train_Account_Search(IN `Subid` INT, IN `Property` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT t.Traid, t.TrainName, t.Property, t.LocusArea, t.LocusCity, t.UpdateDate, t.LogoUrl, t.Username
  FROM bst_Train_Account t
  WHERE t.Subid = Subid AND (IFNULL(Property, 0) = 0 OR t.Property = Property)
    AND (IFNULL(`Key`, '') = '' OR t.TrainName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY t.UpdateDate DESC;
END $$

-- [12] UserSetting.
DROP PROCEDURE IF EXISTS bsp_Train_Account_Read $$
CREATE PROCEDURE bsp_Train_Account_Read(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.Traid, t.Username, t.Property, t.LocusArea, t.LocusCity, t.TrainName, t.Email, t.Linkman, t.Phone, t.UserLevel,
    t.BeginDate, t.EndDate, t.UserSetting, t.LessonNum
  FROM bst_Train_Account t WHERE t.Traid = Traid AND t.Username = Username;
END $$

-- [3] LogoUrl, [8] UserLevel, [9] BeginDate, [10] EndDate, [13] VideoFlag, [14] VideoUrl, [15] VideoDate, [16] VideoDays.
DROP PROCEDURE IF EXISTS bsp_Train_Account_UserCenter $$
CREATE PROCEDURE bsp_Train_Account_UserCenter(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.Traid, t.Username, t.TrainName, t.LogoUrl, t.LogoKeep, t.LessonNum, t.UserSetting, t.Email, t.UserLevel,
    t.BeginDate, t.EndDate, t.LoginNum, t.LoginDate, t.VideoFlag, t.VideoUrl, t.VideoDate, t.VideoDays, t.VideoState, t.VisitNum
  FROM bst_Train_Account t WHERE t.Traid = Traid AND t.Username = Username;
END $$

-- ---------------------------------------------------------------- Train: services
DROP PROCEDURE IF EXISTS bsp_Train_Service_Add $$
CREATE PROCEDURE bsp_Train_Service_Add(OUT `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `LessonNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  INSERT INTO bst_Train_Service (ServiceName, Setting, Terms, TermUnit, Currencys, LessonNum, Memo)
  VALUES (ServiceName, Setting, Terms, TermUnit, Currencys, LessonNum, Memo);
  SET Levelid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Service_Read $$
CREATE PROCEDURE bsp_Train_Service_Read(IN `Levelid` INT)
BEGIN
  SELECT s.* FROM bst_Train_Service s WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Service_Update $$
CREATE PROCEDURE bsp_Train_Service_Update(IN `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `LessonNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  UPDATE bst_Train_Service s SET s.ServiceName = ServiceName, s.Setting = Setting, s.Terms = Terms, s.TermUnit = TermUnit,
    s.Currencys = Currencys, s.LessonNum = LessonNum, s.Memo = Memo
  WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_ServiceApply_Add $$
CREATE PROCEDURE bsp_Train_ServiceApply_Add(IN `Traid` INT, IN `Username` VARCHAR(30), IN `Levelid` INT)
BEGIN
  INSERT INTO bst_Train_ServiceApply (Traid, Username, Levelid, UpFlag, ApplyDate) VALUES (Traid, Username, Levelid, 0, NOW());
END $$

-- ---------------------------------------------------------------- Train: lessons
DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Add $$
CREATE PROCEDURE bsp_Train_Lesson_Add(OUT `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `LessonName` VARCHAR(200), IN `Property` INT, IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `PictureUrl` VARCHAR(50), IN `LocusPlace` VARCHAR(20), IN `Address` VARCHAR(200), IN `Price` DECIMAL(18,2), IN `Objects` VARCHAR(6000), IN `Cause` VARCHAR(6000), IN `Content` VARCHAR(6000), IN `Memo` VARCHAR(2000), IN `Numbers` INT, IN `Languages` VARCHAR(50), IN `Teacher` VARCHAR(50), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100))
BEGIN
  INSERT INTO bst_Train_Lesson (Traid, Username, LessonName, Property, BeginDate, EndDate, PictureUrl, LocusPlace, Address, Price,
    Objects, Cause, Content, Memo, Numbers, Languages, Teacher, Linkman, Phone, Email, Flag, Comment, UpdateDate)
  VALUES (Traid, Username, LessonName, Property, BeginDate, EndDate, PictureUrl, LocusPlace, Address, Price,
    Objects, Cause, Content, Memo, Numbers, Languages, Teacher, Linkman, Phone, Email, 1, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Read $$
CREATE PROCEDURE bsp_Train_Lesson_Read(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT l.* FROM bst_Train_Lesson l WHERE l.Mid = Mid AND l.Traid = Traid AND l.Username = Username;
END $$

-- [4] Property, [8] Flag.
DROP PROCEDURE IF EXISTS bsp_Train_Lesson_List $$
CREATE PROCEDURE bsp_Train_Lesson_List(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.UpdateDate, l.Property, l.Price, l.BeginDate, l.EndDate, l.Flag, l.Comment
  FROM bst_Train_Lesson l WHERE l.Traid = Traid AND l.Username = Username ORDER BY l.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Update $$
CREATE PROCEDURE bsp_Train_Lesson_Update(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `LessonName` VARCHAR(200), IN `Property` INT, IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `PictureUrl` VARCHAR(50), IN `LocusPlace` VARCHAR(20), IN `Address` VARCHAR(200), IN `Price` DECIMAL(18,2), IN `Objects` VARCHAR(6000), IN `Cause` VARCHAR(6000), IN `Content` VARCHAR(6000), IN `Memo` VARCHAR(2000), IN `Numbers` INT, IN `Languages` VARCHAR(50), IN `Teacher` VARCHAR(50), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100))
BEGIN
  UPDATE bst_Train_Lesson l SET l.LessonName = LessonName, l.Property = Property, l.BeginDate = BeginDate, l.EndDate = EndDate,
    l.PictureUrl = PictureUrl, l.LocusPlace = LocusPlace, l.Address = Address, l.Price = Price, l.Objects = Objects,
    l.Cause = Cause, l.Content = Content, l.Memo = Memo, l.Numbers = Numbers, l.Languages = Languages, l.Teacher = Teacher,
    l.Linkman = Linkman, l.Phone = Phone, l.Email = Email, l.UpdateDate = NOW()
  WHERE l.Mid = Mid AND l.Traid = Traid AND l.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Delete $$
CREATE PROCEDURE bsp_Train_Lesson_Delete(IN `Traid` INT, IN `Username` VARCHAR(30), IN `Mid` INT)
BEGIN
  DELETE FROM bst_Train_Lesson WHERE bst_Train_Lesson.Mid = Mid AND bst_Train_Lesson.Traid = Traid AND bst_Train_Lesson.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_New $$
CREATE PROCEDURE bsp_Train_Lesson_New(IN `Subid` INT)
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.UpdateDate, l.Property, l.LocusPlace, l.Price, l.BeginDate, l.EndDate, l.PictureUrl,
    l.Teacher, t.TrainName
  FROM bst_Train_Lesson l INNER JOIN bst_Train_Account t ON t.Traid = l.Traid
  WHERE l.Flag = 1 AND t.Subid = Subid ORDER BY l.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Class $$
CREATE PROCEDURE bsp_Train_Lesson_Class(IN `Subid` INT, IN `Property` INT)
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.UpdateDate, l.Property, l.LocusPlace, l.Price, l.BeginDate, l.EndDate, l.PictureUrl,
    l.Teacher, t.TrainName
  FROM bst_Train_Lesson l INNER JOIN bst_Train_Account t ON t.Traid = l.Traid
  WHERE l.Flag = 1 AND t.Subid = Subid AND (IFNULL(Property, 0) = 0 OR l.Property = Property) ORDER BY l.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Lesson_Search $$
CREATE PROCEDURE bsp_Train_Lesson_Search(IN `Subid` INT, IN `Property` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.UpdateDate, l.Property, l.LocusPlace, l.Price, l.BeginDate, l.EndDate, l.PictureUrl,
    l.Teacher, t.TrainName
  FROM bst_Train_Lesson l INNER JOIN bst_Train_Account t ON t.Traid = l.Traid
  WHERE l.Flag = 1 AND t.Subid = Subid AND (IFNULL(Property, 0) = 0 OR l.Property = Property)
    AND (IFNULL(`Key`, '') = '' OR l.LessonName LIKE CONCAT('%', `Key`, '%') OR t.TrainName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY l.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Train: teachers
DROP PROCEDURE IF EXISTS bsp_Train_Teacher_Add $$
CREATE PROCEDURE bsp_Train_Teacher_Add(OUT `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `Realname` VARCHAR(50), IN `Lessons` VARCHAR(200), IN `ResumeDesc` VARCHAR(8000), IN `PhotoUrl` VARCHAR(50), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100))
BEGIN
  INSERT INTO bst_Train_Teacher (Traid, Username, RealName, Lessons, ResumeDesc, PhotoUrl, Phone, Email, Flag, Comment, UpdateDate)
  VALUES (Traid, Username, Realname, Lessons, ResumeDesc, PhotoUrl, Phone, Email, 1, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Teacher_Read $$
CREATE PROCEDURE bsp_Train_Teacher_Read(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.* FROM bst_Train_Teacher t WHERE t.Mid = Mid AND t.Traid = Traid AND t.Username = Username;
END $$

-- [5] Flag.
DROP PROCEDURE IF EXISTS bsp_Train_Teacher_List $$
CREATE PROCEDURE bsp_Train_Teacher_List(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.Mid, t.Traid, t.RealName, t.Lessons, t.UpdateDate, t.Flag, t.Comment
  FROM bst_Train_Teacher t WHERE t.Traid = Traid AND t.Username = Username ORDER BY t.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Teacher_Update $$
CREATE PROCEDURE bsp_Train_Teacher_Update(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `Realname` VARCHAR(50), IN `Lessons` VARCHAR(200), IN `ResumeDesc` VARCHAR(8000), IN `PhotoUrl` VARCHAR(50), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100))
BEGIN
  UPDATE bst_Train_Teacher t SET t.RealName = Realname, t.Lessons = Lessons, t.ResumeDesc = ResumeDesc, t.PhotoUrl = PhotoUrl,
    t.Phone = Phone, t.Email = Email, t.UpdateDate = NOW()
  WHERE t.Mid = Mid AND t.Traid = Traid AND t.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Teacher_New $$
CREATE PROCEDURE bsp_Train_Teacher_New(IN `Subid` INT)
BEGIN
  SELECT t.Mid, t.Traid, t.RealName, t.Lessons, t.UpdateDate, t.PhotoUrl, a.TrainName
  FROM bst_Train_Teacher t INNER JOIN bst_Train_Account a ON a.Traid = t.Traid
  WHERE t.Flag = 1 AND a.Subid = Subid ORDER BY t.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Teacher_Search $$
CREATE PROCEDURE bsp_Train_Teacher_Search(IN `Subid` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT t.Mid, t.Traid, t.RealName, t.Lessons, t.UpdateDate, t.PhotoUrl, a.TrainName
  FROM bst_Train_Teacher t INNER JOIN bst_Train_Account a ON a.Traid = t.Traid
  WHERE t.Flag = 1 AND a.Subid = Subid AND (IFNULL(PublishDate, 0) = 0 OR t.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR t.RealName LIKE CONCAT('%', `Key`, '%') OR t.Lessons LIKE CONCAT('%', `Key`, '%'))
  ORDER BY t.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Train: downloads
DROP PROCEDURE IF EXISTS bsp_Train_Download_Add $$
CREATE PROCEDURE bsp_Train_Download_Add(OUT `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `Title` VARCHAR(200), IN `Content` VARCHAR(4000), IN `Filename` VARCHAR(50))
BEGIN
  INSERT INTO bst_Train_Download (Traid, Username, Title, Content, Filename, Flag, Commend, UpdateDate)
  VALUES (Traid, Username, Title, Content, Filename, 1, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Download_Read $$
CREATE PROCEDURE bsp_Train_Download_Read(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.* FROM bst_Train_Download d WHERE d.Mid = Mid AND d.Traid = Traid AND d.Username = Username;
END $$

-- [4] Flag.
DROP PROCEDURE IF EXISTS bsp_Train_Download_List $$
CREATE PROCEDURE bsp_Train_Download_List(IN `Traid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Filename, d.Flag, d.Commend, d.UpdateDate
  FROM bst_Train_Download d WHERE d.Traid = Traid AND d.Username = Username ORDER BY d.Mid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Download_Update $$
CREATE PROCEDURE bsp_Train_Download_Update(IN `Mid` INT, IN `Traid` INT, IN `Username` VARCHAR(30), IN `Title` VARCHAR(200), IN `Content` VARCHAR(4000), IN `Filename` VARCHAR(50))
BEGIN
  UPDATE bst_Train_Download d SET d.Title = Title, d.Content = Content, d.Filename = Filename, d.UpdateDate = NOW()
  WHERE d.Mid = Mid AND d.Traid = Traid AND d.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Download_New $$
CREATE PROCEDURE bsp_Train_Download_New(IN `Subid` INT)
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Filename, d.UpdateDate, a.TrainName
  FROM bst_Train_Download d INNER JOIN bst_Train_Account a ON a.Traid = d.Traid
  WHERE d.Flag = 1 AND a.Subid = Subid ORDER BY d.Mid DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Download_Search $$
CREATE PROCEDURE bsp_Train_Download_Search(IN `Subid` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Filename, d.UpdateDate, a.TrainName
  FROM bst_Train_Download d INNER JOIN bst_Train_Account a ON a.Traid = d.Traid
  WHERE d.Flag = 1 AND a.Subid = Subid AND (IFNULL(PublishDate, 0) = 0 OR d.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR d.Title LIKE CONCAT('%', `Key`, '%'))
  ORDER BY d.Mid DESC;
END $$

-- ---------------------------------------------------------------- Train: sign-ups and training requests
DROP PROCEDURE IF EXISTS bsp_Train_Action_Add $$
CREATE PROCEDURE bsp_Train_Action_Add(OUT `Aid` INT, IN `Traid` INT, IN `Lessonid` INT, IN `Realname` VARCHAR(100), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100), IN `Fax` VARCHAR(50), IN `Mt` VARCHAR(50), IN `CompanyName` VARCHAR(200), IN `JobName` VARCHAR(100), IN `Mans` INT, IN `Address` VARCHAR(200), IN `Memo` VARCHAR(4000))
BEGIN
  INSERT INTO bst_Train_Action (Traid, Lessonid, Realname, Phone, Email, Fax, Mt, CompanyName, JobName, Mans, Address, Memo, Flag, UpdateDate)
  VALUES (Traid, Lessonid, Realname, Phone, Email, Fax, Mt, CompanyName, JobName, Mans, Address, Memo, 0, NOW());
  SET Aid = LAST_INSERT_ID();
END $$

-- [0] Aid, [6] Mans, [7] Flag.
DROP PROCEDURE IF EXISTS bsp_Train_Action_List $$
CREATE PROCEDURE bsp_Train_Action_List(IN `Traid` INT)
BEGIN
  SELECT a.Aid, a.Traid, a.Lessonid, a.Realname, a.CompanyName, a.JobName, a.Mans, a.Flag, a.Phone, a.Email, a.UpdateDate, l.LessonName
  FROM bst_Train_Action a LEFT JOIN bst_Train_Lesson l ON l.Mid = a.Lessonid WHERE a.Traid = Traid ORDER BY a.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Apply_Add $$
CREATE PROCEDURE bsp_Train_Apply_Add(OUT `Mid` INT, IN `Traid` INT, IN `Title` VARCHAR(200), IN `Property` INT, IN `Type` TINYINT, IN `UserType` VARCHAR(20), IN `Mans` INT, IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `TrainDesc` VARCHAR(4000), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(50), IN `Fax` VARCHAR(50), IN `Email` VARCHAR(100), IN `Mt` VARCHAR(50), IN `Address` VARCHAR(200))
BEGIN
  INSERT INTO bst_Train_Apply (Traid, Title, Property, `Type`, UserType, Mans, BeginDate, EndDate, TrainDesc, Linkman, Phone, Fax,
    Email, Mt, Address, Flag, UpdateDate)
  VALUES (Traid, Title, Property, `Type`, UserType, Mans, BeginDate, EndDate, TrainDesc, Linkman, Phone, Fax,
    Email, Mt, Address, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- [0] Mid, [6] Mans, [7] Flag.
DROP PROCEDURE IF EXISTS bsp_Train_Apply_List $$
CREATE PROCEDURE bsp_Train_Apply_List(IN `Traid` INT)
BEGIN
  SELECT a.Mid, a.Traid, a.Title, a.Property, a.`Type`, a.UserType, a.Mans, a.Flag, a.BeginDate, a.EndDate, a.Linkman, a.Phone, a.UpdateDate
  FROM bst_Train_Apply a WHERE a.Traid = Traid ORDER BY a.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Train: public pages
-- [0] Mid, [1] Traid, [4] Property, [5] LocusPlace.
DROP PROCEDURE IF EXISTS bsp_Train_Browse_LessonList $$
CREATE PROCEDURE bsp_Train_Browse_LessonList(IN `Traid` INT)
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.UpdateDate, l.Property, l.LocusPlace, l.Price, l.BeginDate, l.EndDate, l.PictureUrl, l.Teacher
  FROM bst_Train_Lesson l WHERE l.Traid = Traid AND l.Flag = 1 ORDER BY l.UpdateDate DESC;
END $$

-- [1] Traid, [5] Property, [8] LocusPlace, [11] Objects, [12] Cause, [13] Content, [14] Memo,
-- [25] UserSetting, [26] BeginDate, [27] EndDate (the school's service).
DROP PROCEDURE IF EXISTS bsp_Train_Browse_LessonDetail $$
CREATE PROCEDURE bsp_Train_Browse_LessonDetail(IN `Traid` INT, IN `Mid` INT)
BEGIN
  SELECT l.Mid, l.Traid, l.LessonName, l.Username, l.UpdateDate, l.Property, l.BeginDate, l.EndDate, l.LocusPlace, l.Address,
    l.Price, l.Objects, l.Cause, l.Content, l.Memo, l.Numbers, l.Languages, l.Teacher, l.Linkman, l.Phone, l.Email,
    l.PictureUrl, t.TrainName, l.Flag, l.Comment, t.UserSetting, t.BeginDate AS AccountBeginDate, t.EndDate AS AccountEndDate, t.Subid
  FROM bst_Train_Lesson l INNER JOIN bst_Train_Account t ON t.Traid = l.Traid
  WHERE l.Mid = Mid AND (IFNULL(Traid, 0) = 0 OR l.Traid = Traid);
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Browse_TeacherList $$
CREATE PROCEDURE bsp_Train_Browse_TeacherList(IN `Traid` INT)
BEGIN
  SELECT t.Mid, t.Traid, t.RealName, t.Lessons, t.UpdateDate, t.PhotoUrl
  FROM bst_Train_Teacher t WHERE t.Traid = Traid AND t.Flag = 1 ORDER BY t.UpdateDate DESC;
END $$

-- [6] ResumeDesc, [7] PhotoUrl.
DROP PROCEDURE IF EXISTS bsp_Train_Browse_TeacherDetail $$
CREATE PROCEDURE bsp_Train_Browse_TeacherDetail(IN `Traid` INT, IN `Mid` INT)
BEGIN
  SELECT t.Mid, t.Traid, t.Username, t.RealName, t.Lessons, t.Phone, t.ResumeDesc, t.PhotoUrl, t.Email, a.TrainName, t.UpdateDate
  FROM bst_Train_Teacher t INNER JOIN bst_Train_Account a ON a.Traid = t.Traid
  WHERE t.Mid = Mid AND (IFNULL(Traid, 0) = 0 OR t.Traid = Traid);
END $$

DROP PROCEDURE IF EXISTS bsp_Train_Browse_DownloadList $$
CREATE PROCEDURE bsp_Train_Browse_DownloadList(IN `Traid` INT)
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Filename, d.UpdateDate
  FROM bst_Train_Download d WHERE d.Traid = Traid AND d.Flag = 1 ORDER BY d.Mid DESC;
END $$

-- [5] Content.
DROP PROCEDURE IF EXISTS bsp_Train_Browse_DownloadDetail $$
CREATE PROCEDURE bsp_Train_Browse_DownloadDetail(IN `Traid` INT, IN `Mid` INT)
BEGIN
  SELECT d.Mid, d.Traid, d.Title, d.Filename, d.Username, d.Content, a.TrainName, d.UpdateDate
  FROM bst_Train_Download d INNER JOIN bst_Train_Account a ON a.Traid = d.Traid
  WHERE d.Mid = Mid AND (IFNULL(Traid, 0) = 0 OR d.Traid = Traid);
END $$

-- ---------------------------------------------------------------- Campus: account
DROP PROCEDURE IF EXISTS bsp_Campus_Account_Add $$
CREATE PROCEDURE bsp_Campus_Account_Add(OUT `Camid` INT, IN `Username` VARCHAR(30), IN `Password` VARCHAR(64), IN `Email` VARCHAR(100), IN `ClientIp` VARCHAR(20), IN `UserSetting` VARCHAR(300), IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `StudentNum` INT, IN `Subid` INT)
BEGIN
  INSERT INTO bst_Campus_Account (Username, Password, Email, ClientIp, UserSetting, BeginDate, EndDate, StudentNum, Subid,
    UserLevel, LoginNum, VisitNum, RegDate, LoginDate, UpdateDate)
  VALUES (Username, Password, Email, ClientIp, UserSetting, BeginDate, EndDate, StudentNum, IFNULL(Subid, 0),
    0, 0, 0, NOW(), NOW(), NOW());
  SET Camid = LAST_INSERT_ID();
END $$

-- The caller compares the password itself.
DROP PROCEDURE IF EXISTS bsp_Campus_Account_Login $$
CREATE PROCEDURE bsp_Campus_Account_Login(IN `Username` VARCHAR(30), IN `Password` VARCHAR(64))
BEGIN
  SELECT c.Camid, c.Username, c.Password, c.Email, c.SchoolName, c.UserLevel, c.UserSetting, c.BeginDate, c.EndDate, c.Subid
  FROM bst_Campus_Account c WHERE c.Username = Username AND c.Password = Password;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Account_Basic $$
CREATE PROCEDURE bsp_Campus_Account_Basic(IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.* FROM bst_Campus_Account c WHERE c.Camid = Camid AND c.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Account_BasicUpdate $$
CREATE PROCEDURE bsp_Campus_Account_BasicUpdate(IN `Camid` INT, IN `Username` VARCHAR(30), IN `SchoolName` VARCHAR(200), IN `Email` VARCHAR(100), IN `Property` INT, IN `Employee` SMALLINT, IN `LocusArea` INT, IN `LocusCity` INT, IN `ExistDate` VARCHAR(10), IN `SchoolDesc` VARCHAR(6000), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(50), IN `Fax` VARCHAR(50), IN `Postcode` VARCHAR(6), IN `Website` VARCHAR(150), IN `Address` VARCHAR(200))
BEGIN
  UPDATE bst_Campus_Account c SET c.SchoolName = SchoolName, c.Email = Email, c.Property = Property, c.Employee = Employee,
    c.LocusArea = LocusArea, c.LocusCity = LocusCity, c.ExistDate = ExistDate, c.SchoolDesc = SchoolDesc, c.Linkman = Linkman,
    c.Phone = Phone, c.Fax = Fax, c.Postcode = Postcode, c.Website = Website, c.Address = Address, c.UpdateDate = NOW()
  WHERE c.Camid = Camid AND c.Username = Username;
END $$

-- [0] Camid, [4] Property, [5] Employee, [6] LocusArea, [7] LocusCity, [8] ExistDate, [9] LogoUrl, [10] LogoKeep,
-- [11] SchoolDesc, [18] UserSetting, [19] BeginDate, [20] EndDate.
DROP PROCEDURE IF EXISTS bsp_Campus_Account_Detail $$
CREATE PROCEDURE bsp_Campus_Account_Detail(IN `Camid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Email, c.Property, c.Employee, c.LocusArea, c.LocusCity, c.ExistDate, c.LogoUrl,
    c.LogoKeep, c.SchoolDesc, c.Linkman, c.Phone, c.Fax, c.Postcode, c.Website, c.Address, c.UserSetting, c.BeginDate, c.EndDate,
    c.UserLevel, c.VisitNum, c.UpdateDate, c.StudentNum, c.Subid
  FROM bst_Campus_Account c WHERE c.Camid = Camid;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Account_Level $$
CREATE PROCEDURE bsp_Campus_Account_Level(IN `Camid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.UserLevel, c.UserSetting, c.BeginDate, c.EndDate, c.StudentNum, c.Subid
  FROM bst_Campus_Account c WHERE c.Camid = Camid;
END $$

-- [3] Property, [4] LocusArea, [5] LocusCity.
DROP PROCEDURE IF EXISTS bsp_Campus_Account_New $$
CREATE PROCEDURE bsp_Campus_Account_New(IN `Subid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Property, c.LocusArea, c.LocusCity, c.UpdateDate, c.LogoUrl
  FROM bst_Campus_Account c WHERE c.Subid = Subid ORDER BY c.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Account_Search $$
CREATE PROCEDURE bsp_Campus_Account_Search(IN `Property` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.Property, c.LocusArea, c.LocusCity, c.UpdateDate, c.LogoUrl
  FROM bst_Campus_Account c
  WHERE c.Subid = Subid AND (IFNULL(Property, 0) = 0 OR c.Property = Property)
    AND (IFNULL(`Key`, '') = '' OR c.SchoolName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY c.UpdateDate DESC;
END $$

-- [12] UserSetting.
DROP PROCEDURE IF EXISTS bsp_Campus_Account_Read $$
CREATE PROCEDURE bsp_Campus_Account_Read(IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.Camid, c.Username, c.Property, c.LocusArea, c.LocusCity, c.SchoolName, c.Email, c.Linkman, c.Phone, c.UserLevel,
    c.BeginDate, c.EndDate, c.UserSetting, c.StudentNum
  FROM bst_Campus_Account c WHERE c.Camid = Camid AND c.Username = Username;
END $$

-- [3] LogoUrl, [8] UserLevel, [9] BeginDate, [10] EndDate.
DROP PROCEDURE IF EXISTS bsp_Campus_Account_UserCenter $$
CREATE PROCEDURE bsp_Campus_Account_UserCenter(IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.Camid, c.Username, c.SchoolName, c.LogoUrl, c.LogoKeep, c.StudentNum, c.UserSetting, c.Email, c.UserLevel,
    c.BeginDate, c.EndDate, c.LoginNum, c.LoginDate, c.VisitNum
  FROM bst_Campus_Account c WHERE c.Camid = Camid AND c.Username = Username;
END $$

-- ---------------------------------------------------------------- Campus: services
DROP PROCEDURE IF EXISTS bsp_Campus_Service_Add $$
CREATE PROCEDURE bsp_Campus_Service_Add(OUT `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `StudentNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  INSERT INTO bst_Campus_Service (ServiceName, Setting, Terms, TermUnit, Currencys, StudentNum, Memo)
  VALUES (ServiceName, Setting, Terms, TermUnit, Currencys, StudentNum, Memo);
  SET Levelid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Service_Read $$
CREATE PROCEDURE bsp_Campus_Service_Read(IN `Levelid` INT)
BEGIN
  SELECT s.* FROM bst_Campus_Service s WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Service_Update $$
CREATE PROCEDURE bsp_Campus_Service_Update(IN `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `StudentNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  UPDATE bst_Campus_Service s SET s.ServiceName = ServiceName, s.Setting = Setting, s.Terms = Terms, s.TermUnit = TermUnit,
    s.Currencys = Currencys, s.StudentNum = StudentNum, s.Memo = Memo
  WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_ServiceApply_Add $$
CREATE PROCEDURE bsp_Campus_ServiceApply_Add(IN `Camid` INT, IN `Username` VARCHAR(30), IN `Levelid` INT)
BEGIN
  INSERT INTO bst_Campus_ServiceApply (Camid, Username, Levelid, UpFlag, ApplyDate) VALUES (Camid, Username, Levelid, 0, NOW());
END $$

-- ---------------------------------------------------------------- Campus: news
DROP PROCEDURE IF EXISTS bsp_Campus_Information_Add $$
CREATE PROCEDURE bsp_Campus_Information_Add(OUT `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30), IN `Title` VARCHAR(200), IN `Content` TEXT, IN `TitleColor` VARCHAR(7), IN `PictureUrl` VARCHAR(50))
BEGIN
  INSERT INTO bst_Campus_Information (Camid, Username, Title, Content, TitleColor, PictureUrl, Flag, Commend, UpdateDate)
  VALUES (Camid, Username, Title, Content, TitleColor, PictureUrl, 1, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- [4] Flag.
DROP PROCEDURE IF EXISTS bsp_Campus_Information_List $$
CREATE PROCEDURE bsp_Campus_Information_List(IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT i.Mid, i.Camid, i.Title, i.UpdateDate, i.Flag, i.Commend, i.TitleColor
  FROM bst_Campus_Information i WHERE i.Camid = Camid AND i.Username = Username ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Information_Read $$
CREATE PROCEDURE bsp_Campus_Information_Read(IN `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT i.* FROM bst_Campus_Information i WHERE i.Mid = Mid AND i.Camid = Camid AND i.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Information_Update $$
CREATE PROCEDURE bsp_Campus_Information_Update(IN `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30), IN `Title` VARCHAR(200), IN `Content` TEXT, IN `TitleColor` VARCHAR(7), IN `PictureUrl` VARCHAR(50))
BEGIN
  UPDATE bst_Campus_Information i SET i.Title = Title, i.Content = Content, i.TitleColor = TitleColor, i.PictureUrl = PictureUrl,
    i.UpdateDate = NOW()
  WHERE i.Mid = Mid AND i.Camid = Camid AND i.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Information_New $$
CREATE PROCEDURE bsp_Campus_Information_New(IN `Subid` INT)
BEGIN
  SELECT i.Mid, i.Camid, i.Title, i.TitleColor, i.UpdateDate, c.SchoolName
  FROM bst_Campus_Information i INNER JOIN bst_Campus_Account c ON c.Camid = i.Camid
  WHERE i.Flag = 1 AND c.Subid = Subid ORDER BY i.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Information_Search $$
CREATE PROCEDURE bsp_Campus_Information_Search(IN `Subid` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT i.Mid, i.Camid, i.Title, i.TitleColor, i.UpdateDate, c.SchoolName
  FROM bst_Campus_Information i INNER JOIN bst_Campus_Account c ON c.Camid = i.Camid
  WHERE i.Flag = 1 AND c.Subid = Subid AND (IFNULL(PublishDate, 0) = 0 OR i.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR i.Title LIKE CONCAT('%', `Key`, '%'))
  ORDER BY i.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Campus: students
DROP PROCEDURE IF EXISTS bsp_Campus_Student_Add $$
CREATE PROCEDURE bsp_Campus_Student_Add(OUT `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30), IN `Realname` VARCHAR(50), IN `Sex` TINYINT(1), IN `BirthDate` VARCHAR(10), IN `Graduate` VARCHAR(10), IN `Degree` INT, IN `Specialty` VARCHAR(200), IN `Marriage` TINYINT, IN `HomeArea` INT, IN `HomeCity` INT, IN `PhotoUrl` VARCHAR(50), IN `WishJob` VARCHAR(60), IN `WishWorkPlace` VARCHAR(60), IN `WishPay` INT, IN `OnJobDate` VARCHAR(100), IN `GradeDesc` VARCHAR(6000), IN `WorkDesc` VARCHAR(6000), IN `SkillDesc` VARCHAR(6000), IN `CertDesc` VARCHAR(4000), IN `Memo` VARCHAR(4000), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100), IN `Mt` VARCHAR(50), IN `Postcode` VARCHAR(6), IN `Address` VARCHAR(200))
BEGIN
  INSERT INTO bst_Campus_Student (Camid, Username, Realname, Sex, BirthDate, Graduate, Degree, Specialty, Marriage, HomeArea, HomeCity,
    PhotoUrl, WishJob, WishWorkPlace, WishPay, OnJobDate, GradeDesc, WorkDesc, SkillDesc, CertDesc, Memo, Phone, Email, Mt,
    Postcode, Address, Flag, Commend, UpdateDate)
  VALUES (Camid, Username, Realname, Sex, BirthDate, Graduate, Degree, Specialty, Marriage, HomeArea, HomeCity,
    PhotoUrl, WishJob, WishWorkPlace, WishPay, OnJobDate, GradeDesc, WorkDesc, SkillDesc, CertDesc, Memo, Phone, Email, Mt,
    Postcode, Address, 1, 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Student_Read $$
CREATE PROCEDURE bsp_Campus_Student_Read(IN `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT s.* FROM bst_Campus_Student s WHERE s.Mid = Mid AND s.Camid = Camid AND s.Username = Username;
END $$

-- [4] Sex, [5] Degree, [8] Flag.
DROP PROCEDURE IF EXISTS bsp_Campus_Student_List $$
CREATE PROCEDURE bsp_Campus_Student_List(IN `Camid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT s.Mid, s.Camid, s.Realname, s.Specialty, s.Sex, s.Degree, s.Graduate, s.WishJob, s.Flag, s.Commend, s.UpdateDate
  FROM bst_Campus_Student s WHERE s.Camid = Camid AND s.Username = Username ORDER BY s.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Student_Update $$
CREATE PROCEDURE bsp_Campus_Student_Update(IN `Mid` INT, IN `Camid` INT, IN `Username` VARCHAR(30), IN `Realname` VARCHAR(50), IN `Sex` TINYINT(1), IN `BirthDate` VARCHAR(10), IN `Graduate` VARCHAR(10), IN `Degree` INT, IN `Specialty` VARCHAR(200), IN `Marriage` TINYINT, IN `HomeArea` INT, IN `HomeCity` INT, IN `PhotoUrl` VARCHAR(50), IN `WishJob` VARCHAR(60), IN `WishWorkPlace` VARCHAR(60), IN `WishPay` INT, IN `OnJobDate` VARCHAR(100), IN `GradeDesc` VARCHAR(6000), IN `WorkDesc` VARCHAR(6000), IN `SkillDesc` VARCHAR(6000), IN `CertDesc` VARCHAR(4000), IN `Memo` VARCHAR(4000), IN `Phone` VARCHAR(50), IN `Email` VARCHAR(100), IN `Mt` VARCHAR(50), IN `Postcode` VARCHAR(6), IN `Address` VARCHAR(200))
BEGIN
  UPDATE bst_Campus_Student s SET s.Realname = Realname, s.Sex = Sex, s.BirthDate = BirthDate, s.Graduate = Graduate,
    s.Degree = Degree, s.Specialty = Specialty, s.Marriage = Marriage, s.HomeArea = HomeArea, s.HomeCity = HomeCity,
    s.PhotoUrl = PhotoUrl, s.WishJob = WishJob, s.WishWorkPlace = WishWorkPlace, s.WishPay = WishPay, s.OnJobDate = OnJobDate,
    s.GradeDesc = GradeDesc, s.WorkDesc = WorkDesc, s.SkillDesc = SkillDesc, s.CertDesc = CertDesc, s.Memo = Memo,
    s.Phone = Phone, s.Email = Email, s.Mt = Mt, s.Postcode = Postcode, s.Address = Address, s.UpdateDate = NOW()
  WHERE s.Mid = Mid AND s.Camid = Camid AND s.Username = Username;
END $$

-- [3] Sex, [4] Degree, [5] WishJob, [6] WishWorkPlace.
DROP PROCEDURE IF EXISTS bsp_Campus_Student_New $$
CREATE PROCEDURE bsp_Campus_Student_New(IN `Subid` INT)
BEGIN
  SELECT s.Mid, s.Camid, s.Realname, s.Sex, s.Degree, s.WishJob, s.WishWorkPlace, s.Specialty, s.Graduate, c.SchoolName, s.UpdateDate
  FROM bst_Campus_Student s INNER JOIN bst_Campus_Account c ON c.Camid = s.Camid
  WHERE s.Flag = 1 AND c.Subid = Subid ORDER BY s.UpdateDate DESC LIMIT 50;
END $$

DROP PROCEDURE IF EXISTS bsp_Campus_Student_Search $$
CREATE PROCEDURE bsp_Campus_Student_Search(IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `Degree` INT, IN `PublishDate` INT, IN `Key` VARCHAR(200), IN `Subid` INT)
BEGIN
  SELECT s.Mid, s.Camid, s.Realname, s.Sex, s.Degree, s.WishJob, s.WishWorkPlace, s.Specialty, s.Graduate, c.SchoolName, s.UpdateDate
  FROM bst_Campus_Student s INNER JOIN bst_Campus_Account c ON c.Camid = s.Camid
  WHERE s.Flag = 1 AND c.Subid = Subid
    AND (IFNULL(JobType, '') IN ('', '0', '1000') OR s.WishJob LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') IN ('', '0', '1000') OR s.WishWorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Degree, 0) = 0 OR s.Degree = Degree)
    AND (IFNULL(PublishDate, 0) = 0 OR s.UpdateDate >= NOW() - INTERVAL PublishDate DAY)
    AND (IFNULL(`Key`, '') = '' OR s.Specialty LIKE CONCAT('%', `Key`, '%') OR c.SchoolName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY s.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Campus: public pages
DROP PROCEDURE IF EXISTS bsp_Campus_Browse_InfoList $$
CREATE PROCEDURE bsp_Campus_Browse_InfoList(IN `Camid` INT)
BEGIN
  SELECT i.Mid, i.Camid, i.Title, i.TitleColor, i.UpdateDate
  FROM bst_Campus_Information i WHERE i.Camid = Camid AND i.Flag = 1 ORDER BY i.UpdateDate DESC;
END $$

-- [5] Content, [7] PictureUrl.
DROP PROCEDURE IF EXISTS bsp_Campus_Browse_InfoDetail $$
CREATE PROCEDURE bsp_Campus_Browse_InfoDetail(IN `Camid` INT, IN `Mid` INT)
BEGIN
  SELECT i.Mid, i.Camid, i.Title, i.TitleColor, i.UpdateDate, i.Content, i.Username, i.PictureUrl, c.SchoolName
  FROM bst_Campus_Information i INNER JOIN bst_Campus_Account c ON c.Camid = i.Camid
  WHERE i.Mid = Mid AND (IFNULL(Camid, 0) = 0 OR i.Camid = Camid);
END $$

-- [4] Sex, [5] Degree, [6] WishJob, [7] WishWorkPlace, [9] PhotoUrl.
DROP PROCEDURE IF EXISTS bsp_Campus_Browse_StudentList $$
CREATE PROCEDURE bsp_Campus_Browse_StudentList(IN `Camid` INT)
BEGIN
  SELECT s.Mid, s.Camid, s.Realname, s.Specialty, s.Sex, s.Degree, s.WishJob, s.WishWorkPlace, s.Graduate, s.PhotoUrl, s.UpdateDate
  FROM bst_Campus_Student s WHERE s.Camid = Camid AND s.Flag = 1 ORDER BY s.UpdateDate DESC;
END $$

-- [5] Sex, [8] Degree, [10] Marriage, [11] HomeArea, [12] HomeCity, [13] PhotoUrl, [14] WishJob, [15] WishWorkPlace,
-- [16] WishPay, [18] GradeDesc, [19] WorkDesc, [20] SkillDesc, [21] CertDesc, [22] Memo.
DROP PROCEDURE IF EXISTS bsp_Campus_Browse_StudentDetail $$
CREATE PROCEDURE bsp_Campus_Browse_StudentDetail(IN `Camid` INT, IN `Mid` INT)
BEGIN
  SELECT s.Mid, s.Camid, s.Username, c.SchoolName, s.Realname, s.Sex, s.BirthDate, s.Graduate, s.Degree, s.Specialty, s.Marriage,
    s.HomeArea, s.HomeCity, s.PhotoUrl, s.WishJob, s.WishWorkPlace, s.WishPay, s.OnJobDate, s.GradeDesc, s.WorkDesc, s.SkillDesc,
    s.CertDesc, s.Memo, s.Phone, s.Email, s.Mt, s.Postcode, s.Address, s.Flag, s.Commend, s.UpdateDate
  FROM bst_Campus_Student s INNER JOIN bst_Campus_Account c ON c.Camid = s.Camid
  WHERE s.Mid = Mid AND (IFNULL(Camid, 0) = 0 OR s.Camid = Camid);
END $$

DELIMITER ;
