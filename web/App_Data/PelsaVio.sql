-- Schema and seed rows of the site database (SQLite).
-- Run by the data driver when ~/App_Data/PelsaVio.db does not exist yet.
-- Types as the driver reads them: INT/INTEGER, BIT (0/1), DATETIME (text yyyy-MM-dd HH:mm:ss), MONEY, NVARCHAR(n), NTEXT.

-- Tables
CREATE TABLE [menu] (
  [MenuId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuName] NVARCHAR(50) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [Attributer] INT DEFAULT 0,
  [Location] INT DEFAULT 0,
  [Href] NVARCHAR(255) DEFAULT '',
  [Target] NVARCHAR(32) DEFAULT '',
  [Encrypt] BIT DEFAULT 0,
  [Show] BIT DEFAULT 1,
  [OrderId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [UpTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime'))
);

CREATE TABLE [SinglePage] (
  [SinglePageId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ParentId] INT DEFAULT 0,
  [Title] NVARCHAR(100) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [PageContent] NTEXT DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [OrderId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [ArticleClass] (
  [ArticleClassId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ParentId] INT DEFAULT 0,
  [ClassName] NVARCHAR(100) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [OrderId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [PicClass] (
  [PicClassId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ParentId] INT DEFAULT 0,
  [ClassName] NVARCHAR(100) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [OrderId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [ProductClass] (
  [ProductClassId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ParentId] INT DEFAULT 0,
  [ClassName] NVARCHAR(100) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [OrderId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [Article] (
  [ArticleId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ArticleClassId] INT DEFAULT 0,
  [Title] NVARCHAR(255) DEFAULT '',
  [Author] NVARCHAR(50) DEFAULT '',
  [ArticleContent] NTEXT DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [Pic] (
  [PicId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [PicClassId] INT DEFAULT 0,
  [Title] NVARCHAR(255) DEFAULT '',
  [PicShortContent] NTEXT DEFAULT '',
  [PicContent] NTEXT DEFAULT '',
  [PicPathSmall] NVARCHAR(255) DEFAULT '',
  [PicPathBig] NVARCHAR(255) DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [Product] (
  [ProductId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ProductClassId] INT DEFAULT 0,
  [ProductName] NVARCHAR(255) DEFAULT '',
  [ProductNumber] NVARCHAR(50) DEFAULT '',
  [Price] MONEY DEFAULT 0,
  [ProductShortContent] NTEXT DEFAULT '',
  [ProductContent] NTEXT DEFAULT '',
  [PicPathSmall] NVARCHAR(255) DEFAULT '',
  [PicPathBig] NVARCHAR(255) DEFAULT '',
  [Attribute0] NVARCHAR(255) DEFAULT '', [Attribute1] NVARCHAR(255) DEFAULT '', [Attribute2] NVARCHAR(255) DEFAULT '', [Attribute3] NVARCHAR(255) DEFAULT '', [Attribute4] NVARCHAR(255) DEFAULT '', [Attribute5] NVARCHAR(255) DEFAULT '', [Attribute6] NVARCHAR(255) DEFAULT '', [Attribute7] NVARCHAR(255) DEFAULT '', [Attribute8] NVARCHAR(255) DEFAULT '', [Attribute9] NVARCHAR(255) DEFAULT '', [Attribute10] NVARCHAR(255) DEFAULT '', [Attribute11] NVARCHAR(255) DEFAULT '', [Attribute12] NVARCHAR(255) DEFAULT '', [Attribute13] NVARCHAR(255) DEFAULT '', [Attribute14] NVARCHAR(255) DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [ProductConfig] (
  [ProductConfigId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuId] INT DEFAULT 0,
  [AttributeNum] INT DEFAULT 0,
  [Attribute0] NVARCHAR(100) DEFAULT '', [Attribute1] NVARCHAR(100) DEFAULT '', [Attribute2] NVARCHAR(100) DEFAULT '', [Attribute3] NVARCHAR(100) DEFAULT '', [Attribute4] NVARCHAR(100) DEFAULT '', [Attribute5] NVARCHAR(100) DEFAULT '', [Attribute6] NVARCHAR(100) DEFAULT '', [Attribute7] NVARCHAR(100) DEFAULT '', [Attribute8] NVARCHAR(100) DEFAULT '', [Attribute9] NVARCHAR(100) DEFAULT '', [Attribute10] NVARCHAR(100) DEFAULT '', [Attribute11] NVARCHAR(100) DEFAULT '', [Attribute12] NVARCHAR(100) DEFAULT '', [Attribute13] NVARCHAR(100) DEFAULT '', [Attribute14] NVARCHAR(100) DEFAULT ''
);

CREATE TABLE [MessageConfig] (
  [MessageConfigId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuName] NVARCHAR(50) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0,
  [FieldNum] INT DEFAULT 0,
  [Secrecy] INT DEFAULT 0,
  [Field0] NVARCHAR(50) DEFAULT '', [Field1] NVARCHAR(50) DEFAULT '', [Field2] NVARCHAR(50) DEFAULT '', [Field3] NVARCHAR(50) DEFAULT '', [Field4] NVARCHAR(50) DEFAULT '', [Field5] NVARCHAR(50) DEFAULT '', [Field6] NVARCHAR(50) DEFAULT '', [Field7] NVARCHAR(50) DEFAULT '', [Field8] NVARCHAR(50) DEFAULT '', [Field9] NVARCHAR(50) DEFAULT '', [Field10] NVARCHAR(50) DEFAULT '', [Field11] NVARCHAR(50) DEFAULT '', [Field12] NVARCHAR(50) DEFAULT '', [Field13] NVARCHAR(50) DEFAULT '', [Field14] NVARCHAR(50) DEFAULT '',
  [Required0] BIT DEFAULT 0, [Required1] BIT DEFAULT 0, [Required2] BIT DEFAULT 0, [Required3] BIT DEFAULT 0, [Required4] BIT DEFAULT 0, [Required5] BIT DEFAULT 0, [Required6] BIT DEFAULT 0, [Required7] BIT DEFAULT 0, [Required8] BIT DEFAULT 0, [Required9] BIT DEFAULT 0, [Required10] BIT DEFAULT 0, [Required11] BIT DEFAULT 0, [Required12] BIT DEFAULT 0, [Required13] BIT DEFAULT 0, [Required14] BIT DEFAULT 0,
  [RegularExpression0] NVARCHAR(255) DEFAULT '', [RegularExpression1] NVARCHAR(255) DEFAULT '', [RegularExpression2] NVARCHAR(255) DEFAULT '', [RegularExpression3] NVARCHAR(255) DEFAULT '', [RegularExpression4] NVARCHAR(255) DEFAULT '', [RegularExpression5] NVARCHAR(255) DEFAULT '', [RegularExpression6] NVARCHAR(255) DEFAULT '', [RegularExpression7] NVARCHAR(255) DEFAULT '', [RegularExpression8] NVARCHAR(255) DEFAULT '', [RegularExpression9] NVARCHAR(255) DEFAULT '', [RegularExpression10] NVARCHAR(255) DEFAULT '', [RegularExpression11] NVARCHAR(255) DEFAULT '', [RegularExpression12] NVARCHAR(255) DEFAULT '', [RegularExpression13] NVARCHAR(255) DEFAULT '', [RegularExpression14] NVARCHAR(255) DEFAULT '',
  [RegularExpressionMsg0] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg1] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg2] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg3] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg4] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg5] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg6] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg7] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg8] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg9] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg10] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg11] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg12] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg13] NVARCHAR(100) DEFAULT '', [RegularExpressionMsg14] NVARCHAR(100) DEFAULT ''
);

CREATE TABLE [Message] (
  [MessageId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuId] INT DEFAULT 0,
  [Title] NVARCHAR(255) DEFAULT '',
  [MessageContent] NTEXT DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [AddIp] NVARCHAR(50) DEFAULT '',
  [Answer] NTEXT DEFAULT '',
  [AnswerTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [MemberId] INT DEFAULT 0,
  [Field0] NTEXT DEFAULT '', [Field1] NTEXT DEFAULT '', [Field2] NTEXT DEFAULT '', [Field3] NTEXT DEFAULT '', [Field4] NTEXT DEFAULT '', [Field5] NTEXT DEFAULT '', [Field6] NTEXT DEFAULT '', [Field7] NTEXT DEFAULT '', [Field8] NTEXT DEFAULT '', [Field9] NTEXT DEFAULT '', [Field10] NTEXT DEFAULT '', [Field11] NTEXT DEFAULT '', [Field12] NTEXT DEFAULT '', [Field13] NTEXT DEFAULT '', [Field14] NTEXT DEFAULT '',
  [IsAnswer] BIT DEFAULT 0,
  [IsAuditing] BIT DEFAULT 0
);

CREATE TABLE [JobConfig] (
  [JobConfigId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuName] NVARCHAR(50) DEFAULT '',
  [FileName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0,
  [JobContentTemplate] NTEXT DEFAULT '',
  [ResumeContentTemplate] NTEXT DEFAULT ''
);

CREATE TABLE [Job] (
  [JobId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuId] INT DEFAULT 0,
  [Title] NVARCHAR(255) DEFAULT '',
  [JobContent] NTEXT DEFAULT '',
  [StartTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [EndTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [Resume] (
  [ResumeId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MenuId] INT DEFAULT 0,
  [JobTitle] NVARCHAR(255) DEFAULT '',
  [ResumeContent] NTEXT DEFAULT '',
  [FullName] NVARCHAR(50) DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0,
  [Remark] NTEXT DEFAULT ''
);

CREATE TABLE [Notice] (
  [NoticeId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [Title] NVARCHAR(255) DEFAULT '',
  [NoticeContent] NTEXT DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [CustomTag] (
  [CustomTagId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [CustomTagName] NVARCHAR(50) DEFAULT '',
  [CustomTagContent] NTEXT DEFAULT '',
  [CustomTagRemark] NVARCHAR(255) DEFAULT '',
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [Vote] (
  [VoteId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [Title] NVARCHAR(255) DEFAULT '',
  [VoteNum] INT DEFAULT 0,
  [Type] BIT DEFAULT 0,
  [Locked] BIT DEFAULT 0,
  [LabelStr] NTEXT DEFAULT '',
  [ValueStr] NTEXT DEFAULT '',
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [FriendLink] (
  [FriendLinkId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [Title] NVARCHAR(100) DEFAULT '',
  [Type] BIT DEFAULT 0,
  [Url] NVARCHAR(255) DEFAULT '',
  [friendLinkDescribe] NVARCHAR(255) DEFAULT '',
  [LogoPath] NVARCHAR(255) DEFAULT '',
  [SiteLanguage] INT DEFAULT 0
);

CREATE TABLE [member] (
  [MemberId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [MemberName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [Password] NVARCHAR(50) DEFAULT '',
  [FullName] NVARCHAR(50) DEFAULT '',
  [Sex] BIT DEFAULT 1,
  [Email] NVARCHAR(100) DEFAULT '',
  [Tel] NVARCHAR(50) DEFAULT '',
  [Fax] NVARCHAR(50) DEFAULT '',
  [Address] NVARCHAR(255) DEFAULT '',
  [QQ] NVARCHAR(50) DEFAULT '',
  [Msn] NVARCHAR(100) DEFAULT '',
  [RegIp] NVARCHAR(50) DEFAULT '',
  [RegTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [SiteLanguage] INT DEFAULT 0,
  [RoleId] INT DEFAULT 0
);

CREATE TABLE [memberRole] (
  [RoleId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [Title] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [SiteLanguage] INT DEFAULT 0,
  [RoleList] NTEXT DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [UpTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime'))
);

CREATE TABLE [manager] (
  [ManagerId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ManagerName] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [Password] NVARCHAR(50) DEFAULT '',
  [PenName] NVARCHAR(50) DEFAULT '',
  [RoleId] NVARCHAR(255) DEFAULT '',
  [LoginUrl] NVARCHAR(255) DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [UpTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [LoginTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [LastLoginTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [LoginIP] NVARCHAR(50) DEFAULT '',
  [LastLoginIP] NVARCHAR(50) DEFAULT '',
  [LoginCount] INT DEFAULT 0
);

CREATE TABLE [managerRole] (
  [RoleId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [Title] NVARCHAR(50) COLLATE NOCASE DEFAULT '',
  [SiteLanguage] INT DEFAULT 0,
  [RoleList] NTEXT DEFAULT '',
  [IsAdmin] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [UpTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime'))
);

CREATE TABLE [log] (
  [LogId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [ManagerName] NVARCHAR(50) DEFAULT '',
  [Url] NVARCHAR(255) DEFAULT '',
  [Info] NVARCHAR(255) DEFAULT '',
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [AddIp] NVARCHAR(50) DEFAULT ''
);

CREATE TABLE [orderTable] (
  [OrderId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [OrderNum] NVARCHAR(50) DEFAULT '',
  [MemberId] INT DEFAULT 0,
  [ConsigneeName] NVARCHAR(50) DEFAULT '',
  [ConsigneeEmail] NVARCHAR(100) DEFAULT '',
  [ConsigneeTel] NVARCHAR(50) DEFAULT '',
  [ConsigneeAddress] NVARCHAR(255) DEFAULT '',
  [ConsigneePost] NVARCHAR(20) DEFAULT '',
  [ConsigneeRemark] NTEXT DEFAULT '',
  [TotalPrices] NVARCHAR(50) DEFAULT '',
  [DeliveryId] INT DEFAULT 0,
  [PaymentId] INT DEFAULT 0,
  [AddTime] DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%S','now','localtime')),
  [AddIP] NVARCHAR(50) DEFAULT '',
  [SiteLanguage] INT DEFAULT 0,
  [PurchaserState] INT DEFAULT 0,
  [BargainorState] INT DEFAULT 0
);

CREATE TABLE [goods] (
  [GoodsId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [OrderNum] NVARCHAR(50) DEFAULT '',
  [ProductId] INT DEFAULT 0,
  [Num] INT DEFAULT 0
);

CREATE TABLE [Delivery] (
  [DeliveryId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [DeliveryName] NVARCHAR(50) DEFAULT '',
  [DeliveryMoney] MONEY DEFAULT 0,
  [DeliveryContent] NTEXT DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0,
  [IsDel] BIT DEFAULT 0
);

CREATE TABLE [Payment] (
  [PaymentId] INTEGER PRIMARY KEY AUTOINCREMENT,
  [PaymentName] NVARCHAR(50) DEFAULT '',
  [PaymentContent] NTEXT DEFAULT '',
  [MenuId] INT DEFAULT 0,
  [SiteLanguage] INT DEFAULT 0,
  [IsDel] BIT DEFAULT 0
);

-- Views
CREATE VIEW [ArticleList] AS SELECT
  a.ArticleId, a.ArticleClassId, a.MenuId, a.Title, a.Author, a.ArticleContent, a.AddTime, a.SiteLanguage,
  c.ClassName, c.FileName, c.ParentId, c.OrderId
FROM Article a INNER JOIN ArticleClass c ON a.ArticleClassId = c.ArticleClassId;

CREATE VIEW [PicList] AS SELECT
  p.PicId, p.PicClassId, p.MenuId, p.Title, p.PicShortContent, p.PicContent, p.PicPathSmall, p.PicPathBig,
  p.AddTime, p.SiteLanguage, c.ClassName, c.FileName, c.ParentId, c.OrderId
FROM Pic p INNER JOIN PicClass c ON p.PicClassId = c.PicClassId;

CREATE VIEW [ProductList] AS SELECT
  p.ProductId, p.ProductClassId, p.MenuId, p.ProductName, p.ProductNumber, p.Price, p.ProductShortContent,
  p.ProductContent, p.PicPathSmall, p.PicPathBig, p.Attribute0, p.Attribute1, p.Attribute2, p.Attribute3,
  p.Attribute4, p.Attribute5, p.Attribute6, p.Attribute7, p.Attribute8, p.Attribute9, p.Attribute10,
  p.Attribute11, p.Attribute12, p.Attribute13, p.Attribute14, p.AddTime, p.SiteLanguage, c.ClassName, c.FileName,
  c.ParentId, c.OrderId
FROM Product p INNER JOIN ProductClass c ON p.ProductClassId = c.ProductClassId;

CREATE VIEW [JobList] AS SELECT
  j.JobId, j.MenuId, j.Title, j.JobContent, j.StartTime, j.EndTime, j.SiteLanguage, c.MenuName, c.FileName,
  c.JobContentTemplate, c.ResumeContentTemplate
FROM Job j INNER JOIN JobConfig c ON j.MenuId = c.MenuId;

CREATE VIEW [orderList] AS SELECT
  o.OrderId, o.OrderNum, o.MemberId, o.ConsigneeName, o.ConsigneeEmail, o.ConsigneeTel, o.ConsigneeAddress,
  o.ConsigneePost, o.ConsigneeRemark, o.TotalPrices, o.DeliveryId, o.PaymentId, o.AddTime, o.AddIP,
  o.SiteLanguage, o.PurchaserState, o.BargainorState, IFNULL(d.DeliveryName,'') AS DeliveryName,
  IFNULL(d.DeliveryMoney,0) AS DeliveryMoney, IFNULL(d.DeliveryContent,'') AS DeliveryContent,
  IFNULL(p.PaymentName,'') AS PaymentName, IFNULL(p.PaymentContent,'') AS PaymentContent
FROM orderTable o LEFT JOIN Delivery d ON o.DeliveryId = d.DeliveryId LEFT JOIN Payment p ON o.PaymentId = p.PaymentId;

CREATE VIEW [goodsList] AS SELECT
  g.GoodsId, g.OrderNum, g.ProductId, g.Num, o.OrderId, o.MemberId, o.SiteLanguage, p.ProductName,
  p.ProductNumber, p.Price, p.PicPathSmall, p.ProductClassId, p.ClassName, p.FileName
FROM goods g INNER JOIN orderTable o ON g.OrderNum = o.OrderNum LEFT JOIN ProductList p ON g.ProductId = p.ProductId;

CREATE VIEW [memberMessageList] AS SELECT
  m.MessageId, m.MemberId, m.MenuId, m.Title, m.MessageContent, m.AddTime, m.AddIp, m.Answer, m.AnswerTime,
  m.IsAnswer, m.IsAuditing, m.Field0, m.Field1, m.Field2, m.Field3, m.Field4, m.Field5, m.Field6, m.Field7,
  m.Field8, m.Field9, m.Field10, m.Field11, m.Field12, m.Field13, m.Field14, c.MessageConfigId, c.MenuName,
  c.FileName, c.SiteLanguage, c.FieldNum, c.Field0 AS FieldName0, c.Field1 AS FieldName1, c.Field2 AS FieldName2,
  c.Field3 AS FieldName3, c.Field4 AS FieldName4, c.Field5 AS FieldName5, c.Field6 AS FieldName6,
  c.Field7 AS FieldName7, c.Field8 AS FieldName8, c.Field9 AS FieldName9, c.Field10 AS FieldName10,
  c.Field11 AS FieldName11, c.Field12 AS FieldName12, c.Field13 AS FieldName13, c.Field14 AS FieldName14
FROM Message m INNER JOIN MessageConfig c ON m.MenuId = c.MenuId;

CREATE VIEW [memberList] AS SELECT
  m.MemberId, m.MemberName, m.FullName, m.Sex, m.Email, m.Tel, m.Fax, m.Address, m.QQ, m.Msn, m.RegIp, m.RegTime,
  m.SiteLanguage, m.RoleId, r.Title AS RoleTitle
FROM member m LEFT JOIN memberRole r ON m.RoleId = r.RoleId;

-- Seed rows
-- Manager group 1: every admin page and action (IsAdmin=1).
INSERT INTO [managerRole] ([RoleId],[Title],[SiteLanguage],[RoleList],[IsAdmin]) VALUES
  (1,'超级管理员',0,'A_ContentManage.aspx,A_Website.aspx,B_Website.aspx,C_Website.aspx,C_MenuConfig.aspx,C_Menu.aspx,D_Menu.aspx_a,D_Menu.aspx_b,D_Menu.aspx_c,C_Template.aspx,D_Template.aspx_a,D_Template.aspx_b,D_Template.aspx_c,B_Manager.aspx,C_Manager.aspx,D_Manager.aspx_a,D_Manager.aspx_b,D_Manager.aspx_c,C_ManagerRole.aspx,D_ManagerRole.aspx_a,D_ManagerRole.aspx_b,D_ManagerRole.aspx_c,C_ChangeMyInformation.aspx,C_SysLog.aspx,A_Member.aspx,B_Member.aspx,C_Member.aspx,D_Member.aspx_a,D_Member.aspx_b,C_MemberRole.aspx,D_MemberRole.aspx_a,D_MemberRole.aspx_b,D_MemberRole.aspx_c,C_MemberAgreement.aspx,A_Notice.aspx,B_Notice.aspx,C_Notice.aspx,D_Notice.aspx_a,D_Notice.aspx_b,D_Notice.aspx_c,C_Vote.aspx,D_Vote.aspx_a,D_Vote.aspx_b,D_Vote.aspx_c,C_CustomTag.aspx,D_CustomTag.aspx_a,D_CustomTag.aspx_b,D_CustomTag.aspx_c,C_FriendLink.aspx,D_FriendLink.aspx_a,D_FriendLink.aspx_b,D_FriendLink.aspx_c,',1);

-- Manager admin / admin888 (Password = upper-case hex MD5 of the UTF-8 text).
INSERT INTO [manager] ([ManagerId],[ManagerName],[Password],[PenName],[RoleId],[LoginUrl],[LoginIP],[LastLoginIP],[LoginCount]) VALUES
  (1,'admin','7FEF6171469E80D32C0559F88B377245','管理员',',1,','Default.aspx','127.0.0.1','127.0.0.1',0);

-- Member groups: guest and registered, per language (RegisterAgreement.xml points at these ids).
INSERT INTO [memberRole] ([RoleId],[Title],[SiteLanguage],[RoleList]) VALUES
  (1,'游客',0,''),
  (2,'注册会员',0,''),
  (3,'Guest',1,''),
  (4,'Registered Member',1,'');

-- One delivery and one payment way per language.
INSERT INTO [Delivery] ([DeliveryId],[DeliveryName],[DeliveryMoney],[DeliveryContent],[MenuId],[SiteLanguage],[IsDel]) VALUES
  (1,'快递',10,'快递送货上门。',0,0,0),
  (2,'Express',10,'Delivered to your door.',0,1,0);
INSERT INTO [Payment] ([PaymentId],[PaymentName],[PaymentContent],[MenuId],[SiteLanguage],[IsDel]) VALUES
  (1,'货到付款','收货时付款。',0,0,0),
  (2,'Cash on delivery','Pay when the goods arrive.',0,1,0);
