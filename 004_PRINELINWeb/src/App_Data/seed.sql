-- Rows the shop needs to start. T-SQL as SQL Server takes it, run once after schema.sql.

-- Permissions: the ids are the numbers that the Admin pages pass to Authority(n)
-- (ADMIN.MANAGE_n = n, eyAuth 产品管理 = 1, 查看 = 2, 用户管理 = 3, 促销 = 4, 权限管理 = 7), 0 is Admin/Index.aspx.
SET IDENTITY_INSERT [dbo].[shop_auth] ON;
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (0, N'后台首页', N'Index');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (1, N'商品管理', N'Shop');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (2, N'订单管理', N'Order');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (3, N'会员管理', N'Member');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (4, N'促销管理', N'Promote');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (5, N'页面管理', N'Page');
INSERT INTO [dbo].[shop_auth] ([id], [name], [folder]) VALUES (7, N'系统设置', N'Config');
SET IDENTITY_INSERT [dbo].[shop_auth] OFF;

-- The super administrator: admin / admin888 (userpass is the upper-case hex MD5 that Utils.Md5 gives).
INSERT INTO [dbo].[shop_admin] ([username], [userpass], [super], [usernick], [number], [department], [remarks], [islock]) VALUES (N'admin', N'7FEF6171469E80D32C0559F88B377245', 1, N'超级管理员', N'0001', N'管理部', N'', 0);

-- The default member group has id 0: new members get it, and Member/Main joins every member to a group.
SET IDENTITY_INSERT [dbo].[shop_user_group] ON;
INSERT INTO [dbo].[shop_user_group] ([id], [name], [discount], [score], [isdef]) VALUES (0, N'普通会员', 100, 0, 1);
SET IDENTITY_INSERT [dbo].[shop_user_group] OFF;

-- Gifts as "score,gold,money": register.aspx inserts the three parts as numbers into shop_user.
INSERT INTO [dbo].[shop_settings] ([key], [value]) VALUES (N'registergift', N'100,0,0');
INSERT INTO [dbo].[shop_settings] ([key], [value]) VALUES (N'logingift', N'1,0,0');

-- The storefront templates: templates/default/ (Admin/Page/Analyze.aspx builds the pages from it).
INSERT INTO [dbo].[shop_template] ([name], [path]) VALUES (N'默认模板', N'default');
