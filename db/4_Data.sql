-- Reference data: site parameters for the main site (Subid 0) and city site 1 (city1.localhost), categories, service levels, about texts, ads, links.
-- Back office (WebOffices/Login.aspx): admin / admin888; city back office (c_WOffices/Login.aspx, site 1): admin / admin888. Stored as FormsAuthentication's MD5 (upper-case hex).
SET SESSION sql_mode = 'NO_AUTO_VALUE_ON_ZERO,NO_ENGINE_SUBSTITUTION';

INSERT INTO bst_System_Parameter (Subid, WebName, WebState, CloseInfo, WebDomain, WebTitle, CopyRight, WebUrl, Phone, Email, Msn, Fax, Address, PostCode, IcpCode,
  MailFrom, MailSmtp, MailUsername, MailPassword, MailRegister, CompanyContact, Payid, Paykey, FmsServer, VideoRecordPath, VideoRoomPath, MetaKeyword, MetaDesc, BbsFlag) VALUES
(0, '人才网', 1, '网站维护中，请稍后访问。', 'localhost', '人才网 - 招聘求职', '人才网 版权所有', 'http://localhost:8080/', '010-12345678', 'webmaster@localhost', '', '010-12345679',
  '北京市海淀区', '100080', '', 'webmaster@localhost', '127.0.0.1', '', '', 1, 1, '1001', 'testpaykey', '127.0.0.1', '/tmp/fms/record/', '/tmp/fms/room/',
  '人才网,招聘,求职,简历', '人才网：招聘求职、简历、培训与校园招聘', 0),
(1, '城市一人才网', 1, '网站维护中，请稍后访问。', 'city1.localhost', '城市一人才网 - 招聘求职', '人才网 版权所有', 'http://city1.localhost:8080/', '021-12345678', 'city1@localhost', '', '021-12345679',
  '上海市浦东新区', '200120', '', 'city1@localhost', '127.0.0.1', '', '', 1, 1, '1001', 'testpaykey', '127.0.0.1', '/tmp/fms/record/', '/tmp/fms/room/',
  '城市一,人才网,招聘,求职', '城市一人才网：本地招聘求职', 0);

INSERT INTO bst_System_Subweb (Webid, cnName, enName, Flag, SupperName, Password, DomainName, Orderid, LogoUrl) VALUES
(1, '城市一', 'City One', 1, 'admin', '7FEF6171469E80D32C0559F88B377245', 'city1.localhost', 1, '');

INSERT INTO bst_System_About (Subid, AboutUs, Statement, Service, Contact, Headhunt_Intro, Headhunt_Flow, Headhunt_Fee) VALUES
(0, '人才网是面向企业与求职者的招聘求职平台。', '本站发布的招聘与求职信息由用户自行提供，请注意甄别。', '本站为企业提供职位发布、简历查询等服务，为个人提供简历发布与职位搜索。', '电话：010-12345678　邮箱：webmaster@localhost',
  '猎头服务为企业寻访中高级人才。', '提交委托、需求分析、人才寻访、面试推荐、录用跟踪。', '猎头服务费按候选人年薪的一定比例收取。'),
(1, '城市一人才网是本地的招聘求职平台。', '本站发布的招聘与求职信息由用户自行提供，请注意甄别。', '本站为本地企业与求职者提供招聘求职服务。', '电话：021-12345678　邮箱：city1@localhost',
  '猎头服务为企业寻访中高级人才。', '提交委托、需求分析、人才寻访、面试推荐、录用跟踪。', '猎头服务费按候选人年薪的一定比例收取。');

INSERT INTO bst_System_Place (Pid, cnPlaceName, enPlaceName, Parentid, Orderid) VALUES
(1000, '不限', 'Any', 0, 0),
(1001, '北京', 'Beijing', 0, 1), (1002, '上海', 'Shanghai', 0, 2), (1003, '广东', 'Guangdong', 0, 3), (1004, '江苏', 'Jiangsu', 0, 4), (1005, '浙江', 'Zhejiang', 0, 5),
(1101, '海淀区', 'Haidian', 1001, 1), (1102, '朝阳区', 'Chaoyang', 1001, 2),
(1201, '浦东新区', 'Pudong', 1002, 1), (1202, '徐汇区', 'Xuhui', 1002, 2),
(1301, '广州', 'Guangzhou', 1003, 1), (1302, '深圳', 'Shenzhen', 1003, 2),
(1401, '南京', 'Nanjing', 1004, 1), (1402, '苏州', 'Suzhou', 1004, 2),
(1501, '杭州', 'Hangzhou', 1005, 1), (1502, '宁波', 'Ningbo', 1005, 2);

