-- Stored procedures bsp_Person_* and bsp_Search_* (MariaDB). Parameter names, types and
-- directions follow the SqlParameters of their callers (Components/PersonDB.cs, ResumeDB*.cs,
-- LetterDB.cs, PluralityDB.cs, CompanyDB.JobTemplatesAndBrowsing.cs, CompanyDB.ResumeSearchAndApplications.cs, CampusDB.cs); result columns follow what the pages
-- read, by name or by position (ItemArray[n]), so the column lists below are in a fixed order.
-- Columns are always qualified, since an unqualified name that equals a parameter means the
-- parameter. A Subid of 0 (main site) lists every site's rows; 0 or '' in a search field means any.
DELIMITER $$

-- ---------------------------------------------------------------- Account and basic data
DROP PROCEDURE IF EXISTS bsp_Person_Account_Add $$
CREATE PROCEDURE bsp_Person_Account_Add(OUT Perid INT, IN Username VARCHAR(30), IN Password VARCHAR(64),
  IN Email VARCHAR(100), IN Clientip VARCHAR(20), IN Subid INT)
BEGIN
  INSERT INTO bst_Person_Account (Username, Password, Email, ClientIp, Subid, RegDate, LoginDate, LoginNum, Flag,
    ResumeNum, LetterNum, SearcherNum)
  VALUES (Username, Password, Email, Clientip, IFNULL(Subid, 0), NOW(), NOW(), 0, 0, 0, 0, 0);
  SET Perid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Basic_Add $$
