-- Stored procedures bsp_Headhunt_*, bsp_Video_*, bsp_Plurality_*, bsp_Security_*, bsp_Other_*
-- (MariaDB). Parameter names, types and directions follow the SqlParameters of their callers
-- (Components/HeadhuntDB.cs, VideoDB.cs, PluralityDB.cs, Offices.cs); result columns follow what the
-- pages read, by name or by position. Columns are always qualified, since an unqualified name
-- that equals a parameter means the parameter. A Subid of 0 (main site) lists every site's rows.
DELIMITER $$

-- ---------------------------------------------------------------- Headhunt
DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Add $$
CREATE PROCEDURE bsp_Headhunt_Job_Add(OUT Heaid INT, IN JobName VARCHAR(200), IN CompanyName VARCHAR(200),
  IN WorkPlace VARCHAR(20), IN Trade INT, IN Mans INT, IN YearPay VARCHAR(100), IN JobDesc VARCHAR(3000),
  IN `Require` VARCHAR(3000), IN Linkman VARCHAR(60), IN Phone VARCHAR(50), IN Email VARCHAR(100),
  IN OtherContact VARCHAR(400), IN Subid INT)
BEGIN
  INSERT INTO bst_Headhunt_Job (JobName, CompanyName, WorkPlace, Trade, Mans, YearPay, JobDesc, `Require`,
    Linkman, Phone, Email, OtherContact, Subid, VisitNum, SendNum, UpdateDate)
  VALUES (JobName, CompanyName, WorkPlace, Trade, Mans, YearPay, JobDesc, `Require`,
    Linkman, Phone, Email, OtherContact, IFNULL(Subid, 0), 0, 0, NOW());
  SET Heaid = LAST_INSERT_ID();
END $$

-- Job_Detail reads by position: 3 WorkPlace, 4 Trade, 5 Mans, 7 JobDesc, 8 Require, 12 OtherContact.
DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Detail $$
CREATE PROCEDURE bsp_Headhunt_Job_Detail(IN Heaid INT)
BEGIN
  SELECT h.Heaid, h.JobName, h.CompanyName, h.WorkPlace, h.Trade, h.Mans, h.YearPay, h.JobDesc, h.Require,
    h.Linkman, h.Phone, h.Email, h.OtherContact, h.Subid, h.VisitNum, h.SendNum, h.UpdateDate
  FROM bst_Headhunt_Job h WHERE h.Heaid = Heaid;
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Read $$
CREATE PROCEDURE bsp_Headhunt_Job_Read(IN Heaid INT)
BEGIN
  SELECT h.* FROM bst_Headhunt_Job h WHERE h.Heaid = Heaid;
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Update $$
CREATE PROCEDURE bsp_Headhunt_Job_Update(IN Heaid INT, IN JobName VARCHAR(200), IN CompanyName VARCHAR(200),
  IN WorkPlace VARCHAR(20), IN Trade INT, IN Mans INT, IN YearPay VARCHAR(100), IN JobDesc VARCHAR(3000),
  IN `Require` VARCHAR(3000), IN Linkman VARCHAR(60), IN Phone VARCHAR(50), IN Email VARCHAR(100),
  IN OtherContact VARCHAR(400))
BEGIN
  UPDATE bst_Headhunt_Job h SET h.JobName = JobName, h.CompanyName = CompanyName, h.WorkPlace = WorkPlace,
    h.Trade = Trade, h.Mans = Mans, h.YearPay = YearPay, h.JobDesc = JobDesc, h.Require = `Require`,
    h.Linkman = Linkman, h.Phone = Phone, h.Email = Email, h.OtherContact = OtherContact, h.UpdateDate = NOW()
  WHERE h.Heaid = Heaid;
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Delete $$
CREATE PROCEDURE bsp_Headhunt_Job_Delete(IN Heaid INT)
BEGIN
  DELETE h FROM bst_Headhunt_Job h WHERE h.Heaid = Heaid;
END $$

