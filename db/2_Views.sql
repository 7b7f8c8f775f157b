-- Views bsv_*: the joined lists and detail rows that pages read by name; the brivonor_* names some pages use for the bst_* tables (MariaDB).
CREATE VIEW bsv_Company_Browse_JobDetail AS
SELECT j.Jobid, j.Comid, a.Username, a.Subid, a.CompanyName, a.Trade, a.Property, a.Employee, a.LocusArea, a.LocusCity,
  a.UserLevel, a.UserSetting, a.BeginDate, a.EndDate, a.Templateid,
  j.JobName, j.JobProperty, j.JobNo, j.Department, j.Mans, j.ValidityDays, j.JobType, j.WorkPlace, j.JobDesc, j.MonthPay,
  j.Astalk, j.OtherPay, j.ResumeLang, j.Degree, j.WorkYears, j.Sex, j.MinAge, j.MaxAge, j.LanguageSign, j.LanguageLevel,
  j.Linkman, j.Phone, j.PhoneKeep, j.Fax, j.Email, j.EmailKeep, j.TestAddress, j.PostCode, j.Address, j.AcceptMail, j.AutoReply,
  j.JobFlag, j.BestFlag, j.HotFlag, j.TopFlag, j.TopDate, j.TopDays, j.VisitNum, j.CreateDate, j.UpdateDate
FROM bst_Company_Job j INNER JOIN bst_Company_Account a ON j.Comid = a.Comid;

CREATE VIEW bsv_Company_ResumeAccept_List AS
SELECT r.Mid, r.Comid, r.Username, r.Jobid, r.Perid, r.Resid, r.LetterDesc, r.VisitSign, r.ApplyDate, r.ApplyClick,
  r.ResumeLanguage, r.UpdateDate, b.RealName, j.JobName
FROM bst_Company_ResumeAccept r
  LEFT JOIN bst_Person_Basic b ON r.Perid = b.Perid
  LEFT JOIN bst_Company_Job j ON r.Jobid = j.Jobid;

CREATE VIEW bsv_Person_Browse_Resume AS
SELECT r.Perid, r.Resid, r.Username, b.RealName, r.ResumeName, r.Flag, r.VisitState, r.cnResume, r.TemplateID,
  r.StateBasic, r.StateWishJob, r.StateAppraise, r.StateEducate, r.StateWork, r.StateLanguage, r.StateTrain, r.StateSkill,
  r.StateIt, r.StateItem, r.StateCert, r.StateAddons, r.SkillKeep, r.UpdateDate
FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON r.Perid = b.Perid;

CREATE VIEW bsv_Person_Browse_EnResume AS
SELECT r.Perid, r.Resid, r.Username, b.EnRealName, r.ResumeName, r.Flag, r.VisitState, r.enResume, r.TemplateID,
  r.EnStateBasic, r.EnStateWishJob, r.EnStateAppraise, r.EnStateEducate, r.EnStateWork, r.EnStateLanguage, r.EnStateTrain,
  r.EnStateSkill, r.EnStateIt, r.EnStateItem, r.EnStateCert, r.EnStateAddons, r.EnSkillKeep, r.UpdateDate
FROM bst_Person_Resume r INNER JOIN bst_Person_Basic b ON r.Perid = b.Perid;

CREATE VIEW bsv_Person_Interview_List AS
SELECT i.Mid, i.Perid, i.Username, i.Resid, i.Comid, a.CompanyName, i.Jobid, j.JobName, i.InterviewDate, i.ChatAddr,
  i.ChatPhone, i.ChatDesc, i.VisitSign, i.UpdateDate
FROM bst_Person_Interview i
  LEFT JOIN bst_Company_Account a ON i.Comid = a.Comid
  LEFT JOIN bst_Company_Job j ON i.Jobid = j.Jobid;

CREATE VIEW bsv_Person_Resume_SearchList AS
SELECT r.Perid, r.Resid, a.Username, a.Subid, b.RealName, b.Sex, b.BirthDate, b.Degree, b.WorkPlaceArea, b.WorkPlaceCity,
  r.CurrentTrade, r.CurrentJobType, r.CurrentJob, t.cnJobName, r.WorkYears, r.WishJobProperty, r.WishTrade, r.WishJob,
  r.WishWorkPlace, r.Appraise, r.SkillDesc, r.Flag, r.VisitState, r.cnResume, r.enResume, r.CreateDate, r.UpdateDate