INSERT INTO bst_System_JobType (Jid, cnJobName, enJobName, Parentid, Orderid) VALUES
(1000, '不限', 'Any', 0, 0),
(1001, '计算机/互联网', 'IT/Internet', 0, 1), (1002, '销售/市场', 'Sales/Marketing', 0, 2), (1003, '财务/会计', 'Finance/Accounting', 0, 3), (1004, '行政/人事', 'Administration/HR', 0, 4),
(1101, '软件工程师', 'Software Engineer', 1001, 1), (1102, '网页设计', 'Web Designer', 1001, 2),
(1201, '销售代表', 'Sales Representative', 1002, 1), (1202, '市场专员', 'Marketing Specialist', 1002, 2),
(1301, '会计', 'Accountant', 1003, 1), (1302, '出纳', 'Cashier', 1003, 2),
(1401, '行政专员', 'Administrative Assistant', 1004, 1), (1402, '人事专员', 'HR Specialist', 1004, 2);

INSERT INTO bst_System_Trade (Tid, cnName, enName, Orderid) VALUES
(1, '计算机软件', 'Computer Software', 1), (2, '互联网/电子商务', 'Internet/E-commerce', 2), (3, '金融/银行', 'Finance/Banking', 3),
(4, '制造业', 'Manufacturing', 4), (5, '教育/培训', 'Education/Training', 5), (6, '贸易/零售', 'Trade/Retail', 6);

INSERT INTO bst_System_Degree (Mid, cnName, enName, Orderid) VALUES
(1, '初中', 'Junior High School', 1), (2, '高中', 'High School', 2), (3, '中专', 'Secondary Technical School', 3), (4, '大专', 'Junior College', 4),
(5, '本科', 'Bachelor', 5), (6, '硕士', 'Master', 6), (7, '博士', 'Doctor', 7);

INSERT INTO bst_System_Language (Lid, cnName, enName, Orderid) VALUES
(1, '英语', 'English', 1), (2, '日语', 'Japanese', 2), (3, '法语', 'French', 3), (4, '德语', 'German', 4), (5, '普通话', 'Mandarin', 5), (6, '粤语', 'Cantonese', 6);

INSERT INTO bst_System_ItSkill (Mid, cnName, enName, Parentid, Orderid) VALUES
(1, '操作系统', 'Operating Systems', 0, 1), (2, '编程语言', 'Programming Languages', 0, 2), (3, '数据库', 'Databases', 0, 3),
(101, 'Windows', 'Windows', 1, 1), (102, 'Linux', 'Linux', 1, 2),
(201, 'C#', 'C#', 2, 1), (202, 'Java', 'Java', 2, 2),
(301, 'SQL Server', 'SQL Server', 3, 1), (302, 'MySQL', 'MySQL', 3, 2);

INSERT INTO bst_System_Certificate (Mid, cnName, enName, Parentid, Orderid) VALUES
(1, '外语', 'Foreign Language', 0, 1), (2, '计算机', 'Computer', 0, 2), (3, '财会', 'Accounting', 0, 3),
(101, '大学英语四级', 'CET-4', 1, 1), (102, '大学英语六级', 'CET-6', 1, 2),
(201, '全国计算机等级考试', 'NCRE', 2, 1), (202, '软件设计师', 'Software Designer', 2, 2),
(301, '会计从业资格证', 'Accounting Qualification', 3, 1), (302, '注册会计师', 'CPA', 3, 2);

INSERT INTO bst_System_Nation (Mid, cnName, enName, Orderid) VALUES
(1, '汉族', 'Han', 1), (2, '回族', 'Hui', 2), (3, '满族', 'Manchu', 3), (4, '蒙古族', 'Mongol', 4), (5, '壮族', 'Zhuang', 5), (6, '其他', 'Other', 6);

INSERT INTO bst_System_Contactway (Mid, cnName, enName, Orderid) VALUES
(1, '手机', 'Mobile', 1), (2, '固定电话', 'Telephone', 2), (3, 'QQ', 'QQ', 3), (4, 'MSN', 'MSN', 4);

INSERT INTO bst_System_Specialty (Mid, cnName, enName, Orderid) VALUES
(1, '计算机科学与技术', 'Computer Science', 1), (2, '电子信息工程', 'Electronic Information Engineering', 2), (3, '会计学', 'Accounting', 3),
(4, '市场营销', 'Marketing', 4), (5, '汉语言文学', 'Chinese Language and Literature', 5);

INSERT INTO bst_System_Plurality (Mid, cnName, enName, Orderid) VALUES
(1, '家教', 'Tutor', 1), (2, '促销', 'Promotion', 2), (3, '翻译', 'Translation', 3), (4, '设计', 'Design', 4);

