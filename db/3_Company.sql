-- Stored procedures bsp_Company_* (MariaDB). Parameter names, types and directions follow the SqlParameters
-- of their callers (Components/CompanyDB*.cs, PluralityDB.cs); result columns follow what the pages read,
-- by name or by position (ItemArray[n]). Columns are always qualified, since an unqualified name that
-- equals a parameter means the parameter. Rows of a company are reached by Comid and Username together.
DELIMITER $$

-- ---------------------------------------------------------------- Account
DROP PROCEDURE IF EXISTS bsp_Company_Account_Add $$
CREATE PROCEDURE bsp_Company_Account_Add(OUT `Comid` INT, IN `Username` VARCHAR(30), IN `Password` VARCHAR(64), IN `Email` VARCHAR(100), IN `ClientIp` VARCHAR(20), IN `BeginDate` DATETIME, IN `EndDate` DATETIME, IN `UserSetting` VARCHAR(300), IN `JobNum` INT, IN `ResumeNum` INT, IN `AutoReplySubject` VARCHAR(200), IN `AutoReplyBody` VARCHAR(1000), IN `Subid` INT)
BEGIN
  INSERT INTO bst_Company_Account (Username, Password, Email, ClientIp, BeginDate, EndDate, UserSetting, JobNum, ResumeNum,
    JobTotal, ResumeTotal, AutoReplySubject, AutoReplyBody, Subid, UserLevel, LoginNum, RegDate, LoginDate, UpdateDate)
  VALUES (Username, Password, Email, ClientIp, BeginDate, EndDate, UserSetting, JobNum, ResumeNum,
    JobNum, ResumeNum, AutoReplySubject, AutoReplyBody, IFNULL(Subid, 0), 0, 0, NOW(), NOW(), NOW());
  SET Comid = LAST_INSERT_ID();
END $$

-- The caller compares the password itself.
DROP PROCEDURE IF EXISTS bsp_Company_Account_Login $$
CREATE PROCEDURE bsp_Company_Account_Login(IN `Username` VARCHAR(30), IN `Password` VARCHAR(64))
BEGIN
  SELECT c.Comid, c.Username, c.Password, c.Email, c.CompanyName, c.UserLevel, c.UserSetting, c.BeginDate, c.EndDate, c.Subid
  FROM bst_Company_Account c WHERE c.Username = Username AND c.Password = Password;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Account_LoginUpdate $$
CREATE PROCEDURE bsp_Company_Account_LoginUpdate(IN `Comid` INT, IN `Username` VARCHAR(30), IN `ClientIp` VARCHAR(20))
BEGIN
  UPDATE bst_Company_Account c SET c.LoginNum = IFNULL(c.LoginNum, 0) + 1, c.LoginDate = NOW(), c.ClientIp = ClientIp
  WHERE c.Comid = Comid AND c.Username = Username;
END $$