-- The lists keep the Detail column order (Job_List reads 3 as WorkPlace).
DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_List $$
CREATE PROCEDURE bsp_Headhunt_Job_List(IN Subid INT)
BEGIN
  SELECT h.Heaid, h.JobName, h.CompanyName, h.WorkPlace, h.Trade, h.Mans, h.YearPay, h.Linkman, h.Phone,
    h.Email, h.Subid, h.VisitNum, h.SendNum, h.UpdateDate
  FROM bst_Headhunt_Job h WHERE IFNULL(Subid, 0) = 0 OR h.Subid = Subid ORDER BY h.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_New $$
CREATE PROCEDURE bsp_Headhunt_Job_New(IN Subid INT)
BEGIN
  SELECT h.Heaid, h.JobName, h.CompanyName, h.WorkPlace, h.Trade, h.Mans, h.YearPay, h.Subid, h.VisitNum,
    h.SendNum, h.UpdateDate
  FROM bst_Headhunt_Job h WHERE IFNULL(Subid, 0) = 0 OR h.Subid = Subid ORDER BY h.UpdateDate DESC;
END $$

-- WorkPlace is a province id; a job's WorkPlace is "province-city".
DROP PROCEDURE IF EXISTS bsp_Headhunt_Job_Search $$
CREATE PROCEDURE bsp_Headhunt_Job_Search(IN Trade INT, IN WorkPlace INT, IN PublishDate INT, IN `Key` VARCHAR(200),
  IN Subid INT)