INSERT INTO bst_Security_Group (Mid, GroupName, Setting, UpdateDate) VALUES
(1, '超级管理员', '0100,0101,0102,0103,0104,0105,0106,0107,0108,0109,0200,0201,0202,0203,0204,0205,0206,0207,0208,0209,0210,0300,0301,0302,0303,0304,0305,0306,0307,0308,0309,0310,0400,0401,0402,0403,0404,0405,0406,0407,0408,0409,0500,0501,0502,0503,0504,0505,0506,0507,0508,0509,0510,0600,0601,0602,0603,0604,0605,0606,0700,0701,0702,0703,0704,0705,0706,0707,0800,0801,0802,0803,0804,0900,0901,0902,0903,0904,1000,1001,1002,1003,1004,1005,1100,1101,1102,1200,1201,1202,1203,1300,1301,1302,1400,1401,1402,1403,1404,1405', NOW());

INSERT INTO bst_Security_Manage (Secid, Username, Password, Groupid, Flag, Setting, LastIp, LastDate, UpdateDate) VALUES
(1, 'admin', '7FEF6171469E80D32C0559F88B377245', 1, 1, '0100,0101,0102,0103,0104,0105,0106,0107,0108,0109,0200,0201,0202,0203,0204,0205,0206,0207,0208,0209,0210,0300,0301,0302,0303,0304,0305,0306,0307,0308,0309,0310,0400,0401,0402,0403,0404,0405,0406,0407,0408,0409,0500,0501,0502,0503,0504,0505,0506,0507,0508,0509,0510,0600,0601,0602,0603,0604,0605,0606,0700,0701,0702,0703,0704,0705,0706,0707,0800,0801,0802,0803,0804,0900,0901,0902,0903,0904,1000,1001,1002,1003,1004,1005,1100,1101,1102,1200,1201,1202,1203,1300,1301,1302,1400,1401,1402,1403,1404,1405', '127.0.0.1', NOW(), NOW());

INSERT INTO bst_Company_Service (Levelid, ServiceName, Setting, Terms, TermUnit, Currencys, JobNum, ResumeNum, Memo) VALUES
(0, '普通会员', '11,15,22', 3, 'month', 0, 5, 10, '注册后的默认服务'),
(1, '标准会员', '11,12,13,14,15,16,22', 1, 'year', 1000, 20, 200, '年度标准服务'),
(2, 'VIP会员', '11,12,13,14,15,16,17,18,19,20,21,22,23,24', 1, 'year', 5000, 100, 2000, '年度全部服务');

INSERT INTO bst_Train_Service (Levelid, ServiceName, Setting, Terms, TermUnit, Currencys, LessonNum, Memo) VALUES
(0, '普通会员', '12,13,15', 3, 'month', 0, 5, '注册后的默认服务'),
(1, 'VIP会员', '11,12,13,14,15,16,17', 1, 'year', 2000, 100, '年度全部服务'),
(2, '高级会员', '11,12,13,14,15,16,17', 2, 'year', 3500, 300, '两年全部服务');

INSERT INTO bst_Campus_Service (Levelid, ServiceName, Setting, Terms, TermUnit, Currencys, StudentNum, Memo) VALUES
(0, '普通会员', '11,12', 3, 'month', 0, 20, '注册后的默认服务'),
(1, 'VIP会员', '11,12,13', 1, 'year', 1000, 500, '年度全部服务'),
(2, '高级会员', '11,12,13', 2, 'year', 1800, 1500, '两年全部服务');

INSERT INTO bst_Person_Showme (Sid, ServiceName, Terms, TermUnit, Currencys) VALUES
(1, '简历展示一个月', 1, 'month', 0), (2, '简历展示三个月', 3, 'month', 0);

INSERT INTO bst_Person_Template (Tid, TemplateName, StylePicture, BackColor, Border, ModlueColor, ModlueFontColor) VALUES
(1, '蓝色经典', 'Template1.gif', '#226995', '#134A71', '#226995', '#1F6087'),
(2, '绿色清新', 'Template2.gif', '#2E7D32', '#1B5E20', '#2E7D32', '#1B5E20');

INSERT INTO bst_Company_Template (Tid, TemplateName, StylePicture, Orderid) VALUES
(1, '默认模板', 'Template1.gif', 1), (2, '商务模板', 'Template2.gif', 2);