-- [3] LogoUrl, [8] UserLevel, [9] BeginDate, [10] EndDate, [16] VideoFlag, [17] VideoUrl, [18] VideoDate,
-- [19] VideoDays, [21] Mapid.
DROP PROCEDURE IF EXISTS bsp_Company_Account_UserCenter $$
CREATE PROCEDURE bsp_Company_Account_UserCenter(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.LogoUrl, c.LogoKeep, c.JobNum, c.ResumeNum, c.UserSetting, c.UserLevel,
    c.BeginDate, c.EndDate, c.JobTotal, c.ResumeTotal, c.LoginNum, c.LoginDate, c.VisitNum, c.VideoFlag, c.VideoUrl,
    c.VideoDate, c.VideoDays, c.VideoState, c.Mapid, c.CertSign, c.Email
  FROM bst_Company_Account c WHERE c.Comid = Comid AND c.Username = Username;
END $$

-- [9] UserLevel, [10] BeginDate, [11] EndDate, [12] UserSetting.
DROP PROCEDURE IF EXISTS bsp_Company_Account_Read $$
CREATE PROCEDURE bsp_Company_Account_Read(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Email, c.Linkman, c.Phone, c.JobNum, c.ResumeNum, c.RegDate, c.UserLevel,
    c.BeginDate, c.EndDate, c.UserSetting, c.JobTotal, c.ResumeTotal, c.LoginNum, c.LoginDate
  FROM bst_Company_Account c WHERE c.Comid = Comid AND c.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Account_ReadBasic $$
CREATE PROCEDURE bsp_Company_Account_ReadBasic(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.* FROM bst_Company_Account c WHERE c.Comid = Comid AND c.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Account_BasicUpdate $$
CREATE PROCEDURE bsp_Company_Account_BasicUpdate(IN `Comid` INT, IN `Username` VARCHAR(30), IN `CompanyName` VARCHAR(200), IN `Licence` VARCHAR(30), IN `Trade` INT, IN `Property` TINYINT, IN `Employee` SMALLINT, IN `CompanyMemo` VARCHAR(4000), IN `Linkman` VARCHAR(60), IN `Gender` TINYINT, IN `LinkmanJob` VARCHAR(60), IN `Phone` VARCHAR(30), IN `Fax` VARCHAR(30), IN `PhoneKeep` TINYINT, IN `EmailKeep` TINYINT, IN `LocusArea` INT, IN `LocusCity` INT, IN `Email` VARCHAR(100), IN `Address` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `WebSite` VARCHAR(150), IN `ExistDate` VARCHAR(10))
BEGIN
  UPDATE bst_Company_Account c SET c.CompanyName = CompanyName, c.Licence = Licence, c.Trade = Trade, c.Property = Property,
    c.Employee = Employee, c.CompanyMemo = CompanyMemo, c.Linkman = Linkman, c.Gender = Gender, c.LinkmanJob = LinkmanJob,
    c.Phone = Phone, c.Fax = Fax, c.PhoneKeep = PhoneKeep, c.EmailKeep = EmailKeep, c.LocusArea = LocusArea,
    c.LocusCity = LocusCity, c.Email = Email, c.Address = Address, c.PostCode = PostCode, c.WebSite = WebSite,
    c.ExistDate = ExistDate, c.UpdateDate = NOW()
  WHERE c.Comid = Comid AND c.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Account_Level $$
CREATE PROCEDURE bsp_Company_Account_Level(IN `Comid` INT)
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.UserLevel, c.UserSetting, c.BeginDate, c.EndDate, c.JobNum, c.ResumeNum,
    c.JobTotal, c.ResumeTotal, c.BestColor, c.LogoIndexUrl, c.Subid
  FROM bst_Company_Account c WHERE c.Comid = Comid;
END $$

-- The company page: [0] Comid, [3] Trade, [4] Property, [5] Employee, [6] CompanyMemo, [7] Linkman, [8] Gender,
-- [10] Phone, [11] Fax, [12] PhoneKeep, [13] Email, [14] EmailKeep, [15] LocusArea, [16] LocusCity, [18] PostCode,
-- [19] WebSite, [20] LogoUrl, [21] LogoKeep, [24] ExistDate, [25] UserSetting, [26] BeginDate, [27] EndDate.
DROP PROCEDURE IF EXISTS bsp_Company_Account_Detail $$
CREATE PROCEDURE bsp_Company_Account_Detail(IN `Comid` INT)
BEGIN
  SELECT c.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, c.CompanyMemo, c.Linkman, c.Gender,
    c.LinkmanJob, c.Phone, c.Fax, c.PhoneKeep, c.Email, c.EmailKeep, c.LocusArea, c.LocusCity, c.Address, c.PostCode,
    c.WebSite, c.LogoUrl, c.LogoKeep, c.Licence, c.CertUrl, c.ExistDate, c.UserSetting, c.BeginDate, c.EndDate,
    c.UserLevel, c.VisitNum, c.UpdateDate, c.Templateid, c.Mapid, c.VideoFlag, c.VideoUrl, c.VideoDate, c.VideoDays,
    c.VideoState, c.Subid
  FROM bst_Company_Account c WHERE c.Comid = Comid;
END $$

-- ---------------------------------------------------------------- Department
DROP PROCEDURE IF EXISTS bsp_Company_Department_Add $$
CREATE PROCEDURE bsp_Company_Department_Add(OUT `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `DeName` VARCHAR(100), IN `Linkman` VARCHAR(50), IN `Phone` VARCHAR(30), IN `Email` VARCHAR(100))
BEGIN
  INSERT INTO bst_Company_Department (Comid, Username, DeName, Linkman, Phone, Email) VALUES (Comid, Username, DeName, Linkman, Phone, Email);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Department_List $$
CREATE PROCEDURE bsp_Company_Department_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.Mid, d.Comid, d.Username, d.DeName, d.Linkman, d.Phone, d.Email FROM bst_Company_Department d
  WHERE d.Comid = Comid AND d.Username = Username ORDER BY d.Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Department_Read $$
CREATE PROCEDURE bsp_Company_Department_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.* FROM bst_Company_Department d WHERE d.Mid = Mid AND d.Comid = Comid AND d.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Department_DeName $$
CREATE PROCEDURE bsp_Company_Department_DeName(IN `Mid` INT, IN `Comid` INT)
BEGIN
  SELECT d.Mid, d.DeName FROM bst_Company_Department d WHERE d.Mid = Mid AND d.Comid = Comid;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Department_Delete $$
CREATE PROCEDURE bsp_Company_Department_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_Department WHERE bst_Company_Department.Mid = Mid AND bst_Company_Department.Comid = Comid
    AND bst_Company_Department.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Department_Update $$
CREATE PROCEDURE bsp_Company_Department_Update(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `DeName` VARCHAR(100), IN `Linkman` VARCHAR(50), IN `Phone` VARCHAR(30), IN `Email` VARCHAR(100))
BEGIN
  UPDATE bst_Company_Department d SET d.DeName = DeName, d.Linkman = Linkman, d.Phone = Phone, d.Email = Email
  WHERE d.Mid = Mid AND d.Comid = Comid AND d.Username = Username;
END $$

-- ---------------------------------------------------------------- Job
DROP PROCEDURE IF EXISTS bsp_Company_Job_Add $$
CREATE PROCEDURE bsp_Company_Job_Add(OUT `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `JobName` VARCHAR(200), IN `JobProperty` VARCHAR(1), IN `JobNo` VARCHAR(60), IN `Department` INT, IN `Mans` INT, IN `ValidityDays` SMALLINT, IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `JobDesc` VARCHAR(6000), IN `MonthPay` INT, IN `Astalk` VARCHAR(1), IN `OtherPay` VARCHAR(200), IN `ResumeLang` VARCHAR(1), IN `Degree` VARCHAR(1), IN `WorkYears` SMALLINT, IN `Sex` VARCHAR(1), IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `LanguageSign` INT, IN `LanguageLevel` VARCHAR(1), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `PhoneKeep` VARCHAR(1), IN `Fax` VARCHAR(30), IN `Email` VARCHAR(100), IN `EmailKeep` VARCHAR(1), IN `TestAddress` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `Address` VARCHAR(200), IN `AcceptMail` VARCHAR(1), IN `AutoReply` VARCHAR(1), IN `JobFlag` VARCHAR(1), IN `BestFlag` VARCHAR(1))
BEGIN
  INSERT INTO bst_Company_Job (Comid, Username, JobName, JobProperty, JobNo, Department, Mans, ValidityDays, JobType, WorkPlace,
    JobDesc, MonthPay, Astalk, OtherPay, ResumeLang, Degree, WorkYears, Sex, MinAge, MaxAge, LanguageSign, LanguageLevel,
    Linkman, Phone, PhoneKeep, Fax, Email, EmailKeep, TestAddress, PostCode, Address, AcceptMail, AutoReply, JobFlag, BestFlag,
    TopFlag, HotFlag, VisitNum, SendNum, CreateDate, UpdateDate)
  VALUES (Comid, Username, JobName, JobProperty, JobNo, Department, Mans, ValidityDays, JobType, WorkPlace,
    JobDesc, MonthPay, Astalk, OtherPay, ResumeLang, Degree, WorkYears, Sex, MinAge, MaxAge, LanguageSign, LanguageLevel,
    Linkman, Phone, PhoneKeep, Fax, Email, EmailKeep, TestAddress, PostCode, Address, AcceptMail, AutoReply, JobFlag, BestFlag,
    0, 0, 0, 0, NOW(), NOW());
  SET Jobid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_Read $$
CREATE PROCEDURE bsp_Company_Job_Read(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT j.* FROM bst_Company_Job j WHERE j.Jobid = Jobid AND j.Comid = Comid AND j.Username = Username;
END $$

-- [0] Jobid, [1] Comid, [4] ValidityDays, [7] JobFlag, [8] CreateDate.
DROP PROCEDURE IF EXISTS bsp_Company_Job_List $$
CREATE PROCEDURE bsp_Company_Job_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, j.JobNo, j.ValidityDays, j.Department, j.VisitNum, j.JobFlag, j.CreateDate, j.UpdateDate,
    j.SendNum, j.BestFlag, j.WorkPlace, j.JobType, j.JobProperty
  FROM bst_Company_Job j WHERE j.Comid = Comid AND j.Username = Username ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_Delete $$
CREATE PROCEDURE bsp_Company_Job_Delete(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_Job WHERE bst_Company_Job.Jobid = Jobid AND bst_Company_Job.Comid = Comid AND bst_Company_Job.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_Refresh $$
CREATE PROCEDURE bsp_Company_Job_Refresh(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  UPDATE bst_Company_Job j SET j.UpdateDate = NOW() WHERE j.Jobid = Jobid AND j.Comid = Comid AND j.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_UpdateJobFlag $$
CREATE PROCEDURE bsp_Company_Job_UpdateJobFlag(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `JobFlag` VARCHAR(1))
BEGIN
  UPDATE bst_Company_Job j SET j.JobFlag = JobFlag WHERE j.Jobid = Jobid AND j.Comid = Comid AND j.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_UpdateCreateDate $$
CREATE PROCEDURE bsp_Company_Job_UpdateCreateDate(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  UPDATE bst_Company_Job j SET j.CreateDate = NOW(), j.UpdateDate = NOW() WHERE j.Jobid = Jobid AND j.Comid = Comid AND j.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Job_Update $$
CREATE PROCEDURE bsp_Company_Job_Update(IN `Jobid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `JobName` VARCHAR(200), IN `JobProperty` VARCHAR(1), IN `JobNo` VARCHAR(60), IN `Department` INT, IN `Mans` INT, IN `ValidityDays` SMALLINT, IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `JobDesc` VARCHAR(6000), IN `MonthPay` INT, IN `Astalk` VARCHAR(1), IN `OtherPay` VARCHAR(200), IN `ResumeLang` VARCHAR(1), IN `Degree` VARCHAR(1), IN `WorkYears` SMALLINT, IN `Sex` VARCHAR(1), IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `LanguageSign` INT, IN `LanguageLevel` VARCHAR(1), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `PhoneKeep` VARCHAR(1), IN `Fax` VARCHAR(30), IN `Email` VARCHAR(100), IN `EmailKeep` VARCHAR(1), IN `TestAddress` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `Address` VARCHAR(200), IN `AcceptMail` VARCHAR(1), IN `AutoReply` VARCHAR(1), IN `BestFlag` VARCHAR(1))
BEGIN
  UPDATE bst_Company_Job j SET j.JobName = JobName, j.JobProperty = JobProperty, j.JobNo = JobNo, j.Department = Department,
    j.Mans = Mans, j.ValidityDays = ValidityDays, j.JobType = JobType, j.WorkPlace = WorkPlace, j.JobDesc = JobDesc,
    j.MonthPay = MonthPay, j.Astalk = Astalk, j.OtherPay = OtherPay, j.ResumeLang = ResumeLang, j.Degree = Degree,
    j.WorkYears = WorkYears, j.Sex = Sex, j.MinAge = MinAge, j.MaxAge = MaxAge, j.LanguageSign = LanguageSign,
    j.LanguageLevel = LanguageLevel, j.Linkman = Linkman, j.Phone = Phone, j.PhoneKeep = PhoneKeep, j.Fax = Fax,
    j.Email = Email, j.EmailKeep = EmailKeep, j.TestAddress = TestAddress, j.PostCode = PostCode, j.Address = Address,
    j.AcceptMail = AcceptMail, j.AutoReply = AutoReply, j.BestFlag = BestFlag, j.UpdateDate = NOW()
  WHERE j.Jobid = Jobid AND j.Comid = Comid AND j.Username = Username;
END $$

-- The contact of every job of the company.
DROP PROCEDURE IF EXISTS bsp_Company_Job_UpdateContact $$
CREATE PROCEDURE bsp_Company_Job_UpdateContact(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `PhoneKeep` VARCHAR(1), IN `Fax` VARCHAR(30), IN `Email` VARCHAR(100), IN `EmailKeep` VARCHAR(1), IN `TestAddress` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `Address` VARCHAR(200), IN `AcceptMail` VARCHAR(1), IN `AutoReply` VARCHAR(1))
BEGIN
  UPDATE bst_Company_Job j SET j.Linkman = Linkman, j.Phone = Phone, j.PhoneKeep = PhoneKeep, j.Fax = Fax, j.Email = Email,
    j.EmailKeep = EmailKeep, j.TestAddress = TestAddress, j.PostCode = PostCode, j.Address = Address,
    j.AcceptMail = AcceptMail, j.AutoReply = AutoReply
  WHERE j.Comid = Comid AND j.Username = Username;
END $$

-- ---------------------------------------------------------------- Job templates
DROP PROCEDURE IF EXISTS bsp_Company_JobTemplate_Add $$
CREATE PROCEDURE bsp_Company_JobTemplate_Add(OUT `Tmpid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `TemplateName` VARCHAR(200), IN `JobName` VARCHAR(200), IN `JobProperty` TINYINT, IN `JobNo` VARCHAR(60), IN `Department` INT, IN `Mans` INT, IN `ValidityDays` SMALLINT, IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `JobDesc` VARCHAR(6000), IN `MonthPay` INT, IN `Astalk` TINYINT, IN `OtherPay` VARCHAR(200), IN `ResumeLang` TINYINT, IN `Degree` TINYINT, IN `WorkYears` SMALLINT, IN `Sex` TINYINT, IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `LanguageSign` INT, IN `LanguageLevel` TINYINT, IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `PhoneKeep` TINYINT, IN `Fax` VARCHAR(30), IN `Email` VARCHAR(100), IN `EmailKeep` TINYINT, IN `TestAddress` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `Address` VARCHAR(200), IN `AcceptMail` TINYINT, IN `AutoReply` TINYINT, IN `BestFlag` TINYINT)
BEGIN
  INSERT INTO bst_Company_JobTemplate (Comid, Username, TemplateName, JobName, JobProperty, JobNo, Department, Mans, ValidityDays,
    JobType, WorkPlace, JobDesc, MonthPay, Astalk, OtherPay, ResumeLang, Degree, WorkYears, Sex, MinAge, MaxAge, LanguageSign,
    LanguageLevel, Linkman, Phone, PhoneKeep, Fax, Email, EmailKeep, TestAddress, PostCode, Address, AcceptMail, AutoReply, BestFlag)
  VALUES (Comid, Username, TemplateName, JobName, JobProperty, JobNo, Department, Mans, ValidityDays,
    JobType, WorkPlace, JobDesc, MonthPay, Astalk, OtherPay, ResumeLang, Degree, WorkYears, Sex, MinAge, MaxAge, LanguageSign,
    LanguageLevel, Linkman, Phone, PhoneKeep, Fax, Email, EmailKeep, TestAddress, PostCode, Address, AcceptMail, AutoReply, BestFlag);
  SET Tmpid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Company_JobTemplate_Read $$
CREATE PROCEDURE bsp_Company_JobTemplate_Read(IN `Tmpid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.* FROM bst_Company_JobTemplate t WHERE t.Tmpid = Tmpid AND t.Comid = Comid AND t.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_JobTemplate_List $$
CREATE PROCEDURE bsp_Company_JobTemplate_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT t.Tmpid, t.TemplateName, t.JobName, t.JobType, t.WorkPlace, t.Comid, t.Username FROM bst_Company_JobTemplate t
  WHERE t.Comid = Comid AND t.Username = Username ORDER BY t.Tmpid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_JobTemplate_Update $$
CREATE PROCEDURE bsp_Company_JobTemplate_Update(IN `Tmpid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `TemplateName` VARCHAR(200), IN `JobName` VARCHAR(200), IN `JobProperty` TINYINT, IN `JobNo` VARCHAR(60), IN `Department` INT, IN `Mans` INT, IN `ValidityDays` SMALLINT, IN `JobType` VARCHAR(60), IN `WorkPlace` VARCHAR(60), IN `JobDesc` VARCHAR(6000), IN `MonthPay` INT, IN `Astalk` TINYINT, IN `OtherPay` VARCHAR(200), IN `ResumeLang` TINYINT, IN `Degree` TINYINT, IN `WorkYears` SMALLINT, IN `Sex` TINYINT, IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `LanguageSign` INT, IN `LanguageLevel` TINYINT, IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `PhoneKeep` TINYINT, IN `Fax` VARCHAR(30), IN `Email` VARCHAR(100), IN `EmailKeep` TINYINT, IN `TestAddress` VARCHAR(200), IN `PostCode` VARCHAR(6), IN `Address` VARCHAR(200), IN `AcceptMail` TINYINT, IN `AutoReply` TINYINT, IN `BestFlag` TINYINT)
BEGIN
  UPDATE bst_Company_JobTemplate t SET t.TemplateName = TemplateName, t.JobName = JobName, t.JobProperty = JobProperty,
    t.JobNo = JobNo, t.Department = Department, t.Mans = Mans, t.ValidityDays = ValidityDays, t.JobType = JobType,
    t.WorkPlace = WorkPlace, t.JobDesc = JobDesc, t.MonthPay = MonthPay, t.Astalk = Astalk, t.OtherPay = OtherPay,
    t.ResumeLang = ResumeLang, t.Degree = Degree, t.WorkYears = WorkYears, t.Sex = Sex, t.MinAge = MinAge, t.MaxAge = MaxAge,
    t.LanguageSign = LanguageSign, t.LanguageLevel = LanguageLevel, t.Linkman = Linkman, t.Phone = Phone,
    t.PhoneKeep = PhoneKeep, t.Fax = Fax, t.Email = Email, t.EmailKeep = EmailKeep, t.TestAddress = TestAddress,
    t.PostCode = PostCode, t.Address = Address, t.AcceptMail = AcceptMail, t.AutoReply = AutoReply, t.BestFlag = BestFlag
  WHERE t.Tmpid = Tmpid AND t.Comid = Comid AND t.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_JobTemplate_Delete $$
CREATE PROCEDURE bsp_Company_JobTemplate_Delete(IN `Tmpid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_JobTemplate WHERE bst_Company_JobTemplate.Tmpid = Tmpid AND bst_Company_JobTemplate.Comid = Comid
    AND bst_Company_JobTemplate.Username = Username;
END $$

-- ---------------------------------------------------------------- Browse (public pages)
-- A company's open jobs: [0] Jobid, [4] Mans, [5] ValidityDays, [6] WorkPlace, [8] CreateDate.
DROP PROCEDURE IF EXISTS bsp_Company_Browse_JobList $$
CREATE PROCEDURE bsp_Company_Browse_JobList(IN `Comid` INT)
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, j.JobType, j.Mans, j.ValidityDays, j.WorkPlace, j.JobProperty, j.CreateDate,
    j.UpdateDate, j.MonthPay, j.Degree, j.VisitNum
  FROM bst_Company_Job j
  WHERE j.Comid = Comid AND j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays ORDER BY j.UpdateDate DESC;
END $$

-- One job with its company: [0] Jobid, [1] Comid, [4] Trade, [5] Property, [6] Employee, [8] JobProperty,
-- [10] Department, [11] Mans, [12] ValidityDays, [14] WorkPlace, [15] JobDesc, [16] MonthPay, [17] Astalk,
-- [18] OtherPay, [19] ResumeLang, [20] Degree, [21] WorkYears, [22] Sex, [23] MinAge, [24] MaxAge,
-- [25] LanguageSign, [26] LanguageLevel, [28] Phone, [29] PhoneKeep, [30] Fax, [31] Email, [32] EmailKeep,
-- [33] TestAddress, [34] PostCode, [35] Address, [36] CreateDate, [39] UserSetting, [40] BeginDate, [41] EndDate.
DROP PROCEDURE IF EXISTS bsp_Company_Browse_JobDetail $$
CREATE PROCEDURE bsp_Company_Browse_JobDetail(IN `Comid` INT, IN `Jobid` INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.CompanyName, j.JobName, c.Trade, c.Property, c.Employee, j.Username, j.JobProperty, j.JobNo,
    j.Department, j.Mans, j.ValidityDays, j.JobType, j.WorkPlace, j.JobDesc, j.MonthPay, j.Astalk, j.OtherPay, j.ResumeLang,
    j.Degree, j.WorkYears, j.Sex, j.MinAge, j.MaxAge, j.LanguageSign, j.LanguageLevel, j.Linkman, j.Phone, j.PhoneKeep,
    j.Fax, j.Email, j.EmailKeep, j.TestAddress, j.PostCode, j.Address, j.CreateDate, j.UpdateDate, j.VisitNum,
    c.UserSetting, c.BeginDate, c.EndDate, j.JobFlag, j.AcceptMail, j.AutoReply, c.Subid, c.Templateid, c.LogoUrl,
    c.LogoKeep, c.LocusArea, c.LocusCity, c.CompanyMemo, c.WebSite, c.UserLevel, j.JobName AS JobTitle, j.JobName AS Title
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.Jobid = Jobid AND (IFNULL(Comid, 0) = 0 OR j.Comid = Comid);
END $$

-- Every open job of a company, in the layout of bsp_Company_Browse_JobDetail.
DROP PROCEDURE IF EXISTS bsp_Company_Browse_JobDetails $$
CREATE PROCEDURE bsp_Company_Browse_JobDetails(IN `Comid` INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.CompanyName, j.JobName, c.Trade, c.Property, c.Employee, j.Username, j.JobProperty, j.JobNo,
    j.Department, j.Mans, j.ValidityDays, j.JobType, j.WorkPlace, j.JobDesc, j.MonthPay, j.Astalk, j.OtherPay, j.ResumeLang,
    j.Degree, j.WorkYears, j.Sex, j.MinAge, j.MaxAge, j.LanguageSign, j.LanguageLevel, j.Linkman, j.Phone, j.PhoneKeep,
    j.Fax, j.Email, j.EmailKeep, j.TestAddress, j.PostCode, j.Address, j.CreateDate, j.UpdateDate, j.VisitNum,
    c.UserSetting, c.BeginDate, c.EndDate, j.JobFlag, j.AcceptMail, j.AutoReply, c.Subid, c.Templateid
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.Comid = Comid AND j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays ORDER BY j.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Part-time jobs
DROP PROCEDURE IF EXISTS bsp_Company_Plurality_Add $$
CREATE PROCEDURE bsp_Company_Plurality_Add(OUT `Pluid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `JobName` VARCHAR(200), IN `WorkPlace` VARCHAR(20), IN `JobDesc` VARCHAR(2000), IN `Treatment` VARCHAR(100), IN `JobType` INT, IN `ValidityDays` DECIMAL(18,2), IN `JobProperty` VARCHAR(1), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `Email` VARCHAR(100), IN `JobFlag` VARCHAR(1))
BEGIN
  INSERT INTO bst_Company_Plurality (Comid, Username, JobName, WorkPlace, JobDesc, Treatment, JobType, ValidityDays, JobProperty,
    Linkman, Phone, Email, JobFlag, VisitNum, CreateDate, UpdateDate)
  VALUES (Comid, Username, JobName, WorkPlace, JobDesc, Treatment, JobType, ValidityDays, JobProperty,
    Linkman, Phone, Email, JobFlag, 0, NOW(), NOW());
  SET Pluid = LAST_INSERT_ID();
END $$

-- [4] ValidityDays, [6] JobProperty, [7] CreateDate.
DROP PROCEDURE IF EXISTS bsp_Company_Plurality_List $$
CREATE PROCEDURE bsp_Company_Plurality_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT p.Pluid, p.Comid, p.JobName, p.WorkPlace, p.ValidityDays, p.VisitNum, p.JobProperty, p.CreateDate, p.UpdateDate,
    p.JobFlag, p.JobType
  FROM bst_Company_Plurality p WHERE p.Comid = Comid AND p.Username = Username ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Plurality_Read $$
CREATE PROCEDURE bsp_Company_Plurality_Read(IN `Pluid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  -- in the order the callers read them (CommandBehavior.SequentialAccess)
  SELECT p.JobType, p.JobProperty, p.ValidityDays, p.WorkPlace, p.JobName, p.Treatment, p.JobDesc, p.Linkman, p.Phone, p.Email,
    p.Pluid, p.Comid, p.Username, p.JobFlag, p.VisitNum, p.CreateDate, p.UpdateDate
  FROM bst_Company_Plurality p WHERE p.Pluid = Pluid AND p.Comid = Comid AND p.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Plurality_Delete $$
CREATE PROCEDURE bsp_Company_Plurality_Delete(IN `Pluid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_Plurality WHERE bst_Company_Plurality.Pluid = Pluid AND bst_Company_Plurality.Comid = Comid
    AND bst_Company_Plurality.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Plurality_Refresh $$
CREATE PROCEDURE bsp_Company_Plurality_Refresh(IN `Pluid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  UPDATE bst_Company_Plurality p SET p.UpdateDate = NOW() WHERE p.Pluid = Pluid AND p.Comid = Comid AND p.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Plurality_Update $$
CREATE PROCEDURE bsp_Company_Plurality_Update(IN `Pluid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `JobName` VARCHAR(200), IN `WorkPlace` VARCHAR(20), IN `JobDesc` VARCHAR(2000), IN `Treatment` VARCHAR(100), IN `JobType` INT, IN `ValidityDays` DECIMAL(18,2), IN `JobProperty` VARCHAR(1), IN `Linkman` VARCHAR(60), IN `Phone` VARCHAR(30), IN `Email` VARCHAR(100))
BEGIN
  UPDATE bst_Company_Plurality p SET p.JobName = JobName, p.WorkPlace = WorkPlace, p.JobDesc = JobDesc, p.Treatment = Treatment,
    p.JobType = JobType, p.ValidityDays = ValidityDays, p.JobProperty = JobProperty, p.Linkman = Linkman, p.Phone = Phone,
    p.Email = Email, p.UpdateDate = NOW()
  WHERE p.Pluid = Pluid AND p.Comid = Comid AND p.Username = Username;
END $$

-- ---------------------------------------------------------------- Received resumes and the company's resume folders
-- The resume lists join the person's basic data: RealName, Sex, Degree, WorkPlaceArea/City, PhotoUrl, PhotoKeep,
-- VideoFlag, and from the resume CurrentJobType, CurrentJob, WorkYears.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeAccept_Add $$
CREATE PROCEDURE bsp_Company_ResumeAccept_Add(OUT `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `Jobid` INT, IN `Perid` INT, IN `Resid` INT, IN `LetterDesc` VARCHAR(4000), IN `ResumeLanguage` TINYINT)
BEGIN
  INSERT INTO bst_Company_ResumeAccept (Comid, Username, Jobid, Perid, Resid, LetterDesc, ResumeLanguage, VisitSign, ApplyClick, ApplyDate, UpdateDate)
  VALUES (Comid, Username, Jobid, Perid, Resid, LetterDesc, ResumeLanguage, 0, 0, NOW(), NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- [0] Mid, [4] Perid, [5] Resid, [6] LetterDesc, [7] VisitSign, [10] ResumeLanguage, [11] RealName, [12] Sex,
-- [13] Degree, [14] PhotoUrl, [15] PhotoKeep, [16] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeAccept_List $$
CREATE PROCEDURE bsp_Company_ResumeAccept_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT a.Mid, a.Comid, a.Username, a.Jobid, a.Perid, a.Resid, a.LetterDesc, a.VisitSign, a.ApplyDate, a.ApplyClick,
    a.ResumeLanguage, b.RealName, b.Sex, b.Degree, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, j.JobName
  FROM bst_Company_ResumeAccept a LEFT JOIN bst_Person_Basic b ON b.Perid = a.Perid LEFT JOIN bst_Company_Job j ON j.Jobid = a.Jobid
  WHERE a.Comid = Comid AND a.Username = Username ORDER BY a.ApplyDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeAccept_Read $$
CREATE PROCEDURE bsp_Company_ResumeAccept_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT a.* FROM bst_Company_ResumeAccept a WHERE a.Mid = Mid AND a.Comid = Comid AND a.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeAccept_Delete $$
CREATE PROCEDURE bsp_Company_ResumeAccept_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeAccept WHERE bst_Company_ResumeAccept.Mid = Mid AND bst_Company_ResumeAccept.Comid = Comid
    AND bst_Company_ResumeAccept.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeFavorite_Add $$
CREATE PROCEDURE bsp_Company_ResumeFavorite_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Perid` INT, IN `Resid` INT)
BEGIN
  INSERT INTO bst_Company_ResumeFavorite (Comid, Username, Perid, Resid, UpdateDate) VALUES (Comid, Username, Perid, Resid, NOW());
END $$

-- [0] Mid, [3] Perid, [4] Resid, [6] RealName, [7] Sex, [8] Degree, [9] WorkPlaceArea, [10] WorkPlaceCity,
-- [11] CurrentJobType, [12] CurrentJob, [13] WorkYears, [14] PhotoUrl, [15] PhotoKeep, [16] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeFavorite_List $$
CREATE PROCEDURE bsp_Company_ResumeFavorite_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT f.Mid, f.Comid, f.Username, f.Perid, f.Resid, f.UpdateDate, b.RealName, b.Sex, b.Degree, b.WorkPlaceArea,
    b.WorkPlaceCity, r.CurrentJobType, r.CurrentJob, r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag
  FROM bst_Company_ResumeFavorite f LEFT JOIN bst_Person_Basic b ON b.Perid = f.Perid LEFT JOIN bst_Person_Resume r ON r.Resid = f.Resid
  WHERE f.Comid = Comid AND f.Username = Username ORDER BY f.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeFavorite_Read $$
CREATE PROCEDURE bsp_Company_ResumeFavorite_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT f.* FROM bst_Company_ResumeFavorite f WHERE f.Mid = Mid AND f.Comid = Comid AND f.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeFavorite_Delete $$
CREATE PROCEDURE bsp_Company_ResumeFavorite_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeFavorite WHERE bst_Company_ResumeFavorite.Mid = Mid AND bst_Company_ResumeFavorite.Comid = Comid
    AND bst_Company_ResumeFavorite.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDatabase_Add $$
CREATE PROCEDURE bsp_Company_ResumeDatabase_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Perid` INT, IN `Resid` INT, IN `Classid` INT, IN `FilterSign` TINYINT)
BEGIN
  INSERT INTO bst_Company_ResumeDatabase (Comid, Username, Perid, Resid, Classid, FilterSign, UpdateDate)
  VALUES (Comid, Username, Perid, Resid, Classid, FilterSign, NOW());
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDatabase_Read $$
CREATE PROCEDURE bsp_Company_ResumeDatabase_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.* FROM bst_Company_ResumeDatabase d WHERE d.Mid = Mid AND d.Comid = Comid AND d.Username = Username;
END $$

-- [0] Mid, [3] Perid, [4] Resid, [6] RealName, [7] Sex, [8] Degree, [9] WorkPlaceArea, [10] WorkPlaceCity,
-- [11] CurrentJobType, [12] CurrentJob, [13] WorkYears, [14] PhotoUrl, [15] PhotoKeep, [16] VideoFlag, [17] FilterSign.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeDatabase_List $$
CREATE PROCEDURE bsp_Company_ResumeDatabase_List(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Classid` INT)
BEGIN
  SELECT d.Mid, d.Comid, d.Username, d.Perid, d.Resid, d.UpdateDate, b.RealName, b.Sex, b.Degree, b.WorkPlaceArea,
    b.WorkPlaceCity, r.CurrentJobType, r.CurrentJob, r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, d.FilterSign, d.Classid
  FROM bst_Company_ResumeDatabase d LEFT JOIN bst_Person_Basic b ON b.Perid = d.Perid LEFT JOIN bst_Person_Resume r ON r.Resid = d.Resid
  WHERE d.Comid = Comid AND d.Username = Username AND (IFNULL(Classid, 0) = 0 OR d.Classid = Classid) ORDER BY d.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDatabase_Delete $$
CREATE PROCEDURE bsp_Company_ResumeDatabase_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeDatabase WHERE bst_Company_ResumeDatabase.Mid = Mid AND bst_Company_ResumeDatabase.Comid = Comid
    AND bst_Company_ResumeDatabase.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDatabase_Filter $$
CREATE PROCEDURE bsp_Company_ResumeDatabase_Filter(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `FilterSign` TINYINT)
BEGIN
  UPDATE bst_Company_ResumeDatabase d SET d.FilterSign = FilterSign WHERE d.Mid = Mid AND d.Comid = Comid AND d.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDownload_Add $$
CREATE PROCEDURE bsp_Company_ResumeDownload_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Perid` INT, IN `Resid` INT, IN `Clicks` INT)
BEGIN
  INSERT INTO bst_Company_ResumeDownload (Comid, Username, Perid, Resid, Clicks, UpdateDate) VALUES (Comid, Username, Perid, Resid, Clicks, NOW());
END $$

-- [0] Mid, [3] Perid, [4] Resid, [7] RealName, [8] Sex, [9] Degree, [10] WorkPlaceArea, [11] WorkPlaceCity,
-- [12] CurrentJobType, [13] CurrentJob, [14] WorkYears, [15] PhotoUrl, [16] PhotoKeep, [17] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeDownload_List $$
CREATE PROCEDURE bsp_Company_ResumeDownload_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.Mid, d.Comid, d.Username, d.Perid, d.Resid, d.UpdateDate, d.Clicks, b.RealName, b.Sex, b.Degree, b.WorkPlaceArea,
    b.WorkPlaceCity, r.CurrentJobType, r.CurrentJob, r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag
  FROM bst_Company_ResumeDownload d LEFT JOIN bst_Person_Basic b ON b.Perid = d.Perid LEFT JOIN bst_Person_Resume r ON r.Resid = d.Resid
  WHERE d.Comid = Comid AND d.Username = Username ORDER BY d.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDownload_Read $$
CREATE PROCEDURE bsp_Company_ResumeDownload_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT d.* FROM bst_Company_ResumeDownload d WHERE d.Mid = Mid AND d.Comid = Comid AND d.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeDownload_Delete $$
CREATE PROCEDURE bsp_Company_ResumeDownload_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeDownload WHERE bst_Company_ResumeDownload.Mid = Mid AND bst_Company_ResumeDownload.Comid = Comid
    AND bst_Company_ResumeDownload.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_Add $$
CREATE PROCEDURE bsp_Company_ResumeInterview_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Perid` INT, IN `Resid` INT, IN `Jobid` INT, IN `InterviewDate` VARCHAR(20), IN `ChatSign` TINYINT, IN `ResultSign` TINYINT)
BEGIN
  INSERT INTO bst_Company_ResumeInterview (Comid, Username, Perid, Resid, Jobid, InterviewDate, ChatSign, ResultSign, UpdateDate)
  VALUES (Comid, Username, Perid, Resid, Jobid, InterviewDate, ChatSign, ResultSign, NOW());
END $$

-- [0] Mid, [3] Perid, [4] Resid, [6] ChatSign, [7] ResultSign, [11] RealName, [12] Sex, [13] Degree,
-- [14] PhotoUrl, [15] PhotoKeep, [16] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_List $$
CREATE PROCEDURE bsp_Company_ResumeInterview_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT i.Mid, i.Comid, i.Username, i.Perid, i.Resid, i.Jobid, i.ChatSign, i.ResultSign, i.InterviewDate, i.UpdateDate,
    j.JobName, b.RealName, b.Sex, b.Degree, b.PhotoUrl, b.PhotoKeep, b.VideoFlag
  FROM bst_Company_ResumeInterview i LEFT JOIN bst_Person_Basic b ON b.Perid = i.Perid LEFT JOIN bst_Company_Job j ON j.Jobid = i.Jobid
  WHERE i.Comid = Comid AND i.Username = Username ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_Read $$
CREATE PROCEDURE bsp_Company_ResumeInterview_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT i.* FROM bst_Company_ResumeInterview i WHERE i.Mid = Mid AND i.Comid = Comid AND i.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_Delete $$
CREATE PROCEDURE bsp_Company_ResumeInterview_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeInterview WHERE bst_Company_ResumeInterview.Mid = Mid AND bst_Company_ResumeInterview.Comid = Comid
    AND bst_Company_ResumeInterview.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_Already $$
CREATE PROCEDURE bsp_Company_ResumeInterview_Already(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `ChatSign` TINYINT)
BEGIN
  UPDATE bst_Company_ResumeInterview i SET i.ChatSign = ChatSign WHERE i.Mid = Mid AND i.Comid = Comid AND i.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeInterview_Result $$
CREATE PROCEDURE bsp_Company_ResumeInterview_Result(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `ResultSign` TINYINT)
BEGIN
  UPDATE bst_Company_ResumeInterview i SET i.ResultSign = ResultSign WHERE i.Mid = Mid AND i.Comid = Comid AND i.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeRecycle_Add $$
CREATE PROCEDURE bsp_Company_ResumeRecycle_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Jobid` INT, IN `Perid` INT, IN `Resid` INT, IN `LetterDesc` VARCHAR(4000), IN `VisitSign` TINYINT, IN `ApplyClick` INT, IN `ResumeLanguage` TINYINT, IN `FilterSign` TINYINT, IN `Classid` INT, IN `ItemSource` TINYINT, IN `UpdateDate` DATETIME)
BEGIN
  INSERT INTO bst_Company_ResumeRecycle (Comid, Username, Jobid, Perid, Resid, LetterDesc, VisitSign, ApplyClick, ResumeLanguage,
    FilterSign, Classid, ItemSource, UpdateDate)
  VALUES (Comid, Username, Jobid, Perid, Resid, LetterDesc, VisitSign, ApplyClick, ResumeLanguage,
    FilterSign, Classid, ItemSource, IFNULL(UpdateDate, NOW()));
END $$

-- [0] Mid, [3] Classid, [4] Perid, [6] RealName, [7] Sex, [8] Degree, [9] WorkPlaceArea, [10] WorkPlaceCity,
-- [11] CurrentJobType, [12] CurrentJob, [13] WorkYears, [14] PhotoUrl, [15] PhotoKeep, [16] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_ResumeRecycle_List $$
CREATE PROCEDURE bsp_Company_ResumeRecycle_List(IN `Comid` INT, IN `Username` VARCHAR(30), IN `ItemSource` TINYINT)
BEGIN
  SELECT c.Mid, c.Comid, c.Username, c.Classid, c.Perid, c.Resid, b.RealName, b.Sex, b.Degree, b.WorkPlaceArea, b.WorkPlaceCity,
    r.CurrentJobType, r.CurrentJob, r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, c.Jobid, c.UpdateDate, c.ItemSource
  FROM bst_Company_ResumeRecycle c LEFT JOIN bst_Person_Basic b ON b.Perid = c.Perid LEFT JOIN bst_Person_Resume r ON r.Resid = c.Resid
  WHERE c.Comid = Comid AND c.Username = Username AND (ItemSource IS NULL OR c.ItemSource = ItemSource) ORDER BY c.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeRecycle_Read $$
CREATE PROCEDURE bsp_Company_ResumeRecycle_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT c.* FROM bst_Company_ResumeRecycle c WHERE c.Mid = Mid AND c.Comid = Comid AND c.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeRecycle_Delete $$
CREATE PROCEDURE bsp_Company_ResumeRecycle_Delete(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeRecycle WHERE bst_Company_ResumeRecycle.Mid = Mid AND bst_Company_ResumeRecycle.Comid = Comid
    AND bst_Company_ResumeRecycle.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ResumeRecycle_Clear $$
CREATE PROCEDURE bsp_Company_ResumeRecycle_Clear(IN `ItemSource` TINYINT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  DELETE FROM bst_Company_ResumeRecycle WHERE bst_Company_ResumeRecycle.ItemSource = ItemSource
    AND bst_Company_ResumeRecycle.Comid = Comid AND bst_Company_ResumeRecycle.Username = Username;
END $$

-- ---------------------------------------------------------------- Saved resume searches
DROP PROCEDURE IF EXISTS bsp_Company_Searcher_Add $$
CREATE PROCEDURE bsp_Company_Searcher_Add(OUT `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `SearchName` VARCHAR(200), IN `JobType` VARCHAR(60), IN `WishWorkPlace` VARCHAR(60), IN `Trade` INT, IN `JobProperty` TINYINT, IN `Degree` TINYINT, IN `WorkYears` SMALLINT, IN `Sex` TINYINT, IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `WorkPlace` VARCHAR(60), IN `PublishDate` INT, IN `EnResume` TINYINT, IN `TxtKey` VARCHAR(200), IN `AgentFlag` TINYINT, IN `AcceptMail` VARCHAR(100), IN `MaxNum` INT)
BEGIN
  INSERT INTO bst_Company_Searcher (Comid, Username, SearchName, JobType, WishWorkPlace, Trade, JobProperty, Degree, WorkYears,
    Sex, MinAge, MaxAge, WorkPlace, PublishDate, EnResume, TxtKey, AgentFlag, AcceptMail, MaxNum, UpdateDate)
  VALUES (Comid, Username, SearchName, JobType, WishWorkPlace, Trade, JobProperty, Degree, WorkYears,
    Sex, MinAge, MaxAge, WorkPlace, PublishDate, EnResume, TxtKey, AgentFlag, AcceptMail, MaxNum, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- [0] Mid, [4] AgentFlag.
DROP PROCEDURE IF EXISTS bsp_Company_Searcher_List $$
CREATE PROCEDURE bsp_Company_Searcher_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT s.Mid, s.Comid, s.Username, s.SearchName, s.AgentFlag, s.AcceptMail, s.MaxNum, s.UpdateDate
  FROM bst_Company_Searcher s WHERE s.Comid = Comid AND s.Username = Username ORDER BY s.Mid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Searcher_Read $$
CREATE PROCEDURE bsp_Company_Searcher_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT s.* FROM bst_Company_Searcher s WHERE s.Mid = Mid AND s.Comid = Comid AND s.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Searcher_Update $$
CREATE PROCEDURE bsp_Company_Searcher_Update(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `SearchName` VARCHAR(200), IN `JobType` VARCHAR(60), IN `WishWorkPlace` VARCHAR(60), IN `Trade` INT, IN `JobProperty` TINYINT, IN `Degree` TINYINT, IN `WorkYears` SMALLINT, IN `Sex` TINYINT, IN `MinAge` TINYINT, IN `MaxAge` TINYINT, IN `WorkPlace` VARCHAR(60), IN `PublishDate` INT, IN `EnResume` TINYINT, IN `TxtKey` VARCHAR(200), IN `AgentFlag` TINYINT, IN `AcceptMail` VARCHAR(100), IN `MaxNum` INT)
BEGIN
  UPDATE bst_Company_Searcher s SET s.SearchName = SearchName, s.JobType = JobType, s.WishWorkPlace = WishWorkPlace,
    s.Trade = Trade, s.JobProperty = JobProperty, s.Degree = Degree, s.WorkYears = WorkYears, s.Sex = Sex, s.MinAge = MinAge,
    s.MaxAge = MaxAge, s.WorkPlace = WorkPlace, s.PublishDate = PublishDate, s.EnResume = EnResume, s.TxtKey = TxtKey,
    s.AgentFlag = AgentFlag, s.AcceptMail = AcceptMail, s.MaxNum = MaxNum, s.UpdateDate = NOW()
  WHERE s.Mid = Mid AND s.Comid = Comid AND s.Username = Username;
END $$

-- ---------------------------------------------------------------- Services (account levels), applications, payments
DROP PROCEDURE IF EXISTS bsp_Company_Service_Add $$
CREATE PROCEDURE bsp_Company_Service_Add(OUT `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `JobNum` INT, IN `ResumeNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  INSERT INTO bst_Company_Service (ServiceName, Setting, Terms, TermUnit, Currencys, JobNum, ResumeNum, Memo)
  VALUES (ServiceName, Setting, Terms, TermUnit, Currencys, JobNum, ResumeNum, Memo);
  SET Levelid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Service_Read $$
CREATE PROCEDURE bsp_Company_Service_Read(IN `Levelid` INT)
BEGIN
  SELECT s.* FROM bst_Company_Service s WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_Service_Update $$
CREATE PROCEDURE bsp_Company_Service_Update(IN `Levelid` INT, IN `ServiceName` VARCHAR(100), IN `Setting` VARCHAR(300), IN `Terms` INT, IN `TermUnit` VARCHAR(20), IN `Currencys` DECIMAL(18,2), IN `JobNum` INT, IN `ResumeNum` INT, IN `Memo` VARCHAR(400))
BEGIN
  UPDATE bst_Company_Service s SET s.ServiceName = ServiceName, s.Setting = Setting, s.Terms = Terms, s.TermUnit = TermUnit,
    s.Currencys = Currencys, s.JobNum = JobNum, s.ResumeNum = ResumeNum, s.Memo = Memo
  WHERE s.Levelid = Levelid;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ServiceApply_Add $$
CREATE PROCEDURE bsp_Company_ServiceApply_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Levelid` INT)
BEGIN
  INSERT INTO bst_Company_ServiceApply (Comid, Username, Levelid, UpFlag, ApplyDate) VALUES (Comid, Username, Levelid, 0, NOW());
END $$

DROP PROCEDURE IF EXISTS bsp_Company_ServicePay_Add $$
CREATE PROCEDURE bsp_Company_ServicePay_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Levelid` INT, IN `v_oid` VARCHAR(100), IN `v_mid` VARCHAR(128), IN `v_amount` DECIMAL(18,2), IN `Memo` VARCHAR(400))
BEGIN
  INSERT INTO bst_Company_ServicePay (Comid, Username, Levelid, v_oid, v_mid, v_amount, Memo, PayState, UpState, PayDate)
  VALUES (Comid, Username, Levelid, v_oid, v_mid, v_amount, Memo, 0, 0, NOW());
END $$

-- ---------------------------------------------------------------- Video applications and interviews
DROP PROCEDURE IF EXISTS bsp_Company_VideoAccept_Add $$
CREATE PROCEDURE bsp_Company_VideoAccept_Add(OUT `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30), IN `Jobid` INT, IN `Perid` INT, IN `Resid` INT)
BEGIN
  INSERT INTO bst_Company_VideoAccept (Comid, Username, Jobid, Perid, Resid, UpdateDate) VALUES (Comid, Username, Jobid, Perid, Resid, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- [9] Sex, [10] Degree, [11] PhotoUrl, [12] PhotoKeep, [13] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_VideoAccept_List $$
CREATE PROCEDURE bsp_Company_VideoAccept_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT v.Mid, v.Comid, v.Username, v.Jobid, v.Perid, v.Resid, v.UpdateDate, j.JobName, b.RealName, b.Sex, b.Degree,
    b.PhotoUrl, b.PhotoKeep, b.VideoFlag
  FROM bst_Company_VideoAccept v LEFT JOIN bst_Person_Basic b ON b.Perid = v.Perid LEFT JOIN bst_Company_Job j ON j.Jobid = v.Jobid
  WHERE v.Comid = Comid AND v.Username = Username ORDER BY v.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_VideoAccept_Read $$
CREATE PROCEDURE bsp_Company_VideoAccept_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT v.* FROM bst_Company_VideoAccept v WHERE v.Mid = Mid AND v.Comid = Comid AND v.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_VideoInterview_Add $$
CREATE PROCEDURE bsp_Company_VideoInterview_Add(IN `Comid` INT, IN `Username` VARCHAR(30), IN `Perid` INT, IN `Resid` INT, IN `Roomid` INT, IN `Jobid` INT)
BEGIN
  INSERT INTO bst_Company_VideoInterview (Comid, Username, Perid, Resid, Roomid, Jobid, UpdateDate)
  VALUES (Comid, Username, Perid, Resid, Roomid, Jobid, NOW());
END $$

-- [9] Sex, [10] Degree, [11] PhotoUrl, [12] PhotoKeep, [13] VideoFlag.
DROP PROCEDURE IF EXISTS bsp_Company_VideoInterview_List $$
CREATE PROCEDURE bsp_Company_VideoInterview_List(IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT v.Mid, v.Comid, v.Username, v.Jobid, v.Perid, v.Resid, v.Roomid, v.UpdateDate, b.RealName, b.Sex, b.Degree,
    b.PhotoUrl, b.PhotoKeep, b.VideoFlag
  FROM bst_Company_VideoInterview v LEFT JOIN bst_Person_Basic b ON b.Perid = v.Perid
  WHERE v.Comid = Comid AND v.Username = Username ORDER BY v.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Company_VideoInterview_Read $$
CREATE PROCEDURE bsp_Company_VideoInterview_Read(IN `Mid` INT, IN `Comid` INT, IN `Username` VARCHAR(30))
BEGIN
  SELECT v.* FROM bst_Company_VideoInterview v WHERE v.Mid = Mid AND v.Comid = Comid AND v.Username = Username;
END $$

DELIMITER ;