CREATE PROCEDURE bsp_Person_Basic_Add(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  INSERT INTO bst_Person_Basic (Perid, Username, PhotoKeep, VideoFlag, VideoDays, ShowmeFlag)
  VALUES (Perid, Username, 0, 0, 0, 0);
END $$

-- A row only for the right password: Per_Account_Password reads no row as a wrong old password.
DROP PROCEDURE IF EXISTS bsp_Person_Account_Login $$
CREATE PROCEDURE bsp_Person_Account_Login(IN Username VARCHAR(30), IN Password VARCHAR(64))
BEGIN
  SELECT a.* FROM bst_Person_Account a WHERE a.Username = Username AND a.Password = Password;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Account_LoginUpdate $$
CREATE PROCEDURE bsp_Person_Account_LoginUpdate(IN Perid INT, IN Username VARCHAR(30), IN Clientip VARCHAR(20))
BEGIN
  UPDATE bst_Person_Account a SET a.LoginNum = IFNULL(a.LoginNum, 0) + 1, a.LoginDate = NOW(), a.ClientIp = Clientip
  WHERE a.Perid = Perid AND a.Username = Username;
END $$

-- Per_Account reads 7 as the account flag.
DROP PROCEDURE IF EXISTS bsp_Person_Account_Read $$
CREATE PROCEDURE bsp_Person_Account_Read(IN Perid INT)
BEGIN
  SELECT a.Perid, a.Username, a.Email, a.RegDate, a.ClientIp, a.LoginDate, a.LoginNum, a.Flag, a.ResumeNum,
    a.LetterNum, a.SearcherNum, a.Subid
  FROM bst_Person_Account a WHERE a.Perid = Perid;
END $$

-- UserCenter reads 0 Perid, 3 photo, 8 flag, 12..15 video, 16..18 show-me.
DROP PROCEDURE IF EXISTS bsp_Person_Account_UserCenter $$
CREATE PROCEDURE bsp_Person_Account_UserCenter(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT a.Perid, a.Username, b.Realname, b.PhotoUrl, a.Email, a.RegDate, a.LoginNum, a.LoginDate, a.Flag,
    a.ResumeNum, a.LetterNum, a.SearcherNum, b.VideoFlag, b.VideoState, b.VideoDate, b.VideoDays,
    b.ShowmeFlag, b.ShowmeDate, b.ShowmeEndDate, a.ResumeUpdateDate, a.Subid
  FROM bst_Person_Account a INNER JOIN bst_Person_Basic b ON b.Perid = a.Perid
  WHERE a.Perid = Perid AND a.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Basic_Read $$
CREATE PROCEDURE bsp_Person_Basic_Read(IN Perid INT)
BEGIN
  SELECT b.*, a.Email, a.Subid FROM bst_Person_Basic b INNER JOIN bst_Person_Account a ON a.Perid = b.Perid
  WHERE b.Perid = Perid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Basic_Update $$
CREATE PROCEDURE bsp_Person_Basic_Update(IN Perid INT, IN Realname VARCHAR(50), IN Sex BOOLEAN, IN Marriage TINYINT,
  IN BirthDate DATETIME, IN Stature VARCHAR(3), IN Nation TINYINT, IN Polity TINYINT, IN WorkPlaceArea INT,
  IN WorkPlaceCity INT, IN HomePlaceArea INT, IN HomePlaceCity INT, IN Degree TINYINT, IN Graduate VARCHAR(10),
  IN IdType TINYINT, IN IdCode VARCHAR(64), IN Country VARCHAR(100), IN Contact1 TINYINT, IN Contact2 TINYINT,
  IN Contact3 TINYINT, IN Contactway1 VARCHAR(100), IN Contactway2 VARCHAR(100), IN Contactway3 VARCHAR(100),
  IN PostCode CHAR(6), IN Address VARCHAR(200), IN HomePage VARCHAR(100))
BEGIN
  UPDATE bst_Person_Basic b SET b.Realname = Realname, b.Sex = Sex, b.Marriage = Marriage, b.BirthDate = BirthDate,
    b.Stature = Stature, b.Nation = Nation, b.Polity = Polity, b.WorkPlaceArea = WorkPlaceArea,
    b.WorkPlaceCity = WorkPlaceCity, b.HomePlaceArea = HomePlaceArea, b.HomePlaceCity = HomePlaceCity,
    b.Degree = Degree, b.Graduate = Graduate, b.IdType = IdType, b.IdCode = IdCode, b.Country = Country,
    b.Contact1 = Contact1, b.Contact2 = Contact2, b.Contact3 = Contact3, b.Contactway1 = Contactway1,
    b.Contactway2 = Contactway2, b.Contactway3 = Contactway3, b.PostCode = PostCode, b.Address = Address,
    b.HomePage = HomePage
  WHERE b.Perid = Perid;
END $$

-- The English form: name, country and address go to their en* columns, the rest is shared.
DROP PROCEDURE IF EXISTS bsp_Person_Basic_EnUpdate $$
CREATE PROCEDURE bsp_Person_Basic_EnUpdate(IN Perid INT, IN Realname VARCHAR(50), IN Sex BOOLEAN, IN Marriage TINYINT,
  IN BirthDate DATETIME, IN Stature VARCHAR(3), IN Nation TINYINT, IN Polity TINYINT, IN WorkPlaceArea INT,
  IN WorkPlaceCity INT, IN HomePlaceArea INT, IN HomePlaceCity INT, IN Degree TINYINT, IN Graduate VARCHAR(10),
  IN IdType TINYINT, IN IdCode VARCHAR(64), IN Country VARCHAR(100), IN Contact1 TINYINT, IN Contact2 TINYINT,
  IN Contact3 TINYINT, IN Contactway1 VARCHAR(100), IN Contactway2 VARCHAR(100), IN Contactway3 VARCHAR(100),
  IN PostCode CHAR(6), IN Address VARCHAR(200), IN HomePage VARCHAR(100))
BEGIN
  UPDATE bst_Person_Basic b SET b.enRealname = Realname, b.Sex = Sex, b.Marriage = Marriage, b.BirthDate = BirthDate,
    b.Stature = Stature, b.Nation = Nation, b.Polity = Polity, b.WorkPlaceArea = WorkPlaceArea,
    b.WorkPlaceCity = WorkPlaceCity, b.HomePlaceArea = HomePlaceArea, b.HomePlaceCity = HomePlaceCity,
    b.Degree = Degree, b.Graduate = Graduate, b.IdType = IdType, b.IdCode = IdCode, b.enCountry = Country,
    b.Contact1 = Contact1, b.Contact2 = Contact2, b.Contact3 = Contact3, b.Contactway1 = Contactway1,
    b.Contactway2 = Contactway2, b.Contactway3 = Contactway3, b.PostCode = PostCode, b.enAddress = Address,
    b.HomePage = HomePage
  WHERE b.Perid = Perid;
END $$

-- ---------------------------------------------------------------- Resumes
DROP PROCEDURE IF EXISTS bsp_Person_Resume_Add $$
CREATE PROCEDURE bsp_Person_Resume_Add(OUT Resid INT, IN Perid INT, IN Username VARCHAR(30), IN ResumeName VARCHAR(100),
  IN LanguageSign TINYINT, IN VisitState TINYINT, IN DefaultSign TINYINT, IN cnResume TINYINT, IN enResume TINYINT)
BEGIN
  INSERT INTO bst_Person_Resume (Perid, Username, ResumeName, LanguageSign, VisitState, DefaultSign, cnResume, enResume,
    Flag, VisitNum, ResumeLevel, EnResumeLevel, StateBasic, StateWishJob, StateAppraise, StateEducate, StateWork,
    StateLanguage, StateSkill, StateTrain, StateIt, StateItem, StateCert, StateAddons, EnStateBasic, EnStateWishJob,
    EnStateAppraise, EnStateEducate, EnStateWork, EnStateLanguage, EnStateSkill, EnStateTrain, EnStateIt, EnStateItem,
    EnStateCert, EnStateAddons, SkillKeep, EnSkillKeep, TemplateID, UpdateDate)
  VALUES (Perid, Username, ResumeName, LanguageSign, VisitState, DefaultSign, cnResume, enResume,
    0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, NOW());
  SET Resid = LAST_INSERT_ID();
  UPDATE bst_Person_Account a SET a.ResumeNum = (SELECT COUNT(*) FROM bst_Person_Resume r WHERE r.Perid = Perid),
    a.ResumeUpdateDate = NOW()
  WHERE a.Perid = Perid;
END $$

-- Flag is what the wish pages send as "this language version exists" (cnResume / enResume).
DROP PROCEDURE IF EXISTS bsp_Person_Resume_Update $$
CREATE PROCEDURE bsp_Person_Resume_Update(IN Perid INT, IN Resid INT, IN CurrentTrade INT, IN CurrentJobType INT,
  IN CurrentJob INT, IN CurrentJobLevel TINYINT, IN WorkYears SMALLINT, IN Abroad TINYINT, IN CurrentPayType TINYINT,
  IN CurrentPayCurrency TINYINT, IN CurrentPay VARCHAR(16), IN WishJobProperty TINYINT, IN WishTrade VARCHAR(60),
  IN WishJob VARCHAR(60), IN WishWorkPlace VARCHAR(60), IN WishPayType TINYINT, IN WishPayCurrency TINYINT,
  IN WishPay VARCHAR(16), IN WishConsult TINYINT, IN OnJobType TINYINT, IN OnJobDate VARCHAR(10),
  IN `Require` VARCHAR(400), IN Flag TINYINT)
BEGIN
  UPDATE bst_Person_Resume r SET r.CurrentTrade = CurrentTrade, r.CurrentJobType = CurrentJobType,
    r.CurrentJob = CurrentJob, r.CurrentJobLevel = CurrentJobLevel, r.WorkYears = WorkYears, r.Abroad = Abroad,
    r.CurrentPayType = CurrentPayType, r.CurrentPayCurrency = CurrentPayCurrency, r.CurrentPay = CurrentPay,
    r.WishJobProperty = WishJobProperty, r.WishTrade = WishTrade, r.WishJob = WishJob, r.WishWorkPlace = WishWorkPlace,
    r.WishPayType = WishPayType, r.WishPayCurrency = WishPayCurrency, r.WishPay = WishPay, r.WishConsult = WishConsult,
    r.OnJobType = OnJobType, r.OnJobDate = OnJobDate, r.Require = `Require`, r.cnResume = Flag, r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_EnUpdate $$
CREATE PROCEDURE bsp_Person_Resume_EnUpdate(IN Perid INT, IN Resid INT, IN enCurrentTrade INT, IN enCurrentJobType INT,
  IN enCurrentJob INT, IN enCurrentJobLevel TINYINT, IN enWorkYears SMALLINT, IN enAbroad TINYINT,
  IN enCurrentPayType TINYINT, IN enCurrentPayCurrency TINYINT, IN enCurrentPay VARCHAR(16),
  IN enWishJobProperty TINYINT, IN enWishTrade VARCHAR(60), IN enWishJob VARCHAR(60), IN enWishWorkPlace VARCHAR(60),
  IN enWishPayType TINYINT, IN enWishPayCurrency TINYINT, IN enWishPay VARCHAR(16), IN enWishConsult TINYINT,
  IN enOnJobType TINYINT, IN enOnJobDate VARCHAR(10), IN enRequire VARCHAR(400), IN Flag TINYINT)
BEGIN
  UPDATE bst_Person_Resume r SET r.enCurrentTrade = enCurrentTrade, r.enCurrentJobType = enCurrentJobType,
    r.enCurrentJob = enCurrentJob, r.enCurrentJobLevel = enCurrentJobLevel, r.enWorkYears = enWorkYears,
    r.enAbroad = enAbroad, r.enCurrentPayType = enCurrentPayType, r.enCurrentPayCurrency = enCurrentPayCurrency,
    r.enCurrentPay = enCurrentPay, r.enWishJobProperty = enWishJobProperty, r.enWishTrade = enWishTrade,
    r.enWishJob = enWishJob, r.enWishWorkPlace = enWishWorkPlace, r.enWishPayType = enWishPayType,
    r.enWishPayCurrency = enWishPayCurrency, r.enWishPay = enWishPay, r.enWishConsult = enWishConsult,
    r.enOnJobType = enOnJobType, r.enOnJobDate = enOnJobDate, r.enRequire = enRequire, r.enResume = Flag,
    r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

-- MyList reads 0 Resid, 6 VisitState, 7 DefaultSign, 8 ResumeLevel, 10 cnResume, 11 enResume,
-- 12 EnResumeLevel, 13/14 StateBasic/StateWishJob, 15/16 EnStateBasic/EnStateWishJob.
DROP PROCEDURE IF EXISTS bsp_Person_Resume_MyList $$
CREATE PROCEDURE bsp_Person_Resume_MyList(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, r.LanguageSign, r.UpdateDate, r.VisitState, r.DefaultSign,
    r.ResumeLevel, r.Flag, r.cnResume, r.enResume, r.EnResumeLevel, r.StateBasic, r.StateWishJob, r.EnStateBasic,
    r.EnStateWishJob, r.VisitNum, r.TemplateID
  FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username ORDER BY r.Resid ASC;
END $$

-- ApplyList reads 0 Resid, 7 DefaultSign, 8 cnResume, 9/10 StateBasic/StateWishJob, 12 enResume,
-- 13/14 EnStateBasic/EnStateWishJob.
DROP PROCEDURE IF EXISTS bsp_Person_Resume_ApplyList $$
CREATE PROCEDURE bsp_Person_Resume_ApplyList(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, r.LanguageSign, r.UpdateDate, r.VisitState, r.DefaultSign,
    r.cnResume, r.StateBasic, r.StateWishJob, r.ResumeLevel, r.enResume, r.EnStateBasic, r.EnStateWishJob,
    r.EnResumeLevel, r.Flag
  FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username ORDER BY r.DefaultSign DESC, r.Resid ASC;
END $$

-- State reads 4..15 (Chinese section flags) and 17..28 (English), also by name.
DROP PROCEDURE IF EXISTS bsp_Person_Resume_State $$
CREATE PROCEDURE bsp_Person_Resume_State(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName,
    r.StateBasic, r.StateWishJob, r.StateAppraise, r.StateEducate, r.StateWork, r.StateLanguage, r.StateSkill,
    r.StateTrain, r.StateIt, r.StateItem, r.StateCert, r.StateAddons, r.ResumeLevel,
    r.EnStateBasic, r.EnStateWishJob, r.EnStateAppraise, r.EnStateEducate, r.EnStateWork, r.EnStateLanguage,
    r.EnStateSkill, r.EnStateTrain, r.EnStateIt, r.EnStateItem, r.EnStateCert, r.EnStateAddons, r.EnResumeLevel,
    r.cnResume, r.enResume, r.SkillKeep, r.EnSkillKeep, r.LanguageSign, r.VisitState, r.DefaultSign, r.Flag,
    r.TemplateID, r.UpdateDate
  FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

-- Res_Resume_Update reads 6 VisitState, 7 Appraise, 9..27 current/wish, 28 ResumeLevel, 29 Flag,
-- 33 Sex, 40..43 places, 44 Degree, 48 Contact1, 60 SkillDesc, 61/62 StateBasic/StateWishJob.
DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadBasicWish $$
CREATE PROCEDURE bsp_Person_Resume_ReadBasicWish(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, r.LanguageSign, r.DefaultSign, r.VisitState, r.Appraise,
    r.WorkObject, r.CurrentTrade, r.CurrentJobType, r.CurrentJob, r.CurrentJobLevel, r.WorkYears, r.Abroad,
    r.CurrentPayType, r.CurrentPayCurrency, r.CurrentPay, r.WishJobProperty, r.WishTrade, r.WishJob,
    r.WishWorkPlace, r.WishPayType, r.WishPayCurrency, r.WishPay, r.WishConsult, r.OnJobType, r.OnJobDate,
    r.ResumeLevel, r.Flag, r.Require, b.Username AS BasicUsername, b.Realname, b.Sex, b.Marriage, b.BirthDate,
    b.Stature, b.Nation, b.Polity, b.Country, b.WorkPlaceArea, b.WorkPlaceCity, b.HomePlaceArea, b.HomePlaceCity,
    b.Degree, b.Graduate, b.IdType, b.IdCode, b.Contact1, b.Contact2, b.Contact3, b.Contactway1, b.Contactway2,
    b.Contactway3, b.PostCode, b.Address, b.HomePage, b.PhotoUrl, b.PhotoKeep, a.Email, r.SkillDesc, r.StateBasic,
    r.StateWishJob, r.SkillKeep, r.UpdateDate
  FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
    INNER JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

-- Res_Resume_EnUpdate reads 6 VisitState, 8 EnAppraise, 11 enSkillDesc, 12..30 current/wish,
-- 31 EnResumeLevel, 34 Sex, 41..44 places, 45 Degree, 49 Contact1, 58/59 EnStateBasic/EnStateWishJob, 60 Flag.
DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadEnBasicWish $$
CREATE PROCEDURE bsp_Person_Resume_ReadEnBasicWish(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Username, r.ResumeName, b.enRealname AS Truename, r.DefaultSign, r.VisitState,
    r.LanguageSign, r.EnAppraise, r.EnWorkObject, r.enSkillKeep, r.enSkillDesc, r.enCurrentTrade, r.enCurrentJobType,
    r.enCurrentJob, r.enCurrentJobLevel, r.enWorkYears, r.enAbroad, r.enCurrentPayType, r.enCurrentPayCurrency,
    r.enCurrentPay, r.enWishJobProperty, r.enWishTrade, r.enWishJob, r.enWishWorkPlace, r.enWishPayType,
    r.enWishPayCurrency, r.enWishPay, r.enWishConsult, r.enOnJobType, r.enOnJobDate, r.EnResumeLevel, r.enRequire,
    b.enRealname, b.Sex, b.Marriage, b.BirthDate, b.Stature, b.Nation, b.Polity, b.enCountry, b.WorkPlaceArea,
    b.WorkPlaceCity, b.HomePlaceArea, b.HomePlaceCity, b.Degree, b.Graduate, b.IdType, b.IdCode, b.Contact1,
    b.Contact2, b.Contact3, b.Contactway1, b.Contactway2, b.Contactway3, b.PostCode, b.enAddress, b.HomePage,
    r.EnStateBasic, r.EnStateWishJob, r.Flag, b.PhotoUrl, b.PhotoKeep, a.Email, r.UpdateDate
  FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
    INNER JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadWish $$
CREATE PROCEDURE bsp_Person_Resume_ReadWish(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.* FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadEnWish $$
CREATE PROCEDURE bsp_Person_Resume_ReadEnWish(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.* FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadAppraise $$
CREATE PROCEDURE bsp_Person_Resume_ReadAppraise(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.Appraise, r.WorkObject, r.EnAppraise, r.EnWorkObject
  FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_UpdateAppraise $$
CREATE PROCEDURE bsp_Person_Resume_UpdateAppraise(IN Perid INT, IN Resid INT, IN Appraise VARCHAR(1000),
  IN WorkObject VARCHAR(1000))
BEGIN
  UPDATE bst_Person_Resume r SET r.Appraise = Appraise, r.WorkObject = WorkObject, r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_UpdateEnAppraise $$
CREATE PROCEDURE bsp_Person_Resume_UpdateEnAppraise(IN Perid INT, IN Resid INT, IN Appraise VARCHAR(1000),
  IN WorkObject VARCHAR(1000))
BEGIN
  UPDATE bst_Person_Resume r SET r.EnAppraise = Appraise, r.EnWorkObject = WorkObject, r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_ReadSkill $$
CREATE PROCEDURE bsp_Person_Resume_ReadSkill(IN Perid INT, IN Username VARCHAR(30), IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.SkillDesc, r.SkillKeep, r.enSkillDesc, r.enSkillKeep
  FROM bst_Person_Resume r WHERE r.Perid = Perid AND r.Username = Username AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_UpdateSkill $$
CREATE PROCEDURE bsp_Person_Resume_UpdateSkill(IN Perid INT, IN Resid INT, IN SkillDesc VARCHAR(3000), IN SkillKeep TINYINT)
BEGIN
  UPDATE bst_Person_Resume r SET r.SkillDesc = SkillDesc, r.SkillKeep = SkillKeep, r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Resume_UpdateEnSkill $$
CREATE PROCEDURE bsp_Person_Resume_UpdateEnSkill(IN Perid INT, IN Resid INT, IN SkillDesc VARCHAR(3000), IN SkillKeep TINYINT)
BEGIN
  UPDATE bst_Person_Resume r SET r.enSkillDesc = SkillDesc, r.enSkillKeep = SkillKeep, r.UpdateDate = NOW()
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

-- ---------------------------------------------------------------- Resume sections
-- Each section table is (Mid, Perid, Resid, fields in the Add order, Lang, State); Lang 1 Chinese,
-- 2 English. The Browse procedures (resume pages seen by companies) read 3.. in that order.
DROP PROCEDURE IF EXISTS bsp_Person_Educate_Add $$
CREATE PROCEDURE bsp_Person_Educate_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN SchoolName VARCHAR(100),
  IN SchoolPlace VARCHAR(100), IN Degree TINYINT, IN CertNo VARCHAR(100), IN SpecialtyType INT, IN Specialty VARCHAR(100),
  IN SpecialtyDesc VARCHAR(600), IN Lang TINYINT, IN State TINYINT)
BEGIN
  INSERT INTO bst_Person_Educate (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, SchoolName, SchoolPlace,
    Degree, CertNo, SpecialtyType, Specialty, SpecialtyDesc, Lang, State)
  VALUES (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, SchoolName, SchoolPlace,
    Degree, CertNo, SpecialtyType, Specialty, SpecialtyDesc, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

-- The edit lists read 3..6 dates and 8 Degree.
DROP PROCEDURE IF EXISTS bsp_Person_Educate_List $$
CREATE PROCEDURE bsp_Person_Educate_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT e.Mid, e.Perid, e.Resid, e.BeginYear, e.BeginMonth, e.EndYear, e.EndMonth, e.SchoolName, e.Degree,
    e.Specialty, e.SchoolPlace, e.CertNo, e.SpecialtyType, e.SpecialtyDesc, e.Lang, e.State
  FROM bst_Person_Educate e WHERE e.Perid = Perid AND e.Resid = Resid AND e.Lang = Lang
  ORDER BY e.BeginYear DESC, e.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Educate_Read $$
CREATE PROCEDURE bsp_Person_Educate_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT e.* FROM bst_Person_Educate e WHERE e.Perid = Perid AND e.Resid = Resid AND e.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Educate_Delete $$
CREATE PROCEDURE bsp_Person_Educate_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE e FROM bst_Person_Educate e WHERE e.Perid = Perid AND e.Resid = Resid AND e.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Educate_Update $$
CREATE PROCEDURE bsp_Person_Educate_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN SchoolName VARCHAR(100),
  IN SchoolPlace VARCHAR(100), IN Degree TINYINT, IN CertNo VARCHAR(100), IN SpecialtyType INT, IN Specialty VARCHAR(100),
  IN SpecialtyDesc VARCHAR(600), IN State TINYINT)
BEGIN
  UPDATE bst_Person_Educate e SET e.BeginYear = BeginYear, e.BeginMonth = BeginMonth, e.EndYear = EndYear,
    e.EndMonth = EndMonth, e.SchoolName = SchoolName, e.SchoolPlace = SchoolPlace, e.Degree = Degree,
    e.CertNo = CertNo, e.SpecialtyType = SpecialtyType, e.Specialty = Specialty, e.SpecialtyDesc = SpecialtyDesc,
    e.State = State
  WHERE e.Perid = Perid AND e.Resid = Resid AND e.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Educate $$
CREATE PROCEDURE bsp_Person_Browse_Educate(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT e.Mid, e.Perid, e.Resid, e.BeginYear, e.BeginMonth, e.EndYear, e.EndMonth, e.SchoolName, e.SchoolPlace,
    e.Degree, e.CertNo, e.SpecialtyType, e.Specialty, e.SpecialtyDesc, e.Lang, e.State
  FROM bst_Person_Educate e WHERE e.Perid = Perid AND e.Resid = Resid AND e.Lang = Lang
  ORDER BY e.BeginYear DESC, e.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Work_Add $$
CREATE PROCEDURE bsp_Person_Work_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN CompanyName VARCHAR(100),
  IN CompanyTrade INT, IN CompanyProperty TINYINT, IN CompanyEmployee SMALLINT, IN WorkPlace VARCHAR(100),
  IN Department VARCHAR(100), IN JobName VARCHAR(100), IN JobDesc VARCHAR(1000), IN LeaveReason VARCHAR(100),
  IN Lang TINYINT)
BEGIN
  INSERT INTO bst_Person_Work (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, CompanyName, CompanyTrade,
    CompanyProperty, CompanyEmployee, WorkPlace, Department, JobName, JobDesc, LeaveReason, Lang)
  VALUES (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, CompanyName, CompanyTrade,
    CompanyProperty, CompanyEmployee, WorkPlace, Department, JobName, JobDesc, LeaveReason, Lang);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Work_List $$
CREATE PROCEDURE bsp_Person_Work_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT w.Mid, w.Perid, w.Resid, w.BeginYear, w.BeginMonth, w.EndYear, w.EndMonth, w.CompanyName, w.CompanyTrade,
    w.CompanyProperty, w.CompanyEmployee, w.WorkPlace, w.Department, w.JobName, w.JobDesc, w.LeaveReason, w.Lang
  FROM bst_Person_Work w WHERE w.Perid = Perid AND w.Resid = Resid AND w.Lang = Lang
  ORDER BY w.BeginYear DESC, w.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Work $$
CREATE PROCEDURE bsp_Person_Browse_Work(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT w.Mid, w.Perid, w.Resid, w.BeginYear, w.BeginMonth, w.EndYear, w.EndMonth, w.CompanyName, w.CompanyTrade,
    w.CompanyProperty, w.CompanyEmployee, w.WorkPlace, w.Department, w.JobName, w.JobDesc, w.LeaveReason, w.Lang
  FROM bst_Person_Work w WHERE w.Perid = Perid AND w.Resid = Resid AND w.Lang = Lang
  ORDER BY w.BeginYear DESC, w.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Work_Read $$
CREATE PROCEDURE bsp_Person_Work_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT w.* FROM bst_Person_Work w WHERE w.Perid = Perid AND w.Resid = Resid AND w.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Work_Delete $$
CREATE PROCEDURE bsp_Person_Work_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE w FROM bst_Person_Work w WHERE w.Perid = Perid AND w.Resid = Resid AND w.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Work_Update $$
CREATE PROCEDURE bsp_Person_Work_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN CompanyName VARCHAR(100),
  IN CompanyTrade INT, IN CompanyProperty TINYINT, IN CompanyEmployee SMALLINT, IN WorkPlace VARCHAR(100),
  IN Department VARCHAR(100), IN JobName VARCHAR(100), IN JobDesc VARCHAR(1000), IN LeaveReason VARCHAR(100))
BEGIN
  UPDATE bst_Person_Work w SET w.BeginYear = BeginYear, w.BeginMonth = BeginMonth, w.EndYear = EndYear,
    w.EndMonth = EndMonth, w.CompanyName = CompanyName, w.CompanyTrade = CompanyTrade,
    w.CompanyProperty = CompanyProperty, w.CompanyEmployee = CompanyEmployee, w.WorkPlace = WorkPlace,
    w.Department = Department, w.JobName = JobName, w.JobDesc = JobDesc, w.LeaveReason = LeaveReason
  WHERE w.Perid = Perid AND w.Resid = Resid AND w.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Language_Add $$
CREATE PROCEDURE bsp_Person_Language_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN LanguageName INT, IN Mastery TINYINT, IN Lang TINYINT)
BEGIN
  INSERT INTO bst_Person_Language (Perid, Resid, LanguageName, Mastery, Lang) VALUES (Perid, Resid, LanguageName, Mastery, Lang);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Language_List $$
CREATE PROCEDURE bsp_Person_Language_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT l.Mid, l.Perid, l.Resid, l.LanguageName, l.Mastery, l.Lang
  FROM bst_Person_Language l WHERE l.Perid = Perid AND l.Resid = Resid AND l.Lang = Lang ORDER BY l.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Language_Read $$
CREATE PROCEDURE bsp_Person_Language_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT l.* FROM bst_Person_Language l WHERE l.Perid = Perid AND l.Resid = Resid AND l.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Language_Delete $$
CREATE PROCEDURE bsp_Person_Language_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE l FROM bst_Person_Language l WHERE l.Perid = Perid AND l.Resid = Resid AND l.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Language_Update $$
CREATE PROCEDURE bsp_Person_Language_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN LanguageName INT, IN Mastery TINYINT)
BEGIN
  UPDATE bst_Person_Language l SET l.LanguageName = LanguageName, l.Mastery = Mastery
  WHERE l.Perid = Perid AND l.Resid = Resid AND l.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Train_Add $$
CREATE PROCEDURE bsp_Person_Train_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN TrainName VARCHAR(100),
  IN TrainPlace VARCHAR(100), IN LessonName VARCHAR(100), IN CertName VARCHAR(100), IN TrainDesc VARCHAR(600),
  IN Lang TINYINT, IN State TINYINT)
BEGIN
  INSERT INTO bst_Person_Train (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, TrainName, TrainPlace,
    LessonName, CertName, TrainDesc, Lang, State)
  VALUES (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, TrainName, TrainPlace,
    LessonName, CertName, TrainDesc, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Train_List $$
CREATE PROCEDURE bsp_Person_Train_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT t.Mid, t.Perid, t.Resid, t.BeginYear, t.BeginMonth, t.EndYear, t.EndMonth, t.TrainName, t.TrainPlace,
    t.LessonName, t.CertName, t.TrainDesc, t.Lang, t.State
  FROM bst_Person_Train t WHERE t.Perid = Perid AND t.Resid = Resid AND t.Lang = Lang
  ORDER BY t.BeginYear DESC, t.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Train $$
CREATE PROCEDURE bsp_Person_Browse_Train(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT t.Mid, t.Perid, t.Resid, t.BeginYear, t.BeginMonth, t.EndYear, t.EndMonth, t.TrainName, t.TrainPlace,
    t.LessonName, t.CertName, t.TrainDesc, t.Lang, t.State
  FROM bst_Person_Train t WHERE t.Perid = Perid AND t.Resid = Resid AND t.Lang = Lang
  ORDER BY t.BeginYear DESC, t.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Train_Read $$
CREATE PROCEDURE bsp_Person_Train_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT t.* FROM bst_Person_Train t WHERE t.Perid = Perid AND t.Resid = Resid AND t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Train_Delete $$
CREATE PROCEDURE bsp_Person_Train_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE t FROM bst_Person_Train t WHERE t.Perid = Perid AND t.Resid = Resid AND t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Train_Update $$
CREATE PROCEDURE bsp_Person_Train_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN TrainName VARCHAR(100),
  IN TrainPlace VARCHAR(100), IN LessonName VARCHAR(100), IN CertName VARCHAR(100), IN TrainDesc VARCHAR(600),
  IN State TINYINT)
BEGIN
  UPDATE bst_Person_Train t SET t.BeginYear = BeginYear, t.BeginMonth = BeginMonth, t.EndYear = EndYear,
    t.EndMonth = EndMonth, t.TrainName = TrainName, t.TrainPlace = TrainPlace, t.LessonName = LessonName,
    t.CertName = CertName, t.TrainDesc = TrainDesc, t.State = State
  WHERE t.Perid = Perid AND t.Resid = Resid AND t.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ItSkill_Add $$
CREATE PROCEDURE bsp_Person_ItSkill_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN SkillType INT, IN SkillName INT, IN UseMonth INT, IN Mastery TINYINT, IN Lang TINYINT, IN State TINYINT)
BEGIN
  INSERT INTO bst_Person_ItSkill (Perid, Resid, SkillType, SkillName, UseMonth, Mastery, Lang, State)
  VALUES (Perid, Resid, SkillType, SkillName, UseMonth, Mastery, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

-- The edit lists read 3 SkillType, 4 SkillName, 5 Mastery.
DROP PROCEDURE IF EXISTS bsp_Person_ItSkill_List $$
CREATE PROCEDURE bsp_Person_ItSkill_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT s.Mid, s.Perid, s.Resid, s.SkillType, s.SkillName, s.Mastery, s.UseMonth, s.Lang, s.State
  FROM bst_Person_ItSkill s WHERE s.Perid = Perid AND s.Resid = Resid AND s.Lang = Lang ORDER BY s.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_ItSkill $$
CREATE PROCEDURE bsp_Person_Browse_ItSkill(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT s.Mid, s.Perid, s.Resid, s.SkillType, s.SkillName, s.UseMonth, s.Mastery, s.Lang, s.State
  FROM bst_Person_ItSkill s WHERE s.Perid = Perid AND s.Resid = Resid AND s.Lang = Lang ORDER BY s.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ItSkill_Read $$
CREATE PROCEDURE bsp_Person_ItSkill_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT s.* FROM bst_Person_ItSkill s WHERE s.Perid = Perid AND s.Resid = Resid AND s.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ItSkill_Delete $$
CREATE PROCEDURE bsp_Person_ItSkill_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE s FROM bst_Person_ItSkill s WHERE s.Perid = Perid AND s.Resid = Resid AND s.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ItSkill_Update $$
CREATE PROCEDURE bsp_Person_ItSkill_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN SkillType INT, IN SkillName INT, IN UseMonth INT, IN Mastery CHAR(1), IN State CHAR(1))
BEGIN
  UPDATE bst_Person_ItSkill s SET s.SkillType = SkillType, s.SkillName = SkillName, s.UseMonth = UseMonth,
    s.Mastery = Mastery, s.State = State
  WHERE s.Perid = Perid AND s.Resid = Resid AND s.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Item_Add $$
CREATE PROCEDURE bsp_Person_Item_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN ItemName VARCHAR(100),
  IN Software VARCHAR(200), IN Hardware VARCHAR(200), IN ToolName VARCHAR(200), IN ItemDesc VARCHAR(1000),
  IN BurdenDesc VARCHAR(600), IN Lang CHAR(1), IN State CHAR(1))
BEGIN
  INSERT INTO bst_Person_Item (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, ItemName, Software, Hardware,
    ToolName, ItemDesc, BurdenDesc, Lang, State)
  VALUES (Perid, Resid, BeginYear, BeginMonth, EndYear, EndMonth, ItemName, Software, Hardware,
    ToolName, ItemDesc, BurdenDesc, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Item_List $$
CREATE PROCEDURE bsp_Person_Item_List(IN Perid INT, IN Resid INT, IN Lang CHAR(1))
BEGIN
  SELECT i.Mid, i.Perid, i.Resid, i.BeginYear, i.BeginMonth, i.EndYear, i.EndMonth, i.ItemName, i.Software,
    i.Hardware, i.ToolName, i.ItemDesc, i.BurdenDesc, i.Lang, i.State
  FROM bst_Person_Item i WHERE i.Perid = Perid AND i.Resid = Resid AND i.Lang = Lang
  ORDER BY i.BeginYear DESC, i.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Item $$
CREATE PROCEDURE bsp_Person_Browse_Item(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT i.Mid, i.Perid, i.Resid, i.BeginYear, i.BeginMonth, i.EndYear, i.EndMonth, i.ItemName, i.Software,
    i.Hardware, i.ToolName, i.ItemDesc, i.BurdenDesc, i.Lang, i.State
  FROM bst_Person_Item i WHERE i.Perid = Perid AND i.Resid = Resid AND i.Lang = Lang
  ORDER BY i.BeginYear DESC, i.BeginMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Item_Read $$
CREATE PROCEDURE bsp_Person_Item_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT i.* FROM bst_Person_Item i WHERE i.Perid = Perid AND i.Resid = Resid AND i.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Item_Delete $$
CREATE PROCEDURE bsp_Person_Item_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE i FROM bst_Person_Item i WHERE i.Perid = Perid AND i.Resid = Resid AND i.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Item_Update $$
CREATE PROCEDURE bsp_Person_Item_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN BeginYear SMALLINT, IN BeginMonth TINYINT, IN EndYear SMALLINT, IN EndMonth TINYINT, IN ItemName VARCHAR(100),
  IN Software VARCHAR(200), IN Hardware VARCHAR(200), IN ToolName VARCHAR(200), IN ItemDesc VARCHAR(1000),
  IN BurdenDesc VARCHAR(600), IN State CHAR(1))
BEGIN
  UPDATE bst_Person_Item i SET i.BeginYear = BeginYear, i.BeginMonth = BeginMonth, i.EndYear = EndYear,
    i.EndMonth = EndMonth, i.ItemName = ItemName, i.Software = Software, i.Hardware = Hardware,
    i.ToolName = ToolName, i.ItemDesc = ItemDesc, i.BurdenDesc = BurdenDesc, i.State = State
  WHERE i.Perid = Perid AND i.Resid = Resid AND i.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Certificate_Add $$
CREATE PROCEDURE bsp_Person_Certificate_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN ObtainYear SMALLINT, IN ObtainMonth TINYINT, IN CertType INT, IN CertSub INT, IN CertName VARCHAR(100),
  IN Grade VARCHAR(100), IN Lang CHAR(1), IN State CHAR(1))
BEGIN
  INSERT INTO bst_Person_Certificate (Perid, Resid, ObtainYear, ObtainMonth, CertType, CertSub, CertName, Grade, Lang, State)
  VALUES (Perid, Resid, ObtainYear, ObtainMonth, CertType, CertSub, CertName, Grade, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Certificate_List $$
CREATE PROCEDURE bsp_Person_Certificate_List(IN Perid INT, IN Resid INT, IN Lang CHAR(1))
BEGIN
  SELECT c.Mid, c.Perid, c.Resid, c.ObtainYear, c.ObtainMonth, c.CertType, c.CertSub, c.CertName, c.Grade, c.Lang, c.State
  FROM bst_Person_Certificate c WHERE c.Perid = Perid AND c.Resid = Resid AND c.Lang = Lang
  ORDER BY c.ObtainYear DESC, c.ObtainMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Certificate $$
CREATE PROCEDURE bsp_Person_Browse_Certificate(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT c.Mid, c.Perid, c.Resid, c.ObtainYear, c.ObtainMonth, c.CertType, c.CertSub, c.CertName, c.Grade, c.Lang, c.State
  FROM bst_Person_Certificate c WHERE c.Perid = Perid AND c.Resid = Resid AND c.Lang = Lang
  ORDER BY c.ObtainYear DESC, c.ObtainMonth DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Certificate_Read $$
CREATE PROCEDURE bsp_Person_Certificate_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT c.* FROM bst_Person_Certificate c WHERE c.Perid = Perid AND c.Resid = Resid AND c.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Certificate_Delete $$
CREATE PROCEDURE bsp_Person_Certificate_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE c FROM bst_Person_Certificate c WHERE c.Perid = Perid AND c.Resid = Resid AND c.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Certificate_Update $$
CREATE PROCEDURE bsp_Person_Certificate_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN ObtainYear SMALLINT, IN ObtainMonth TINYINT, IN CertType INT, IN CertSub INT, IN CertName VARCHAR(100),
  IN Grade VARCHAR(100), IN State CHAR(1))
BEGIN
  UPDATE bst_Person_Certificate c SET c.ObtainYear = ObtainYear, c.ObtainMonth = ObtainMonth, c.CertType = CertType,
    c.CertSub = CertSub, c.CertName = CertName, c.Grade = Grade, c.State = State
  WHERE c.Perid = Perid AND c.Resid = Resid AND c.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Addons_Add $$
CREATE PROCEDURE bsp_Person_Addons_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN Topic CHAR(1), IN AddonsDesc VARCHAR(3000), IN Lang CHAR(1), IN State CHAR(1))
BEGIN
  INSERT INTO bst_Person_Addons (Perid, Resid, Topic, AddonsDesc, Lang, State) VALUES (Perid, Resid, Topic, AddonsDesc, Lang, State);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Addons_List $$
CREATE PROCEDURE bsp_Person_Addons_List(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT d.Mid, d.Perid, d.Resid, d.Topic, d.AddonsDesc, d.Lang, d.State
  FROM bst_Person_Addons d WHERE d.Perid = Perid AND d.Resid = Resid AND d.Lang = Lang ORDER BY d.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Browse_Addons $$
CREATE PROCEDURE bsp_Person_Browse_Addons(IN Perid INT, IN Resid INT, IN Lang TINYINT)
BEGIN
  SELECT d.Mid, d.Perid, d.Resid, d.Topic, d.AddonsDesc, d.Lang, d.State
  FROM bst_Person_Addons d WHERE d.Perid = Perid AND d.Resid = Resid AND d.Lang = Lang ORDER BY d.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Addons_Read $$
CREATE PROCEDURE bsp_Person_Addons_Read(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  SELECT d.* FROM bst_Person_Addons d WHERE d.Perid = Perid AND d.Resid = Resid AND d.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Addons_Delete $$
CREATE PROCEDURE bsp_Person_Addons_Delete(IN Perid INT, IN Resid INT, IN Mid INT)
BEGIN
  DELETE d FROM bst_Person_Addons d WHERE d.Perid = Perid AND d.Resid = Resid AND d.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Addons_Update $$
CREATE PROCEDURE bsp_Person_Addons_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Resid INT,
  IN Topic TINYINT, IN AddonsDesc VARCHAR(3000), IN State TINYINT)
BEGIN
  UPDATE bst_Person_Addons d SET d.Topic = Topic, d.AddonsDesc = AddonsDesc, d.State = State
  WHERE d.Perid = Perid AND d.Resid = Resid AND d.Mid = Mid;
END $$

-- ---------------------------------------------------------------- Resume as companies see it
-- ResumeDetail reads 0 Resid, 1 Perid, 2 e-mail (28 the name), 4 Sex, 5 Marriage, 8 Nation, 9 Polity, 10..13 places,
-- 14 Degree, 15 Graduate, 17..19 contact values, 20..22 contact kinds, 23 PostCode, 24 Address,
-- 25 HomePage, 31 appraise, 32 work object, 33..51 current/wish, 52 skill, 55/56 photo,
-- 57 Require, 61 the wish-section flag; the preview page reads the same row by name.
DROP PROCEDURE IF EXISTS bsp_Person_Browse_CResumeDetail $$
CREATE PROCEDURE bsp_Person_Browse_CResumeDetail(IN Perid INT, IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, a.Email, r.ResumeName, b.Sex, b.Marriage, b.BirthDate, b.Stature, b.Nation, b.Polity,
    b.WorkPlaceArea, b.WorkPlaceCity, b.HomePlaceArea, b.HomePlaceCity, b.Degree, b.Graduate, b.Country,
    b.Contactway1, b.Contactway2, b.Contactway3, b.Contact1, b.Contact2, b.Contact3, b.PostCode, b.Address,
    b.HomePage, b.IdType, b.IdCode, b.Realname, a.Username, r.VisitState, r.Appraise, r.WorkObject, r.CurrentTrade,
    r.CurrentJobType, r.CurrentJob, r.CurrentJobLevel, r.WorkYears, r.Abroad, r.CurrentPayType, r.CurrentPayCurrency,
    r.CurrentPay, r.WishJobProperty, r.WishTrade, r.WishJob, r.WishWorkPlace, r.WishPayType, r.WishPayCurrency,
    r.WishPay, r.WishConsult, r.OnJobType, r.OnJobDate, r.SkillDesc, r.SkillKeep, r.TemplateID, b.PhotoUrl,
    b.PhotoKeep, r.Require, r.Flag, r.UpdateDate, r.VisitNum, r.StateWishJob, r.cnResume, r.StateBasic, a.Subid
  FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
    INNER JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

-- The English resume in the same column order, from the en* columns.
DROP PROCEDURE IF EXISTS bsp_Person_Browse_EResumeDetail $$
CREATE PROCEDURE bsp_Person_Browse_EResumeDetail(IN Perid INT, IN Resid INT)
BEGIN
  SELECT r.Resid, r.Perid, a.Email, r.ResumeName, b.Sex, b.Marriage, b.BirthDate, b.Stature, b.Nation, b.Polity,
    b.WorkPlaceArea, b.WorkPlaceCity, b.HomePlaceArea, b.HomePlaceCity, b.Degree, b.Graduate, b.enCountry,
    b.Contactway1, b.Contactway2, b.Contactway3, b.Contact1, b.Contact2, b.Contact3, b.PostCode, b.enAddress,
    b.HomePage, b.IdType, b.IdCode, b.enRealname, a.Username, r.VisitState, r.EnAppraise, r.EnWorkObject, r.enCurrentTrade,
    r.enCurrentJobType, r.enCurrentJob, r.enCurrentJobLevel, r.enWorkYears, r.enAbroad, r.enCurrentPayType,
    r.enCurrentPayCurrency, r.enCurrentPay, r.enWishJobProperty, r.enWishTrade, r.enWishJob, r.enWishWorkPlace,
    r.enWishPayType, r.enWishPayCurrency, r.enWishPay, r.enWishConsult, r.enOnJobType, r.enOnJobDate, r.enSkillDesc,
    r.EnSkillKeep, r.TemplateID, b.PhotoUrl, b.PhotoKeep, r.enRequire, r.Flag, r.UpdateDate, r.VisitNum,
    r.EnStateWishJob, r.enResume, r.EnStateBasic, a.Subid
  FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
    INNER JOIN bst_Person_Account a ON a.Perid = r.Perid
  WHERE r.Perid = Perid AND r.Resid = Resid;
END $$

-- ---------------------------------------------------------------- Letters, filters, job agents
DROP PROCEDURE IF EXISTS bsp_Person_Letter_Add $$
CREATE PROCEDURE bsp_Person_Letter_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN LetterName VARCHAR(100),
  IN LetterDesc VARCHAR(4000))
BEGIN
  INSERT INTO bst_Person_Letter (Perid, Username, LetterName, LetterDesc, UpdateDate)
  VALUES (Perid, Username, LetterName, LetterDesc, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Letter_List $$
CREATE PROCEDURE bsp_Person_Letter_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT l.Mid, l.Perid, l.Username, l.LetterName, l.LetterDesc, l.UpdateDate
  FROM bst_Person_Letter l WHERE l.Perid = Perid AND l.Username = Username ORDER BY l.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Letter_Read $$
CREATE PROCEDURE bsp_Person_Letter_Read(IN Perid INT, IN Username VARCHAR(100), IN Mid INT)
BEGIN
  SELECT l.* FROM bst_Person_Letter l WHERE l.Perid = Perid AND l.Username = Username AND l.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Letter_Delete $$
CREATE PROCEDURE bsp_Person_Letter_Delete(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  DELETE l FROM bst_Person_Letter l WHERE l.Perid = Perid AND l.Username = Username AND l.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Letter_Update $$
CREATE PROCEDURE bsp_Person_Letter_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN LetterName VARCHAR(100),
  IN LetterDesc VARCHAR(4000))
BEGIN
  UPDATE bst_Person_Letter l SET l.LetterName = LetterName, l.LetterDesc = LetterDesc, l.UpdateDate = NOW()
  WHERE l.Perid = Perid AND l.Username = Username AND l.Mid = Mid;
END $$

-- Companies whose searches must not show this person's resumes.
DROP PROCEDURE IF EXISTS bsp_Person_Filter_Add $$
CREATE PROCEDURE bsp_Person_Filter_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN Comid INT)
BEGIN
  INSERT INTO bst_Person_Filter (Perid, Username, Comid) VALUES (Perid, Username, Comid);
  SET Mid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Filter_List $$
CREATE PROCEDURE bsp_Person_Filter_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT f.Mid, f.Perid, f.Username, f.Comid, c.CompanyName
  FROM bst_Person_Filter f LEFT JOIN bst_Company_Account c ON c.Comid = f.Comid
  WHERE f.Perid = Perid AND f.Username = Username ORDER BY f.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Searcher_Add $$
CREATE PROCEDURE bsp_Person_Searcher_Add(OUT Mid INT, IN Perid INT, IN Username VARCHAR(30), IN SearchName VARCHAR(200),
  IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade INT, IN JobProperty TINYINT, IN Degree TINYINT,
  IN WorkYears SMALLINT, IN Sex TINYINT, IN MinAge TINYINT, IN MaxAge TINYINT, IN MonthPay INT, IN PublishDate INT,
  IN TxtKey VARCHAR(200), IN AgentFlag TINYINT, IN AcceptMail VARCHAR(100), IN MaxNum INT)
BEGIN
  INSERT INTO bst_Person_Searcher (Perid, Username, SearchName, JobType, WorkPlace, Trade, JobProperty, Degree,
    WorkYears, Sex, MinAge, MaxAge, MonthPay, PublishDate, TxtKey, AgentFlag, AcceptMail, MaxNum, UpdateDate)
  VALUES (Perid, Username, SearchName, JobType, WorkPlace, Trade, JobProperty, Degree,
    WorkYears, Sex, MinAge, MaxAge, MonthPay, PublishDate, TxtKey, AgentFlag, AcceptMail, MaxNum, NOW());
  SET Mid = LAST_INSERT_ID();
END $$

-- Per_Searcher / Per_JobAgent read 0 Mid, 4 AgentFlag.
DROP PROCEDURE IF EXISTS bsp_Person_Searcher_List $$
CREATE PROCEDURE bsp_Person_Searcher_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT s.Mid, s.Perid, s.Username, s.SearchName, s.AgentFlag, s.AcceptMail, s.MaxNum, s.UpdateDate
  FROM bst_Person_Searcher s WHERE s.Perid = Perid AND s.Username = Username ORDER BY s.Mid ASC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Searcher_Read $$
CREATE PROCEDURE bsp_Person_Searcher_Read(IN Mid INT, IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT s.* FROM bst_Person_Searcher s WHERE s.Mid = Mid AND s.Perid = Perid AND s.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Searcher_Update $$
CREATE PROCEDURE bsp_Person_Searcher_Update(IN Mid INT, IN Perid INT, IN Username VARCHAR(30), IN SearchName VARCHAR(200),
  IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade INT, IN JobProperty TINYINT, IN Degree TINYINT,
  IN WorkYears SMALLINT, IN Sex TINYINT, IN MinAge TINYINT, IN MaxAge TINYINT, IN MonthPay INT, IN PublishDate INT,
  IN TxtKey VARCHAR(200), IN AgentFlag TINYINT, IN AcceptMail VARCHAR(100), IN MaxNum INT)
BEGIN
  UPDATE bst_Person_Searcher s SET s.SearchName = SearchName, s.JobType = JobType, s.WorkPlace = WorkPlace,
    s.Trade = Trade, s.JobProperty = JobProperty, s.Degree = Degree, s.WorkYears = WorkYears, s.Sex = Sex,
    s.MinAge = MinAge, s.MaxAge = MaxAge, s.MonthPay = MonthPay, s.PublishDate = PublishDate, s.TxtKey = TxtKey,
    s.AgentFlag = AgentFlag, s.AcceptMail = AcceptMail, s.MaxNum = MaxNum, s.UpdateDate = NOW()
  WHERE s.Mid = Mid AND s.Perid = Perid AND s.Username = Username;
END $$

-- ---------------------------------------------------------------- Favourites, applications, invitations
DROP PROCEDURE IF EXISTS bsp_Person_Favorite_Add $$
CREATE PROCEDURE bsp_Person_Favorite_Add(IN Perid INT, IN Username VARCHAR(30), IN Jobid INT, IN Comid INT)
BEGIN
  INSERT INTO bst_Person_Favorite (Perid, Username, Jobid, Comid, UpdateDate) VALUES (Perid, Username, Jobid, Comid, NOW());
END $$

-- Res_Job_Favorite reads 3 Jobid, 4 Comid, 7 JobName, 8 CreateDate, 9 ValidityDays.
DROP PROCEDURE IF EXISTS bsp_Person_Favorite_List $$
CREATE PROCEDURE bsp_Person_Favorite_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT f.Mid, f.Perid, f.Username, f.Jobid, f.Comid, c.CompanyName, f.UpdateDate, j.JobName, j.CreateDate, j.ValidityDays
  FROM bst_Person_Favorite f INNER JOIN bst_Company_Job j ON j.Jobid = f.Jobid
    LEFT JOIN bst_Company_Account c ON c.Comid = f.Comid
  WHERE f.Perid = Perid AND f.Username = Username ORDER BY f.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Favorite_Read $$
CREATE PROCEDURE bsp_Person_Favorite_Read(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  SELECT f.* FROM bst_Person_Favorite f WHERE f.Perid = Perid AND f.Username = Username AND f.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Favorite_Delete $$
CREATE PROCEDURE bsp_Person_Favorite_Delete(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  DELETE f FROM bst_Person_Favorite f WHERE f.Perid = Perid AND f.Username = Username AND f.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_JobApply_Add $$
CREATE PROCEDURE bsp_Person_JobApply_Add(IN Perid INT, IN Username VARCHAR(30), IN Resid INT, IN Comid INT, IN Jobid INT,
  IN ResumeLanguage CHAR(1))
BEGIN
  INSERT INTO bst_Person_JobApply (Perid, Username, Resid, Comid, Jobid, ResumeLanguage, ApplyDate)
  VALUES (Perid, Username, Resid, Comid, Jobid, ResumeLanguage, NOW());
END $$

-- Res_Job_AppList reads 5 Jobid, 6 ApplyDate, 9 JobName, 10 CreateDate, 11 ValidityDays.
DROP PROCEDURE IF EXISTS bsp_Person_JobApply_List $$
CREATE PROCEDURE bsp_Person_JobApply_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT p.Mid, p.Resid, p.ResumeLanguage, p.Comid, p.Perid, p.Jobid, p.ApplyDate, c.CompanyName, p.Username,
    j.JobName, j.CreateDate, j.ValidityDays
  FROM bst_Person_JobApply p INNER JOIN bst_Company_Job j ON j.Jobid = p.Jobid
    LEFT JOIN bst_Company_Account c ON c.Comid = p.Comid
  WHERE p.Perid = Perid AND p.Username = Username ORDER BY p.ApplyDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_JobApply_Read $$
CREATE PROCEDURE bsp_Person_JobApply_Read(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  SELECT p.* FROM bst_Person_JobApply p WHERE p.Perid = Perid AND p.Username = Username AND p.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_JobApply_Delete $$
CREATE PROCEDURE bsp_Person_JobApply_Delete(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  DELETE p FROM bst_Person_JobApply p WHERE p.Perid = Perid AND p.Username = Username AND p.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Interview_Add $$
CREATE PROCEDURE bsp_Person_Interview_Add(IN Perid INT, IN Username VARCHAR(30), IN Resid INT, IN Comid INT, IN Jobid INT,
  IN InterviewDate VARCHAR(20), IN ChatAddr VARCHAR(200), IN ChatPhone VARCHAR(50), IN ChatDesc VARCHAR(4000))
BEGIN
  INSERT INTO bst_Person_Interview (Perid, Username, Resid, Comid, Jobid, InterviewDate, ChatAddr, ChatPhone, ChatDesc,
    VisitSign, UpdateDate)
  VALUES (Perid, Username, Resid, Comid, Jobid, InterviewDate, ChatAddr, ChatPhone, ChatDesc, 0, NOW());
END $$

-- Res_Job_Invite reads 0 Mid, 8 VisitSign.
DROP PROCEDURE IF EXISTS bsp_Person_Interview_List $$
CREATE PROCEDURE bsp_Person_Interview_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT i.Mid, i.Perid, i.Resid, i.Comid, i.Jobid, c.CompanyName, j.JobName, i.InterviewDate, i.VisitSign,
    i.UpdateDate, i.ChatAddr, i.ChatPhone
  FROM bst_Person_Interview i LEFT JOIN bst_Company_Account c ON c.Comid = i.Comid
    LEFT JOIN bst_Company_Job j ON j.Jobid = i.Jobid
  WHERE i.Perid = Perid AND i.Username = Username ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Interview_Read $$
CREATE PROCEDURE bsp_Person_Interview_Read(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  SELECT i.* FROM bst_Person_Interview i WHERE i.Perid = Perid AND i.Username = Username AND i.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Interview_Delete $$
CREATE PROCEDURE bsp_Person_Interview_Delete(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  DELETE i FROM bst_Person_Interview i WHERE i.Perid = Perid AND i.Username = Username AND i.Mid = Mid;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_VideoInterview_Add $$
CREATE PROCEDURE bsp_Person_VideoInterview_Add(IN Perid INT, IN Username VARCHAR(30), IN Resid INT, IN Comid INT,
  IN Roomid INT, IN Jobid INT, IN ChatDesc VARCHAR(4000))
BEGIN
  INSERT INTO bst_Person_VideoInterview (Perid, Username, Resid, Comid, Roomid, Jobid, ChatDesc, VisitSign, UpdateDate)
  VALUES (Perid, Username, Resid, Comid, Roomid, Jobid, ChatDesc, 0, NOW());
END $$

-- Res_Video_Invite reads 0 Mid, 7 VisitSign.
DROP PROCEDURE IF EXISTS bsp_Person_VideoInterview_List $$
CREATE PROCEDURE bsp_Person_VideoInterview_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT i.Mid, i.Perid, i.Resid, i.Comid, i.Roomid, i.Jobid, c.CompanyName, i.VisitSign, i.UpdateDate, j.JobName,
    v.RoomName, v.BeginTime, v.EndTime
  FROM bst_Person_VideoInterview i LEFT JOIN bst_Company_Account c ON c.Comid = i.Comid
    LEFT JOIN bst_Company_Job j ON j.Jobid = i.Jobid LEFT JOIN bst_Video_Room v ON v.Mid = i.Roomid
  WHERE i.Perid = Perid AND i.Username = Username ORDER BY i.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ViewList_Add $$
CREATE PROCEDURE bsp_Person_ViewList_Add(IN Perid INT, IN Username VARCHAR(30), IN Resid INT, IN Comid INT)
BEGIN
  INSERT INTO bst_Person_ViewList (Perid, Username, Resid, Comid, VisitNum, VisitDate) VALUES (Perid, Username, Resid, Comid, 1, NOW());
END $$

-- Res_Job_ResumeList reads 7: 1 when the company has also downloaded the resume.
DROP PROCEDURE IF EXISTS bsp_Person_ViewList_List $$
CREATE PROCEDURE bsp_Person_ViewList_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT v.Mid, v.Perid, v.Resid, v.Comid, c.CompanyName, v.VisitNum, v.VisitDate,
    CASE WHEN EXISTS (SELECT 1 FROM bst_Company_ResumeDownload d WHERE d.Comid = v.Comid AND d.Perid = v.Perid
      AND d.Resid = v.Resid) THEN 1 ELSE 0 END AS IsDown, r.ResumeName
  FROM bst_Person_ViewList v LEFT JOIN bst_Company_Account c ON c.Comid = v.Comid
    LEFT JOIN bst_Person_Resume r ON r.Resid = v.Resid
  WHERE v.Perid = Perid AND v.Username = Username ORDER BY v.VisitDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_ViewList_Delete $$
CREATE PROCEDURE bsp_Person_ViewList_Delete(IN Perid INT, IN Username VARCHAR(30), IN Mid INT)
BEGIN
  DELETE v FROM bst_Person_ViewList v WHERE v.Perid = Perid AND v.Username = Username AND v.Mid = Mid;
END $$

-- ---------------------------------------------------------------- Senior talent (headhunting) and show-me
DROP PROCEDURE IF EXISTS bsp_Person_Advance_Add $$
CREATE PROCEDURE bsp_Person_Advance_Add(OUT Advid INT, IN Perid INT, IN Username VARCHAR(30), IN WorkYears SMALLINT,
  IN WishTrade VARCHAR(60), IN WishJob VARCHAR(60), IN WishWorkPlace VARCHAR(60), IN WishPayType TINYINT,
  IN WishPayCurrency TINYINT, IN WishPay VARCHAR(16), IN WishConsult TINYINT, IN EduDesc VARCHAR(4000),
  IN WorkDesc VARCHAR(4000), IN Achievement VARCHAR(4000), IN Appraise VARCHAR(2000))
BEGIN
  INSERT INTO bst_Person_Advance (Perid, Username, WorkYears, WishTrade, WishJob, WishWorkPlace, WishPayType,
    WishPayCurrency, WishPay, WishConsult, EduDesc, WorkDesc, Achievement, Appraise, Flag, UpdateDate)
  VALUES (Perid, Username, WorkYears, WishTrade, WishJob, WishWorkPlace, WishPayType,
    WishPayCurrency, WishPay, WishConsult, EduDesc, WorkDesc, Achievement, Appraise, 0, NOW());
  SET Advid = LAST_INSERT_ID();
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Advance_Update $$
CREATE PROCEDURE bsp_Person_Advance_Update(IN Advid INT, IN Perid INT, IN Username VARCHAR(30), IN WorkYears SMALLINT,
  IN WishTrade VARCHAR(60), IN WishJob VARCHAR(60), IN WishWorkPlace VARCHAR(60), IN WishPayType TINYINT,
  IN WishPayCurrency TINYINT, IN WishPay VARCHAR(16), IN WishConsult TINYINT, IN EduDesc VARCHAR(4000),
  IN WorkDesc VARCHAR(4000), IN Achievement VARCHAR(4000), IN Appraise VARCHAR(2000), IN Flag TINYINT)
BEGIN
  UPDATE bst_Person_Advance d SET d.WorkYears = WorkYears, d.WishTrade = WishTrade, d.WishJob = WishJob,
    d.WishWorkPlace = WishWorkPlace, d.WishPayType = WishPayType, d.WishPayCurrency = WishPayCurrency,
    d.WishPay = WishPay, d.WishConsult = WishConsult, d.EduDesc = EduDesc, d.WorkDesc = WorkDesc,
    d.Achievement = Achievement, d.Appraise = Appraise, d.Flag = Flag, d.UpdateDate = NOW()
  WHERE d.Advid = Advid AND d.Perid = Perid AND d.Username = Username;
END $$

-- Person_List / Person_Search read 3 Sex, 4 Degree, 5 WorkYears, 6 WishJob, 7 WishWorkPlace.
DROP PROCEDURE IF EXISTS bsp_Person_Advance_New $$
CREATE PROCEDURE bsp_Person_Advance_New(IN Subid INT)
BEGIN
  SELECT d.Advid, a.Perid, b.Realname, b.Sex, b.Degree, d.WorkYears, d.WishJob, d.WishWorkPlace, d.WishTrade, d.UpdateDate
  FROM bst_Person_Advance d INNER JOIN bst_Person_Account a ON d.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON d.Perid = b.Perid
  WHERE d.Flag = 1 AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid) ORDER BY d.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Advance_Search $$
CREATE PROCEDURE bsp_Person_Advance_Search(IN Trade INT, IN WorkPlace INT, IN PublishDate INT, IN `Key` VARCHAR(200),
  IN Subid INT)
BEGIN
  SELECT d.Advid, a.Perid, b.Realname, b.Sex, b.Degree, d.WorkYears, d.WishJob, d.WishWorkPlace, d.WishTrade, d.UpdateDate
  FROM bst_Person_Advance d INNER JOIN bst_Person_Account a ON d.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON d.Perid = b.Perid
  WHERE d.Flag = 1 AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(Trade, 0) = 0 OR d.WishTrade LIKE CONCAT('%', Trade, '%'))
    AND (IFNULL(WorkPlace, 0) = 0 OR d.WishWorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), d.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR d.WorkDesc LIKE CONCAT('%', `Key`, '%') OR d.EduDesc LIKE CONCAT('%', `Key`, '%')
      OR d.Achievement LIKE CONCAT('%', `Key`, '%'))
  ORDER BY d.UpdateDate DESC;
END $$

-- Person_Detail reads 4 Sex, 5 Marriage, 11..14 places, 15 Degree, 17..19 contact values,
-- 20..22 contact kinds, 26/27 photo, 29..40 the application; the HTML page builder reads it by name.
DROP PROCEDURE IF EXISTS bsp_Person_Advance_Detail $$
CREATE PROCEDURE bsp_Person_Advance_Detail(IN Advid INT)
BEGIN
  SELECT d.Advid, a.Perid, a.Username, b.Realname, b.Sex, b.Marriage, b.BirthDate, b.Stature, b.Nation, b.Polity,
    b.Country, b.WorkPlaceArea, b.WorkPlaceCity, b.HomePlaceArea, b.HomePlaceCity, b.Degree, b.Graduate,
    b.Contactway1, b.Contactway2, b.Contactway3, b.Contact1, b.Contact2, b.Contact3, b.PostCode, b.Address, a.Email,
    b.PhotoUrl, b.PhotoKeep, a.Subid, d.WorkYears, d.WishTrade, d.WishJob, d.WishWorkPlace, d.WishPayType,
    d.WishPayCurrency, d.WishPay, d.WishConsult, d.EduDesc, d.WorkDesc, d.Achievement, d.Appraise, d.Flag, d.UpdateDate
  FROM bst_Person_Advance d INNER JOIN bst_Person_Account a ON d.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON d.Perid = b.Perid
  WHERE d.Advid = Advid;
END $$

-- Showme_List reads 2 CurrentJobType, 3 CurrentJob, 5 Sex, 6 Degree (the home page's own SQL).
DROP PROCEDURE IF EXISTS bsp_Person_Showme_New $$
CREATE PROCEDURE bsp_Person_Showme_New(IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.CurrentJobType, r.CurrentJob, b.Realname, b.Sex, b.Degree, b.ShowmeDate, r.WishJob,
    r.WorkYears, b.ShowmeEndDate
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON r.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON r.Perid = b.Perid
  WHERE r.Flag = 1 AND r.VisitState = 1 AND r.cnResume = 1 AND b.ShowmeFlag = 1 AND DATEDIFF(NOW(), b.ShowmeEndDate) <= 0
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
  ORDER BY b.ShowmeDate DESC, r.Resid DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Showme_Search $$
CREATE PROCEDURE bsp_Person_Showme_Search(IN Trade INT, IN PublishDate INT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, r.CurrentJobType, r.CurrentJob, b.Realname, b.Sex, b.Degree, b.ShowmeDate, r.WishJob,
    r.WorkYears, b.ShowmeEndDate
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON r.Perid = a.Perid
    INNER JOIN bst_Person_Basic b ON r.Perid = b.Perid
  WHERE r.Flag = 1 AND r.VisitState = 1 AND r.cnResume = 1 AND b.ShowmeFlag = 1 AND DATEDIFF(NOW(), b.ShowmeEndDate) <= 0
    AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND (IFNULL(Trade, 0) = 0 OR r.CurrentTrade = Trade OR r.WishTrade LIKE CONCAT('%', Trade, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), b.ShowmeDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR b.Realname LIKE CONCAT('%', `Key`, '%') OR r.ResumeName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY b.ShowmeDate DESC, r.Resid DESC;
END $$

-- ---------------------------------------------------------------- Person part-time offers
DROP PROCEDURE IF EXISTS bsp_Person_Plurality_Add $$
CREATE PROCEDURE bsp_Person_Plurality_Add(OUT Pluid INT, IN Perid INT, IN Username VARCHAR(30), IN JobName VARCHAR(200),
  IN WorkPlace VARCHAR(20), IN MyDesc VARCHAR(2000), IN Treatment VARCHAR(100), IN JobType INT,
  IN ValidityDays DECIMAL(18,2), IN JobProperty CHAR(1), IN Linkman VARCHAR(60), IN Phone VARCHAR(30),
  IN Email VARCHAR(100), IN Flag CHAR(1))
BEGIN
  INSERT INTO bst_Person_Plurality (Perid, Username, JobName, WorkPlace, MyDesc, Treatment, JobType, ValidityDays,
    JobProperty, Linkman, Phone, Email, Flag, VisitNum, CreateDate, UpdateDate)
  VALUES (Perid, Username, JobName, WorkPlace, MyDesc, Treatment, JobType, ValidityDays,
    JobProperty, Linkman, Phone, Email, Flag, 0, NOW(), NOW());
  SET Pluid = LAST_INSERT_ID();
END $$

-- Per_Plurality_Manage reads 4 ValidityDays, 6 Flag, 7 CreateDate.
DROP PROCEDURE IF EXISTS bsp_Person_Plurality_List $$
CREATE PROCEDURE bsp_Person_Plurality_List(IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT p.Pluid, p.JobName, p.JobType, p.WorkPlace, p.ValidityDays, p.VisitNum, p.Flag, p.CreateDate, p.UpdateDate
  FROM bst_Person_Plurality p WHERE p.Perid = Perid AND p.Username = Username ORDER BY p.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Plurality_Read $$
CREATE PROCEDURE bsp_Person_Plurality_Read(IN Pluid INT, IN Perid INT, IN Username VARCHAR(30))
BEGIN
  SELECT p.JobType, p.JobProperty, p.ValidityDays, p.WorkPlace, p.JobName, p.Treatment, p.MyDesc, p.Linkman, p.Phone, p.Email,
    p.Pluid, p.Perid, p.Username, p.Flag, p.VisitNum, p.CreateDate, p.UpdateDate
  FROM bst_Person_Plurality p WHERE p.Pluid = Pluid AND p.Perid = Perid AND p.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Plurality_Delete $$
CREATE PROCEDURE bsp_Person_Plurality_Delete(IN Pluid INT, IN Perid INT, IN Username VARCHAR(30))
BEGIN
  DELETE p FROM bst_Person_Plurality p WHERE p.Pluid = Pluid AND p.Perid = Perid AND p.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Plurality_Refresh $$
CREATE PROCEDURE bsp_Person_Plurality_Refresh(IN Pluid INT, IN Perid INT, IN Username VARCHAR(30))
BEGIN
  UPDATE bst_Person_Plurality p SET p.UpdateDate = NOW() WHERE p.Pluid = Pluid AND p.Perid = Perid AND p.Username = Username;
END $$

DROP PROCEDURE IF EXISTS bsp_Person_Plurality_Update $$
CREATE PROCEDURE bsp_Person_Plurality_Update(IN Pluid INT, IN Perid INT, IN Username VARCHAR(30), IN JobName VARCHAR(200),
  IN WorkPlace VARCHAR(20), IN MyDesc VARCHAR(2000), IN Treatment VARCHAR(100), IN JobType INT,
  IN ValidityDays DECIMAL(18,2), IN JobProperty CHAR(1), IN Linkman VARCHAR(60), IN Phone VARCHAR(30),
  IN Email VARCHAR(100))
BEGIN
  UPDATE bst_Person_Plurality p SET p.JobName = JobName, p.WorkPlace = WorkPlace, p.MyDesc = MyDesc,
    p.Treatment = Treatment, p.JobType = JobType, p.ValidityDays = ValidityDays, p.JobProperty = JobProperty,
    p.Linkman = Linkman, p.Phone = Phone, p.Email = Email, p.UpdateDate = NOW()
  WHERE p.Pluid = Pluid AND p.Perid = Perid AND p.Username = Username;
END $$

-- ---------------------------------------------------------------- Job search (persons)
-- Every list reads 0 Jobid, 1 Comid, 5 Property, 6 Employee, 8 WorkPlace, 9 MonthPay, 10 AsTalk,
-- 11 Degree, 12 Mans, 13 JobDesc: the column order of the pages' own job-list SQL. Only published
-- jobs still within their validity days are listed. JobType/WorkPlace match as the pages' LIKE; 1000 (不限) matches any.
DROP PROCEDURE IF EXISTS bsp_Search_Job_Quick $$
CREATE PROCEDURE bsp_Search_Job_Quick(IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade INT, IN PublishDate INT,
  IN KeyClass TINYINT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(JobType, '') IN ('', '1000') OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') IN ('', '1000') OR j.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), j.CreateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR (KeyClass = 2 AND c.CompanyName LIKE CONCAT('%', `Key`, '%'))
      OR (IFNULL(KeyClass, 1) <> 2 AND j.JobName LIKE CONCAT('%', `Key`, '%')))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_Advance $$
CREATE PROCEDURE bsp_Search_Job_Advance(IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade INT,
  IN JobProperty INT, IN Degree INT, IN WorkYears INT, IN Sex INT, IN MinAge INT, IN MaxAge INT, IN MonthPay INT,
  IN PublishDate INT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(JobType, '') IN ('', '1000') OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') IN ('', '1000') OR j.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
    AND (IFNULL(JobProperty, 0) = 0 OR j.JobProperty = JobProperty)
    AND (IFNULL(Degree, 0) = 0 OR j.Degree = Degree)
    AND (IFNULL(WorkYears, 0) = 0 OR j.WorkYears = WorkYears)
    AND (IFNULL(Sex, 0) = 0 OR j.Sex = Sex)
    AND (IFNULL(MinAge, 0) = 0 OR j.MinAge = MinAge)
    AND (IFNULL(MaxAge, 0) = 0 OR j.MaxAge = MaxAge)
    AND (IFNULL(MonthPay, 0) = 0 OR j.MonthPay = MonthPay)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), j.CreateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR j.JobName LIKE CONCAT('%', `Key`, '%') OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_JobType $$
CREATE PROCEDURE bsp_Search_Job_JobType(IN JobType VARCHAR(60), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(JobType, '') = '' OR j.JobType LIKE CONCAT('%', JobType, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_Trade $$
CREATE PROCEDURE bsp_Search_Job_Trade(IN Trade INT, IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_Place $$
CREATE PROCEDURE bsp_Search_Job_Place(IN WorkPlace VARCHAR(60), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(WorkPlace, '') = '' OR j.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_Key $$
CREATE PROCEDURE bsp_Search_Job_Key(IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(`Key`, '') = '' OR j.JobName LIKE CONCAT('%', `Key`, '%') OR j.JobDesc LIKE CONCAT('%', `Key`, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_JobTypeTrade $$
CREATE PROCEDURE bsp_Search_Job_JobTypeTrade(IN JobType VARCHAR(60), IN Trade INT, IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(JobType, '') = '' OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_PublishDate $$
CREATE PROCEDURE bsp_Search_Job_PublishDate(IN PublishDate INT, IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), j.CreateDate) < PublishDate)
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_CompanyName $$
CREATE PROCEDURE bsp_Search_Job_CompanyName(IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND (IFNULL(`Key`, '') = '' OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

-- Campus job search: graduate jobs, marked with WorkYears below 0 (students -2, graduates -1);
-- the search form's job type and place 1000 are its "不限" entries.
DROP PROCEDURE IF EXISTS bsp_Search_Job_CampusNew $$
CREATE PROCEDURE bsp_Search_Job_CampusNew(IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND j.WorkYears < 0
  ORDER BY j.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_CampusSearch $$
CREATE PROCEDURE bsp_Search_Job_CampusSearch(IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade INT,
  IN PublishDate INT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, c.Trade, c.Property, c.Employee, j.JobName, j.WorkPlace,
    j.MonthPay, j.AsTalk, j.Degree, j.Mans, j.JobDesc, j.TopFlag, j.TopDate, j.TopDays, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
    AND j.WorkYears < 0
    AND (IFNULL(JobType, '') IN ('', '1000') OR j.JobType LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') IN ('', '1000') OR j.WorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Trade, 0) = 0 OR c.Trade = Trade)
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), j.CreateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR j.JobName LIKE CONCAT('%', `Key`, '%') OR c.CompanyName LIKE CONCAT('%', `Key`, '%'))
  ORDER BY j.UpdateDate DESC;
END $$

-- Short lists: HotNew / BestNew read 2 JobName, 3 CreateDate; Urgent reads 5 WorkPlace, 6 MonthPay, 7 AsTalk.
DROP PROCEDURE IF EXISTS bsp_Search_Job_HotNew $$
CREATE PROCEDURE bsp_Search_Job_HotNew(IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, j.CreateDate, c.CompanyName, j.UpdateDate, j.JobName AS HotJobName
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND j.HotFlag = 1
    AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
  ORDER BY j.UpdateDate DESC LIMIT 20;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_BestNew $$
CREATE PROCEDURE bsp_Search_Job_BestNew(IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, j.JobName, j.CreateDate, c.CompanyName, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND j.BestFlag = 1
    AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
  ORDER BY j.UpdateDate DESC LIMIT 20;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Job_Urgent $$
CREATE PROCEDURE bsp_Search_Job_Urgent(IN Subid INT)
BEGIN
  SELECT j.Jobid, j.Comid, c.Username, c.CompanyName, j.JobName, j.WorkPlace, j.MonthPay, j.AsTalk, j.CreateDate, j.UpdateDate
  FROM bst_Company_Job j INNER JOIN bst_Company_Account c ON c.Comid = j.Comid
  WHERE j.JobFlag = 1 AND DATEDIFF(NOW(), j.CreateDate) <= j.ValidityDays AND j.BestFlag = 1
    AND (IFNULL(Subid, 0) = 0 OR c.Subid = Subid)
  ORDER BY j.UpdateDate DESC;
END $$

-- ---------------------------------------------------------------- Resume search (companies)
-- The lists read 3 Sex, 4 Degree, 5 CurrentJobType, 6 WorkPlaceArea, 7 CurrentJob, 8 WorkPlaceCity,
-- 9 WorkYears, 10/11 photo, 12..14 video. Approved resumes open to companies (VisitState 1 or 2),
-- not hidden from the searching company by the person's filter.
DROP PROCEDURE IF EXISTS bsp_Search_Resume_Quick $$
CREATE PROCEDURE bsp_Search_Resume_Quick(IN Comid INT, IN JobType VARCHAR(60), IN WorkPlace VARCHAR(60), IN Trade VARCHAR(60),
  IN PublishDate INT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, b.Realname, b.Sex, b.Degree, r.CurrentJobType, r.CurrentJob, b.WorkPlaceArea, b.WorkPlaceCity,
    r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, b.VideoDate, b.VideoDays, r.UpdateDate, r.ResumeName,
    r.WishTrade, r.WishJob, r.WishWorkPlace, r.cnResume, r.enResume
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON a.Perid = r.Perid INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
  WHERE r.Flag = 1 AND r.VisitState IN (1, 2) AND (r.cnResume = 1 OR r.enResume = 1) AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND NOT EXISTS (SELECT 1 FROM bst_Person_Filter f WHERE f.Perid = r.Perid AND f.Comid = Comid)
    AND (IFNULL(JobType, '') = '' OR r.WishJob LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WorkPlace, '') = '' OR r.WishWorkPlace LIKE CONCAT('%', WorkPlace, '%'))
    AND (IFNULL(Trade, '') IN ('', '0') OR r.WishTrade LIKE CONCAT('%', Trade, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), r.UpdateDate) < PublishDate)
    AND (IFNULL(`Key`, '') = '' OR r.ResumeName LIKE CONCAT('%', `Key`, '%') OR r.SkillDesc LIKE CONCAT('%', `Key`, '%')
      OR r.Appraise LIKE CONCAT('%', `Key`, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Resume_JobType $$
CREATE PROCEDURE bsp_Search_Resume_JobType(IN Comid INT, IN JobType VARCHAR(60), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, b.Realname, b.Sex, b.Degree, r.CurrentJobType, r.CurrentJob, b.WorkPlaceArea, b.WorkPlaceCity,
    r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, b.VideoDate, b.VideoDays, r.UpdateDate, r.ResumeName,
    r.WishTrade, r.WishJob, r.WishWorkPlace, r.cnResume, r.enResume
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON a.Perid = r.Perid INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
  WHERE r.Flag = 1 AND r.VisitState IN (1, 2) AND (r.cnResume = 1 OR r.enResume = 1) AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND NOT EXISTS (SELECT 1 FROM bst_Person_Filter f WHERE f.Perid = r.Perid AND f.Comid = Comid)
    AND (IFNULL(JobType, '') = '' OR r.WishJob LIKE CONCAT('%', JobType, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Resume_Trade $$
CREATE PROCEDURE bsp_Search_Resume_Trade(IN Comid INT, IN Trade VARCHAR(60), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, b.Realname, b.Sex, b.Degree, r.CurrentJobType, r.CurrentJob, b.WorkPlaceArea, b.WorkPlaceCity,
    r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, b.VideoDate, b.VideoDays, r.UpdateDate, r.ResumeName,
    r.WishTrade, r.WishJob, r.WishWorkPlace, r.cnResume, r.enResume
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON a.Perid = r.Perid INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
  WHERE r.Flag = 1 AND r.VisitState IN (1, 2) AND (r.cnResume = 1 OR r.enResume = 1) AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND NOT EXISTS (SELECT 1 FROM bst_Person_Filter f WHERE f.Perid = r.Perid AND f.Comid = Comid)
    AND (IFNULL(Trade, '') IN ('', '0') OR r.WishTrade LIKE CONCAT('%', Trade, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

DROP PROCEDURE IF EXISTS bsp_Search_Resume_Place $$
CREATE PROCEDURE bsp_Search_Resume_Place(IN Comid INT, IN WorkPlace VARCHAR(60), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, b.Realname, b.Sex, b.Degree, r.CurrentJobType, r.CurrentJob, b.WorkPlaceArea, b.WorkPlaceCity,
    r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, b.VideoDate, b.VideoDays, r.UpdateDate, r.ResumeName,
    r.WishTrade, r.WishJob, r.WishWorkPlace, r.cnResume, r.enResume
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON a.Perid = r.Perid INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
  WHERE r.Flag = 1 AND r.VisitState IN (1, 2) AND (r.cnResume = 1 OR r.enResume = 1) AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND NOT EXISTS (SELECT 1 FROM bst_Person_Filter f WHERE f.Perid = r.Perid AND f.Comid = Comid)
    AND (IFNULL(WorkPlace, '') = '' OR r.WishWorkPlace LIKE CONCAT('%', WorkPlace, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

-- Sex: 1 male, 2 female (Basic.Sex is a bit, true for male); ages from the birth date; WorkPlace
-- the current place ("province" or "province-city"); EnResume 1 asks for English resumes.
DROP PROCEDURE IF EXISTS bsp_Search_Resume_Advance $$
CREATE PROCEDURE bsp_Search_Resume_Advance(IN Comid INT, IN JobType VARCHAR(60), IN WishWorkPlace VARCHAR(60),
  IN Trade VARCHAR(60), IN JobProperty INT, IN Degree INT, IN WorkYears INT, IN Sex INT, IN MinAge INT, IN MaxAge INT,
  IN WorkPlace VARCHAR(60), IN PublishDate INT, IN EnResume INT, IN `Key` VARCHAR(200), IN Subid INT)
BEGIN
  SELECT r.Resid, r.Perid, b.Realname, b.Sex, b.Degree, r.CurrentJobType, r.CurrentJob, b.WorkPlaceArea, b.WorkPlaceCity,
    r.WorkYears, b.PhotoUrl, b.PhotoKeep, b.VideoFlag, b.VideoDate, b.VideoDays, r.UpdateDate, r.ResumeName,
    r.WishTrade, r.WishJob, r.WishWorkPlace, r.cnResume, r.enResume
  FROM bst_Person_Resume r INNER JOIN bst_Person_Account a ON a.Perid = r.Perid INNER JOIN bst_Person_Basic b ON b.Perid = r.Perid
  WHERE r.Flag = 1 AND r.VisitState IN (1, 2) AND (r.cnResume = 1 OR r.enResume = 1) AND (IFNULL(Subid, 0) = 0 OR a.Subid = Subid)
    AND NOT EXISTS (SELECT 1 FROM bst_Person_Filter f WHERE f.Perid = r.Perid AND f.Comid = Comid)
    AND (IFNULL(JobType, '') = '' OR r.WishJob LIKE CONCAT('%', JobType, '%'))
    AND (IFNULL(WishWorkPlace, '') = '' OR r.WishWorkPlace LIKE CONCAT('%', WishWorkPlace, '%'))
    AND (IFNULL(Trade, '') IN ('', '0') OR r.WishTrade LIKE CONCAT('%', Trade, '%'))
    AND (IFNULL(JobProperty, 0) = 0 OR r.WishJobProperty = JobProperty)
    AND (IFNULL(Degree, 0) = 0 OR b.Degree = Degree)
    AND (IFNULL(WorkYears, 0) = 0 OR r.WorkYears >= WorkYears)
    AND (IFNULL(Sex, 0) = 0 OR b.Sex = (Sex = 1))
    AND (IFNULL(MinAge, 0) = 0 OR TIMESTAMPDIFF(YEAR, b.BirthDate, NOW()) >= MinAge)
    AND (IFNULL(MaxAge, 0) = 0 OR TIMESTAMPDIFF(YEAR, b.BirthDate, NOW()) <= MaxAge)
    AND (IFNULL(WorkPlace, '') = '' OR CONCAT(b.WorkPlaceArea, '-', b.WorkPlaceCity) LIKE CONCAT(WorkPlace, '%'))
    AND (IFNULL(PublishDate, 0) = 0 OR DATEDIFF(NOW(), r.UpdateDate) < PublishDate)
    AND (IFNULL(EnResume, 0) = 0 OR r.enResume = 1)
    AND (IFNULL(`Key`, '') = '' OR r.ResumeName LIKE CONCAT('%', `Key`, '%') OR r.SkillDesc LIKE CONCAT('%', `Key`, '%')
      OR r.Appraise LIKE CONCAT('%', `Key`, '%'))
  ORDER BY r.UpdateDate DESC;
END $$

DELIMITER ;