INSERT INTO bst_Information_Type (Mid, TypeName, Parentid, Orderid) VALUES
(1001, '职场资讯', 0, 1), (1002, '人力资源', 0, 2), (1003, '培训资讯', 0, 3), (1004, '校园资讯', 0, 4),
(1005, '猎头资讯', 0, 5), (1006, '公共资讯', 0, 6),
(1011, '招聘公告', 1001, 1), (1012, '宣讲会', 1001, 2), (1013, '面试体验', 1001, 3), (1014, '资讯快递', 1001, 4),
(1015, '准备就业', 1001, 5), (1016, '技能塑造', 1001, 6), (1017, '出国指南', 1001, 7), (1018, '学历就业', 1001, 8),
(1019, '人事政策', 1002, 1), (1020, '劳动法规', 1002, 2), (1021, '薪酬福利', 1002, 3), (1022, '绩效管理', 1002, 4),
(1023, '招聘选拔', 1002, 5), (1024, '培训开发', 1002, 6), (1025, '员工关系', 1002, 7), (1026, 'HR视点', 1002, 8),
(1027, '培训动态', 1003, 1), (1028, '考试认证', 1003, 2), (1029, '管理培训', 1003, 3), (1030, '职业技能', 1003, 4),
(1031, '外语培训', 1003, 5), (1032, '电脑培训', 1003, 6), (1033, '学历教育', 1003, 7), (1034, '培训案例', 1003, 8),
(1035, '校园动态', 1004, 1), (1036, '招生就业', 1004, 2), (1037, '考研资讯', 1004, 3), (1038, '留学指南', 1004, 4),
(1039, '社团活动', 1004, 5), (1040, '实习机会', 1004, 6), (1041, '校园人物', 1004, 7), (1042, '毕业指导', 1004, 8),
(1045, '猎头动态', 1005, 1), (1046, '猎头观察', 1005, 2), (1047, '猎头案例', 1005, 3), (1048, '职业经理人', 1005, 4),
(1043, '网站公告', 1006, 1), (1044, '招聘信息', 1006, 2), (1049, '每周精彩', 1006, 3);

INSERT INTO bst_Information_Base (Nid, Subid, Typeid, TypeSubid, TypeName, Title, TitleColor, Author, NewFrom, Content, Flag, Best, Hot, UpdateDate) VALUES
(1, 0, 1001, 1014, '资讯快递', '如何写好一份求职简历', '', '编辑部', '人才网', '简历要简洁、真实，突出与职位相关的经历。', 1, 1, 1, NOW()),
(2, 0, 1002, 1019, '人事政策', '劳动合同签订须知', '', '编辑部', '人才网', '入职时应及时签订书面劳动合同。', 1, 0, 1, NOW()),
(3, 1, 1001, 1011, '招聘公告', '城市一招聘会信息', '', '编辑部', '城市一人才网', '本月招聘会将在市会展中心举行。', 1, 1, 1, NOW()),
(4, 1, 1002, 1019, '人事政策', '城市一社保缴费说明', '', '编辑部', '城市一人才网', '社保缴费基数每年调整一次。', 1, 0, 1, NOW());

INSERT INTO bst_Other_Ads (AdName, Pageid, AdUrl, AdWidth, AdHeight, AdFile, BeginDate, EndDate, Orderid, Subid) VALUES
('首页横幅', 1, 'http://localhost:8080/', 320, 50, 'ad320x50.gif', '2000-01-01', '2099-12-31', 1, 0),
('首页图片', 1, 'http://localhost:8080/', 180, 152, 'ad180x152.gif', '2000-01-01', '2099-12-31', 1, 0),
('首页文字', 1, 'http://localhost:8080/', 190, 48, 'ad190x48.gif', '2000-01-01', '2099-12-31', 1, 0),
('首页横幅', 1, 'http://city1.localhost:8080/', 320, 50, 'ad320x50.gif', '2000-01-01', '2099-12-31', 1, 1),
('首页图片', 1, 'http://city1.localhost:8080/', 180, 152, 'ad180x152.gif', '2000-01-01', '2099-12-31', 1, 1),
('首页文字', 1, 'http://city1.localhost:8080/', 190, 48, 'ad190x48.gif', '2000-01-01', '2099-12-31', 1, 1);

INSERT INTO bst_Other_FriendLink (Subid, LinkName, WebUrl, Classid, LogoFile, Style, Flag, OrderNum, UpdateDate) VALUES
(0, '城市一人才网', 'http://city1.localhost:8080/', 0, 'link88x31.gif', 1, 1, 1, NOW()),
(0, '城市一人才网', 'http://city1.localhost:8080/', 1, '', 0, 1, 1, NOW()),
(0, '城市一人才网', 'http://city1.localhost:8080/', 0, '', 0, 1, 1, NOW()),
(1, '人才网总站', 'http://localhost:8080/', 0, 'link88x31.gif', 1, 1, 1, NOW()),
(1, '人才网总站', 'http://localhost:8080/', 1, '', 0, 1, 1, NOW()),
(1, '人才网总站', 'http://localhost:8080/', 0, '', 0, 1, 1, NOW());