BEGIN
  SELECT h.Heaid, h.JobName, h.CompanyName, h.WorkPlace, h.Trade, h.Mans, h.YearPay, h.Subid, h.VisitNum,
    h.SendNum, h.UpdateDate
  FROM bst_Headhunt_Job h
  WHERE (IFNULL(Subid, 0) = 0 OR h.Subid = Subid)
    AND (IFNULL(Trade, 0) = 0 OR h.Trade = Trade)
    AND (IFNULL(WorkPlace, 0) = 0 OR h.WorkPlace = CONCAT(WorkPlace, '') OR h.WorkPlace LIKE CONCAT(WorkPlace, '-%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), h.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR h.JobName LIKE CONCAT('%', `Key`, '%') OR h.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY h.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_JobApply_Add $$
CREATE PROCEDURE bsp_Headhunt_JobApply_Add(OUT Mid INT, IN Heaid INT, IN Perid INT, IN Advid INT)
BEGIN
  INSERT INTO bst_Headhunt_JobApply (Heaid, Perid, Advid, ApplyClick, ApplyDate) VALUES (Heaid, Perid, Advid, 1, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Headhunt_Order_Add $$
CREATE PROCEDURE bsp_Headhunt_Order_Add(OUT Heaid INT, IN JobName VARCHAR(200), IN CompanyName VARCHAR(200),
  IN WorkPlace VARCHAR(20), IN Trade INT, IN Mans INT, IN YearPay VARCHAR(100), IN JobDesc VARCHAR(3000),
  IN `Require` VARCHAR(3000), IN Linkman VARCHAR(60), IN Phone VARCHAR(50), IN Email VARCHAR(100),
  IN Fax VARCHAR(50), IN Subid INT)
BEGIN
  INSERT INTO bst_Headhunt_Order (JobName, CompanyName, WorkPlace, Trade, Mans, YearPay, JobDesc, `Require`,
    Linkman, Phone, Email, Fax, Subid, State, UpdateDate)
  VALUES (JobName, CompanyName, WorkPlace, Trade, Mans, YearPay, JobDesc, `Require`,
    Linkman, Phone, Email, Fax, IFNULL(Subid, 0), 0, NOW());
  SET Heaid = LAST_INSERT_ID();
END $$

-- ---------------------------------------------------------------- Video
-- Type/Typeid: who owns the room (the pages send "0","0"); Comid/Username the company.
DROP PROCEDURE IF EXISTS bsp_Video_Room_Add $$
CREATE PROCEDURE bsp_Video_Room_Add(OUT Mid INT, IN Comid INT, IN Username VARCHAR(30), IN Jobid INT,
  IN Type CHAR(1), IN Typeid INT, IN Roomname VARCHAR(200), IN Password VARCHAR(64), IN BeginTime DATETIME,
  IN EndTime DATETIME)
BEGIN
  INSERT INTO bst_Video_Room (Comid, Username, Jobid, Type, Typeid, RoomName, Password, BeginTime, EndTime, Flag, UpdateDate)
  VALUES (Comid, Username, Jobid, Type, Typeid, Roomname, Password, BeginTime, EndTime, 1, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_List $$
CREATE PROCEDURE bsp_Video_Room_List(IN Comid INT, IN Username VARCHAR(30))
BEGIN
  SELECT v.Mid, v.Comid, v.Username, v.Jobid, v.RoomName, v.Password, j.JobName, v.BeginTime, v.EndTime,
    v.Flag, v.Type, v.Typeid, v.UpdateDate
  FROM bst_Video_Room v LEFT JOIN bst_Company_Job j ON j.Jobid = v.Jobid
  WHERE v.Comid = Comid AND v.Username = Username ORDER BY v.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_Read $$
CREATE PROCEDURE bsp_Video_Room_Read(IN Mid INT, IN Comid INT, IN Username VARCHAR(30))
BEGIN
  SELECT v.* FROM bst_Video_Room v WHERE v.Mid = Mid AND v.Comid = Comid AND v.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_Delete $$
CREATE PROCEDURE bsp_Video_Room_Delete(IN Mid INT, IN Comid INT, IN Username VARCHAR(30))
BEGIN
  DELETE v FROM bst_Video_Room v WHERE v.Mid = Mid AND v.Comid = Comid AND v.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_Update $$
CREATE PROCEDURE bsp_Video_Room_Update(IN Mid INT, IN Comid INT, IN Username VARCHAR(30), IN Jobid INT,
  IN Roomname VARCHAR(200), IN Password VARCHAR(64), IN BeginTime DATETIME, IN EndTime DATETIME)
BEGIN
  UPDATE bst_Video_Room v SET v.Jobid = Jobid, v.RoomName = Roomname, v.Password = Password,
    v.BeginTime = BeginTime, v.EndTime = EndTime, v.UpdateDate = NOW()
  WHERE v.Mid = Mid AND v.Comid = Comid AND v.Username = Username;
END $$

-- Back office room list (rows show EndTime and Flag); Type/Typeid 0 mean all.
DROP PROCEDURE IF EXISTS bsp_Video_Room_All $$
CREATE PROCEDURE bsp_Video_Room_All(IN Subid INT, IN Type CHAR(1), IN Typeid INT)
BEGIN
  SELECT v.Mid, v.Comid, v.Username, c.CompanyName, v.RoomName, v.BeginTime, v.EndTime, v.Flag, j.JobName,
    v.Jobid, v.Type, v.Typeid, v.UpdateDate
  FROM bst_Video_Room v INNER JOIN bst_Company_Account c ON c.Comid = v.Comid
    LEFT JOIN bst_Company_Job j ON j.Jobid = v.Jobid
  WHERE (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(Type, '0') = '0' OR v.Type = Type) AND (IFNULL(Typeid, 0) = 0 OR v.Typeid = Typeid)
  ORDER BY v.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_New $$
CREATE PROCEDURE bsp_Video_Room_New(IN Subid INT)
BEGIN
  SELECT v.Mid, v.Comid, v.Jobid, v.RoomName, c.CompanyName, j.JobName, v.BeginTime, v.EndTime, v.UpdateDate
  FROM bst_Video_Room v INNER JOIN bst_Company_Account c ON c.Comid = v.Comid
    LEFT JOIN bst_Company_Job j ON j.Jobid = v.Jobid
  WHERE v.Flag = 1 AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid) ORDER BY v.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Room_Search $$
CREATE PROCEDURE bsp_Video_Room_Search(IN Subid INT, IN PublishDate INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT v.Mid, v.Comid, v.Jobid, v.RoomName, c.CompanyName, j.JobName, v.BeginTime, v.EndTime, v.UpdateDate
  FROM bst_Video_Room v INNER JOIN bst_Company_Account c ON c.Comid = v.Comid
    LEFT JOIN bst_Company_Job j ON j.Jobid = v.Jobid
  WHERE v.Flag = 1 AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), v.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR v.RoomName LIKE CONCAT('%', `Key`, '%') OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY v.UpdateDate DESC;
END $$

-- Company / person / training videos: rows read 2..4 (or 2..5) by position, as the pages' own SQL.
DROP PROCEDURE IF EXISTS bsp_Video_Company_New $$
CREATE PROCEDURE bsp_Video_Company_New(IN Subid INT)
BEGIN
  SELECT c.Comid, c.CompanyName, c.Trade, c.LocusArea, c.LocusCity, c.VideoUrl, c.VideoPhotoUrl, c.VideoDate, c.UpdateDate
  FROM bst_Company_Account c
  WHERE c.UserLevel > 0 AND c.VideoFlag <> 0 AND c.VideoState <> 3 AND DATEDIFF(NOW(), c.VideoDate) >= 0
    AND DATEDIFF(NOW(), c.VideoDate) <= c.VideoDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
  ORDER BY c.VideoDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Company_Search $$
CREATE PROCEDURE bsp_Video_Company_Search(IN Subid INT, IN PublishDate INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT c.Comid, c.CompanyName, c.Trade, c.LocusArea, c.LocusCity, c.VideoUrl, c.VideoPhotoUrl, c.VideoDate, c.UpdateDate
  FROM bst_Company_Account c
  WHERE c.UserLevel > 0 AND c.VideoFlag <> 0 AND c.VideoState <> 3 AND DATEDIFF(NOW(), c.VideoDate) >= 0
    AND DATEDIFF(NOW(), c.VideoDate) <= c.VideoDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), c.VideoDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY c.VideoDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Person_New $$
CREATE PROCEDURE bsp_Video_Person_New(IN Subid INT)
BEGIN
  SELECT a.Perid, b.Realname, b.Sex, b.Degree, b.WorkPlaceArea, b.WorkPlaceCity, b.VideoUrl, b.VideoPhotoUrl, b.VideoDate
  FROM bst_Person_Account a INNER JOIN bst_Person_Basic b ON a.Perid = b.Perid
  WHERE b.VideoFlag <> 0 AND b.VideoState <> 3 AND DATEDIFF(NOW(), b.VideoDate) >= 0
    AND DATEDIFF(NOW(), b.VideoDate) <= b.VideoDays AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
  ORDER BY b.VideoDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Person_Search $$
CREATE PROCEDURE bsp_Video_Person_Search(IN Subid INT, IN PublishDate INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT a.Perid, b.Realname, b.Sex, b.Degree, b.WorkPlaceArea, b.WorkPlaceCity, b.VideoUrl, b.VideoPhotoUrl, b.VideoDate
  FROM bst_Person_Account a INNER JOIN bst_Person_Basic b ON a.Perid = b.Perid
  WHERE b.VideoFlag <> 0 AND b.VideoState <> 3 AND DATEDIFF(NOW(), b.VideoDate) >= 0
    AND DATEDIFF(NOW(), b.VideoDate) <= b.VideoDays AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), b.VideoDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR b.Realname LIKE CONCAT('%', `Key`, '%'))
  ORDER BY b.VideoDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Train_New $$
CREATE PROCEDURE bsp_Video_Train_New(IN Subid INT)
BEGIN
  SELECT t.Traid, t.TrainName, t.Property, t.LocusArea, t.LocusCity, t.VideoUrl, t.VideoPhotoUrl, t.VideoDate
  FROM bst_Train_Account t
  WHERE t.VideoFlag <> 0 AND t.VideoState <> 3 AND DATEDIFF(NOW(), t.VideoDate) >= 0
    AND DATEDIFF(NOW(), t.VideoDate) <= t.VideoDays AND (IFNULL(Subid, 0) = 0 OR t.Subid = Subid)
  ORDER BY t.VideoDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Video_Train_Search $$
CREATE PROCEDURE bsp_Video_Train_Search(IN Subid INT, IN PublishDate INT, IN `Key` VARCHAR(200))
BEGIN
  SELECT t.Traid, t.TrainName, t.Property, t.LocusArea, t.LocusCity, t.VideoUrl, t.VideoPhotoUrl, t.VideoDate
  FROM bst_Train_Account t
  WHERE t.VideoFlag <> 0 AND t.VideoState <> 3 AND DATEDIFF(NOW(), t.VideoDate) >= 0
    AND DATEDIFF(NOW(), t.VideoDate) <= t.VideoDays AND (IFNULL(Subid, 0) = 0 OR t.Subid = Subid)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), t.VideoDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR t.TrainName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY t.VideoDate DESC;
END $$

-- ---------------------------------------------------------------- Plurality (part-time)
-- Company offers, browsed by persons: 5 WorkPlace, 6 JobProperty (as the pages' own list SQL).
DROP PROCEDURE IF EXISTS bsp_Plurality_Company_All $$
CREATE PROCEDURE bsp_Plurality_Company_All(IN Subid INT)
BEGIN
  SELECT p.Pluid, a.Comid, a.Username, a.CompanyName, p.JobName, p.WorkPlace, p.JobProperty, p.CreateDate, p.UpdateDate
  FROM bst_Company_Plurality p INNER JOIN bst_Company_Account a ON p.Comid = a.Comid
  WHERE p.JobFlag = 1 AND (p.ValidityDays = 0 OR DATEDIFF(NOW(), p.CreateDate) <= p.ValidityDays)
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
  ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Plurality_Company_Search $$
CREATE PROCEDURE bsp_Plurality_Company_Search(IN JobType INT, IN WorkPlace INT, IN PublishDate INT,
  IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT p.Pluid, a.Comid, a.Username, a.CompanyName, p.JobName, p.WorkPlace, p.JobProperty, p.CreateDate, p.UpdateDate
  FROM bst_Company_Plurality p INNER JOIN bst_Company_Account a ON p.Comid = a.Comid
  WHERE p.JobFlag = 1 AND (p.ValidityDays = 0 OR DATEDIFF(NOW(), p.CreateDate) <= p.ValidityDays)
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(JobType, 0) = 0 OR p.JobType = JobType)
    AND (IFNULL(WorkPlace, 0) = 0 OR p.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), p.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR p.JobName LIKE CONCAT('%', `Key`, '%') OR a.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY p.UpdateDate DESC;
END $$

-- Detail reads 5 WorkPlace, 6 JobDesc, 8 JobType, 9 ValidityDays, 10 JobProperty, 14 CreateDate.
DROP PROCEDURE IF EXISTS bsp_Plurality_Company_Detail $$
CREATE PROCEDURE bsp_Plurality_Company_Detail(IN Pluid INT)
BEGIN
  SELECT p.Pluid, a.Comid, a.Username, a.CompanyName, p.JobName, p.WorkPlace, p.JobDesc, p.Treatment, p.JobType,
    p.ValidityDays, p.JobProperty, p.Linkman, p.Phone, p.Email, p.CreateDate, p.UpdateDate, p.VisitNum, p.JobFlag
  FROM bst_Company_Plurality p INNER JOIN bst_Company_Account a ON p.Comid = a.Comid
  WHERE p.Pluid = Pluid;
END $$

-- Person offers, browsed by companies: 4 Sex, 5 Degree, 7 WorkPlace, 8 JobProperty.
DROP PROCEDURE IF EXISTS bsp_Plurality_Person_All $$
CREATE PROCEDURE bsp_Plurality_Person_All(IN Subid INT)
BEGIN
  SELECT p.Pluid, a.Perid, a.Username, b.RealName, b.Sex, b.Degree, p.JobName, p.WorkPlace, p.JobProperty,
    p.CreateDate, p.UpdateDate
  FROM bst_Person_Plurality p INNER JOIN bst_Person_Account a ON p.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON p.Perid = b.Perid
  WHERE p.Flag = 1 AND (p.ValidityDays = 0 OR DATEDIFF(NOW(), p.CreateDate) <= p.ValidityDays)
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
  ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Plurality_Person_Search $$
CREATE PROCEDURE bsp_Plurality_Person_Search(IN JobType INT, IN WorkPlace INT, IN PublishDate INT,
  IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT p.Pluid, a.Perid, a.Username, b.RealName, b.Sex, b.Degree, p.JobName, p.WorkPlace, p.JobProperty,
    p.CreateDate, p.UpdateDate
  FROM bst_Person_Plurality p INNER JOIN bst_Person_Account a ON p.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON p.Perid = b.Perid
  WHERE p.Flag = 1 AND (p.ValidityDays = 0 OR DATEDIFF(NOW(), p.CreateDate) <= p.ValidityDays)
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(JobType, 0) = 0 OR p.JobType = JobType)
    AND (IFNULL(WorkPlace, 0) = 0 OR p.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), p.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR p.JobName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY p.UpdateDate DESC;
END $$

-- Detail reads 4 Sex, 5 Degree, 8 ValidityDays, 13 MyDesc, 15 WorkPlace, 16 JobProperty, 17 CreateDate.
DROP PROCEDURE IF EXISTS bsp_Plurality_Person_Detail $$
CREATE PROCEDURE bsp_Plurality_Person_Detail(IN Pluid INT)
BEGIN
  SELECT p.Pluid, a.Perid, a.Username, b.RealName, b.Sex, b.Degree, p.JobName, p.JobType, p.ValidityDays,
    p.Linkman, p.Phone, p.Email, p.Treatment, p.MyDesc, p.VisitNum, p.WorkPlace, p.JobProperty, p.CreateDate,
    p.UpdateDate, p.Flag
  FROM bst_Person_Plurality p INNER JOIN bst_Person_Account a ON p.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON p.Perid = b.Perid
  WHERE p.Pluid = Pluid;
END $$

-- ---------------------------------------------------------------- Security (back office)
DROP PROCEDURE IF EXISTS bsp_Security_Manage_Add $$
CREATE PROCEDURE bsp_Security_Manage_Add(OUT Secid INT, IN Username VARCHAR(100), IN Password VARCHAR(128),
  IN Groupid INT, IN Flag TINYINT, IN Setting VARCHAR(3000))
BEGIN
  INSERT INTO bst_Security_Manage (Username, Password, Groupid, Flag, Setting, UpdateDate)
  VALUES (Username, Password, Groupid, Flag, Setting, NOW());
  SET Secid = LAST_INSERT_ID();
END $$

-- The login page compares Password and Flag itself.
DROP PROCEDURE IF EXISTS bsp_Security_Manage_Login $$
CREATE PROCEDURE bsp_Security_Manage_Login(IN Username VARCHAR(100))
BEGIN
  SELECT m.* FROM bst_Security_Manage m WHERE m.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Security_Manage_LoginUpdate $$
CREATE PROCEDURE bsp_Security_Manage_LoginUpdate(IN Username VARCHAR(100), IN CookieValid INT, IN LastIp VARCHAR(20))
BEGIN
  UPDATE bst_Security_Manage m SET m.CookieValid = CookieValid, m.LastIp = LastIp, m.LastDate = NOW()
  WHERE m.Username = Username;
END $$

-- A row means the session's user name and login code are still current.
DROP PROCEDURE IF EXISTS bsp_Security_Manage_Valid $$
CREATE PROCEDURE bsp_Security_Manage_Valid(IN Username VARCHAR(100), IN CookieValid INT)
BEGIN
  SELECT m.Secid FROM bst_Security_Manage m
  WHERE m.Username = Username AND m.CookieValid = CookieValid AND m.Flag = 1;
END $$

DROP PROCEDURE IF EXISTS bsp_Security_Manage_Update $$
CREATE PROCEDURE bsp_Security_Manage_Update(IN Secid INT, IN Username VARCHAR(100), IN Groupid INT,
  IN Flag TINYINT, IN Setting VARCHAR(3000))
BEGIN
  UPDATE bst_Security_Manage m SET m.Username = Username, m.Groupid = Groupid, m.Flag = Flag,
    m.Setting = Setting, m.UpdateDate = NOW()
  WHERE m.Secid = Secid;
END $$

-- Result: 0 ok, 1 unknown user, 2 wrong password, 3 blocked (Login.aspx.cs); the new Mid is the
-- session's login code.
DROP PROCEDURE IF EXISTS bsp_Security_Log_Add $$
CREATE PROCEDURE bsp_Security_Log_Add(OUT Mid INT, IN Username VARCHAR(100), IN Result TINYINT,
  IN ErrorPass VARCHAR(128), IN OsType VARCHAR(100), IN LoginIp VARCHAR(20))
BEGIN
  INSERT INTO bst_Security_Log (Username, Result, ErrorPass, OsType, LoginIp, LoginDate)
  VALUES (Username, Result, ErrorPass, OsType, LoginIp, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- Security_Log reads 2 as the result code.
DROP PROCEDURE IF EXISTS bsp_Security_Log_List $$
CREATE PROCEDURE bsp_Security_Log_List()
BEGIN
  SELECT l.Mid, l.Username, l.Result, l.ErrorPass, l.OsType, l.LoginIp, l.LoginDate
  FROM bst_Security_Log l ORDER BY l.Mid DESC;
END $$

-- ---------------------------------------------------------------- Other (feedback, ads)
DROP PROCEDURE IF EXISTS bsp_Other_Feedback_Add $$
CREATE PROCEDURE bsp_Other_Feedback_Add(OUT Mid INT, IN Realname VARCHAR(100), IN Phone VARCHAR(50),
  IN Email VARCHAR(100), IN QQ VARCHAR(100), IN Typeid INT, IN Memo VARCHAR(2000), IN Subid INT)
BEGIN
  INSERT INTO bst_Other_Feedback (Realname, Phone, Email, QQ, Typeid, Memo, Subid, Flag, UpdateDate)
  VALUES (Realname, Phone, Email, QQ, Typeid, Memo, IFNULL(Subid, 0), 0, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- Other_Feedback reads 3 Typeid, 4 Flag.
DROP PROCEDURE IF EXISTS bsp_Other_Feedback_List $$
CREATE PROCEDURE bsp_Other_Feedback_List(IN Subid INT)
BEGIN
  SELECT f.Mid, f.Realname, f.Phone, f.Typeid, f.Flag, f.UpdateDate, f.Email, f.QQ, f.Memo, f.Subid
  FROM bst_Other_Feedback f WHERE f.Subid = IFNULL(Subid, 0) ORDER BY f.Mid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Other_Ads_Add $$
CREATE PROCEDURE bsp_Other_Ads_Add(OUT Mid INT, IN AdName VARCHAR(100), IN Pageid INT, IN AdUrl VARCHAR(200),
  IN AdWidth INT, IN AdHeight INT, IN AdFile VARCHAR(50), IN BeginDate DATETIME, IN EndDate DATETIME,
  IN Orderid INT, IN Subid INT)
BEGIN
  INSERT INTO bst_Other_Ads (AdName, Pageid, AdUrl, AdWidth, AdHeight, AdFile, BeginDate, EndDate, Orderid, Subid, UpdateDate)
  VALUES (AdName, Pageid, AdUrl, AdWidth, AdHeight, AdFile, BeginDate, EndDate, Orderid, IFNULL(Subid, 0), NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- Other_Ads reads 2 Pageid, 6 EndDate.
DROP PROCEDURE IF EXISTS bsp_Other_Ads_List $$
CREATE PROCEDURE bsp_Other_Ads_List(IN Subid INT)
BEGIN
  SELECT d.Mid, d.AdName, d.Pageid, d.AdWidth, d.AdHeight, d.BeginDate, d.EndDate, d.Orderid, d.AdUrl, d.AdFile, d.Subid
  FROM bst_Other_Ads d WHERE d.Subid = IFNULL(Subid, 0) ORDER BY d.Pageid ASC, d.Orderid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Other_Ads_Update $$
CREATE PROCEDURE bsp_Other_Ads_Update(IN Mid INT, IN AdName VARCHAR(100), IN Pageid INT, IN AdUrl VARCHAR(200),
  IN AdWidth INT, IN AdHeight INT, IN AdFile VARCHAR(50), IN BeginDate DATETIME, IN EndDate DATETIME, IN Orderid INT)
BEGIN
  UPDATE bst_Other_Ads d SET d.AdName = AdName, d.Pageid = Pageid, d.AdUrl = AdUrl, d.AdWidth = AdWidth,
    d.AdHeight = AdHeight, d.AdFile = AdFile, d.BeginDate = BeginDate, d.EndDate = EndDate, d.Orderid = Orderid
  WHERE d.Mid = Mid;
END $$

DELIMITER ;