FROM bst_Person_Resume r
  INNER JOIN bst_Person_Account a ON r.Perid = a.Perid
  INNER JOIN bst_Person_Basic b ON r.Perid = b.Perid
  LEFT JOIN bst_System_JobType t ON r.CurrentJob = t.Jid;

CREATE VIEW bsv_Campus_Browse_InfoDetail AS
SELECT i.Mid, i.Camid, a.Username, a.SchoolName, a.Subid, i.Title, i.TitleColor, i.Content, i.PictureUrl, i.Flag,
  i.Commend, i.UpdateDate
FROM bst_Campus_Information i INNER JOIN bst_Campus_Account a ON i.Camid = a.Camid;

CREATE VIEW bsv_Campus_Browse_StudentDetail AS
SELECT s.Mid, s.Camid, a.Username, a.SchoolName, a.Subid, s.Realname, s.Sex, s.BirthDate, s.Graduate, s.Degree,
  s.Specialty, s.Marriage, s.HomeArea, s.HomeCity, s.PhotoUrl, s.WishJob, s.WishWorkPlace, s.WishPay, s.OnJobDate,
  s.GradeDesc, s.WorkDesc, s.SkillDesc, s.CertDesc, s.Memo, s.Phone, s.Email, s.Mt, s.Postcode, s.Address, s.Flag,
  s.Commend, s.UpdateDate
FROM bst_Campus_Student s INNER JOIN bst_Campus_Account a ON s.Camid = a.Camid;

CREATE VIEW bsv_Train_Browse_LessonDetail AS
SELECT l.Mid, l.Traid, a.Username, a.TrainName, a.Subid, l.LessonName, l.Property, l.BeginDate, l.EndDate, l.PictureUrl,
  l.LocusPlace, l.Address, l.Price, l.Objects, l.Cause, l.Content, l.Memo, l.Numbers, l.Languages, l.Teacher, l.Linkman,
  l.Phone, l.Email, l.Flag, l.Comment, l.UpdateDate
FROM bst_Train_Lesson l INNER JOIN bst_Train_Account a ON l.Traid = a.Traid;

CREATE VIEW bsv_Train_Browse_TeacherDetail AS
SELECT t.Mid, t.Traid, a.Username, a.TrainName, a.Subid, t.RealName, t.Lessons, t.ResumeDesc, t.PhotoUrl, t.Phone,
  t.Email, t.Flag, t.Comment, t.UpdateDate
FROM bst_Train_Teacher t INNER JOIN bst_Train_Account a ON t.Traid = a.Traid;

CREATE VIEW bsv_Train_Browse_DownloadDetail AS
SELECT d.Mid, d.Traid, a.Username, a.TrainName, a.Subid, d.Title, d.Content, d.Filename, d.Flag, d.Commend, d.UpdateDate
FROM bst_Train_Download d INNER JOIN bst_Train_Account a ON d.Traid = a.Traid;

CREATE VIEW bsv_Video_Room_List AS
SELECT v.Mid, v.Comid, v.Username, a.Subid, a.CompanyName, v.Jobid, j.JobName, v.Type, v.Typeid, v.RoomName, v.Password,
  v.BeginTime, v.EndTime, v.Flag, v.UpdateDate
FROM bst_Video_Room v
  INNER JOIN bst_Company_Account a ON v.Comid = a.Comid
  LEFT JOIN bst_Company_Job j ON v.Jobid = j.Jobid;

CREATE VIEW brivonor_Company_Account AS SELECT * FROM bst_Company_Account;
CREATE VIEW brivonor_Company_Service AS SELECT * FROM bst_Company_Service;
CREATE VIEW brivonor_Other_FriendLink AS SELECT * FROM bst_Other_FriendLink;
CREATE VIEW brivonor_Train_Account AS SELECT * FROM bst_Train_Account;
CREATE VIEW brivonor_Train_Action AS SELECT * FROM bst_Train_Action;
CREATE VIEW brivonor_Train_Apply AS SELECT * FROM bst_Train_Apply;
CREATE VIEW brivonor_Train_Download AS SELECT * FROM bst_Train_Download;
CREATE VIEW brivonor_Train_Lesson AS SELECT * FROM bst_Train_Lesson;
CREATE VIEW brivonor_Train_Teacher AS SELECT * FROM bst_Train_Teacher;
