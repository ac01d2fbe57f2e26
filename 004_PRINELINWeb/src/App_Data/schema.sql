-- Schema of the shop database: every table and view that the code in 004_PRINELINWeb/src reads or writes.
-- T-SQL as SQL Server takes it. Each statement ends with a semicolon at the end of a line (no GO).
-- Every table has [dele] (soft delete, 1 = deleted, GenSql reads only [dele] = 0 rows).
-- Columns that an INSERT in the code leaves out have a default, so those inserts succeed.

-- ---------------------------------------------------------------- back office
CREATE TABLE [dbo].[shop_admin] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [username] nvarchar(50) NOT NULL DEFAULT (''),
    [userpass] nvarchar(32) NOT NULL DEFAULT (''),
    [super] tinyint NOT NULL DEFAULT (0),
    [usernick] nvarchar(50) NOT NULL DEFAULT (''),
    [number] nvarchar(50) NOT NULL DEFAULT (''),
    [department] nvarchar(50) NOT NULL DEFAULT (''),
    [remarks] nvarchar(500) NOT NULL DEFAULT (''),
    [islock] tinyint NOT NULL DEFAULT (0),
    [addtime] datetime NOT NULL DEFAULT (GETDATE()),
    [lasttime] datetime NULL,
    [lastip] varchar(50) NOT NULL DEFAULT (''),
    [logins] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_auth] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [folder] nvarchar(50) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_admin_auth] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [admin_id] int NOT NULL DEFAULT (0),
    [auth_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_settings] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [key] nvarchar(50) NOT NULL DEFAULT (''),
    [value] nvarchar(500) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_template] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [path] nvarchar(100) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_seo] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [obj_type] varchar(10) NOT NULL DEFAULT (''),
    [obj_id] int NOT NULL DEFAULT (0),
    [title] nvarchar(200) NOT NULL DEFAULT (''),
    [keywords] nvarchar(500) NOT NULL DEFAULT (''),
    [description] nvarchar(1000) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- catalogue
CREATE TABLE [dbo].[shop_model] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [logo] nvarchar(200) NOT NULL DEFAULT (''),
    [islink] tinyint NOT NULL DEFAULT (0),
    [link] nvarchar(200) NOT NULL DEFAULT (''),
    [enable] tinyint NOT NULL DEFAULT (1),
    [isbr] tinyint NOT NULL DEFAULT (0),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_category] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [model_id] int NOT NULL DEFAULT (0),
    [parent_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_brand] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [alias] nvarchar(50) NOT NULL DEFAULT (''),
    [logo] nvarchar(200) NOT NULL DEFAULT (''),
    [url] nvarchar(200) NOT NULL DEFAULT (''),
    [description] nvarchar(max) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_category_brand] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [brand_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_spec] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [note] nvarchar(100) NOT NULL DEFAULT (''),
    [icon] tinyint NOT NULL DEFAULT (0),
    [color] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_spec_value] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [spec_id] int NOT NULL DEFAULT (0),
    [text] nvarchar(50) NOT NULL DEFAULT (''),
    [icon] nvarchar(200) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_category_spec] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [spec_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_category_attr] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [type] smallint NOT NULL DEFAULT (0),
    [search] tinyint NOT NULL DEFAULT (1),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_category_attrvalue] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [attr_id] int NOT NULL DEFAULT (0),
    [value] nvarchar(100) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [model_id] int NOT NULL DEFAULT (0),
    [brand_id] int NOT NULL DEFAULT (0),
    [no] nvarchar(50) NOT NULL DEFAULT (''),
    [name] nvarchar(200) NOT NULL DEFAULT (''),
    [alias] nvarchar(200) NOT NULL DEFAULT (''),
    [intro] nvarchar(1000) NOT NULL DEFAULT (''),
    [comment] nvarchar(500) NOT NULL DEFAULT (''),
    [unit] nvarchar(20) NOT NULL DEFAULT (''),
    [cover] nvarchar(200) NOT NULL DEFAULT (''),
    [islince] tinyint NOT NULL DEFAULT (0),
    [isprice] tinyint NOT NULL DEFAULT (0),
    [ishot] tinyint NOT NULL DEFAULT (0),
    [isrecom] tinyint NOT NULL DEFAULT (0),
    [isnew] tinyint NOT NULL DEFAULT (0),
    [issale] tinyint NOT NULL DEFAULT (1),
    [hits] int NOT NULL DEFAULT (0),
    [comments] int NOT NULL DEFAULT (0),
    [color_id] int NOT NULL DEFAULT (0),
    [color] nvarchar(50) NOT NULL DEFAULT (''),
    [size_id] int NOT NULL DEFAULT (0),
    [size] nvarchar(50) NOT NULL DEFAULT (''),
    [store] int NOT NULL DEFAULT (0),
    [trades] int NOT NULL DEFAULT (0),
    [market] decimal(18,2) NOT NULL DEFAULT (0),
    [price] decimal(18,2) NOT NULL DEFAULT (0),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_item] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [color_id] int NOT NULL DEFAULT (0),
    [color] nvarchar(50) NOT NULL DEFAULT (''),
    [size_id] int NOT NULL DEFAULT (0),
    [size] nvarchar(50) NOT NULL DEFAULT (''),
    [itemno] nvarchar(50) NOT NULL DEFAULT (''),
    [store] int NOT NULL DEFAULT (0),
    [market] decimal(18,2) NOT NULL DEFAULT (0),
    [price] decimal(18,2) NOT NULL DEFAULT (0),
    [cost] decimal(18,2) NOT NULL DEFAULT (0),
    [weight] int NOT NULL DEFAULT (0),
    [hits] int NOT NULL DEFAULT (0),
    [trades] int NOT NULL DEFAULT (0),
    [datetime] datetime NOT NULL DEFAULT (GETDATE()),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- No column of this table may share a name with an unqualified shop_goods column of wap/detail.aspx.cs.
CREATE TABLE [dbo].[shop_goods_image] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [admin_id] int NOT NULL DEFAULT (0),
    [goods_id] int NOT NULL DEFAULT (0),
    [iscover] tinyint NOT NULL DEFAULT (0),
    [name] nvarchar(200) NOT NULL DEFAULT (''),
    [ext] varchar(10) NOT NULL DEFAULT (''),
    [path] nvarchar(200) NOT NULL DEFAULT (''),
    [filename] varchar(100) NOT NULL DEFAULT (''),
    [fileext] varchar(10) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_extra] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [title] nvarchar(100) NOT NULL DEFAULT (''),
    [type] int NOT NULL DEFAULT (1),
    [iswap] tinyint NOT NULL DEFAULT (0),
    [content] nvarchar(max) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_attr] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [attr_id] int NOT NULL DEFAULT (0),
    [value_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_valueimage] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [value_id] int NOT NULL DEFAULT (0),
    [image_id] int NOT NULL DEFAULT (0),
    [iswap] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_rela] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [rela_goods_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_gift] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [gift_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_article] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [article_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_goods_comment] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [goods_id] int NOT NULL DEFAULT (0),
    [user_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [title] nvarchar(100) NOT NULL DEFAULT (''),
    [content] nvarchar(1000) NOT NULL DEFAULT (''),
    [reply] nvarchar(1000) NOT NULL DEFAULT (''),
    [addtime] datetime NOT NULL DEFAULT (GETDATE()),
    [replytime] datetime NOT NULL DEFAULT (GETDATE()),
    [state] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_article_category] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_article] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [title] nvarchar(200) NOT NULL DEFAULT (''),
    [alias] nvarchar(200) NOT NULL DEFAULT (''),
    [color] nvarchar(20) NOT NULL DEFAULT (''),
    [content] nvarchar(max) NOT NULL DEFAULT (''),
    [addtime] datetime NOT NULL DEFAULT (GETDATE()),
    [sort] int NOT NULL DEFAULT (0),
    [isrecom] tinyint NOT NULL DEFAULT (0),
    [hits] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_topic] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [model_id] int NOT NULL DEFAULT (0),
    [tag] nvarchar(50) NOT NULL DEFAULT (''),
    [name] nvarchar(100) NOT NULL DEFAULT (''),
    [cover] nvarchar(200) NOT NULL DEFAULT (''),
    [intro] nvarchar(1000) NOT NULL DEFAULT (''),
    [isrecom] tinyint NOT NULL DEFAULT (0),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_topic_item] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [topic_id] int NOT NULL DEFAULT (0),
    [goods_id] int NOT NULL DEFAULT (0),
    [title] nvarchar(200) NOT NULL DEFAULT (''),
    [cover] nvarchar(200) NOT NULL DEFAULT (''),
    [intro] nvarchar(1000) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- pages
CREATE TABLE [dbo].[shop_help_category] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_help] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [category_id] int NOT NULL DEFAULT (0),
    [title] nvarchar(200) NOT NULL DEFAULT (''),
    [content] nvarchar(max) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_page_area] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [page] nvarchar(50) NOT NULL DEFAULT (''),
    [model_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_page_areaitem] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [area_id] int NOT NULL DEFAULT (0),
    [istitle] tinyint NOT NULL DEFAULT (0),
    [isimg] tinyint NOT NULL DEFAULT (0),
    [text] nvarchar(500) NOT NULL DEFAULT (''),
    [href] nvarchar(500) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [isred] tinyint NOT NULL DEFAULT (0),
    [isbr] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- promotions
CREATE TABLE [dbo].[shop_gift] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(100) NOT NULL DEFAULT (''),
    [cover] nvarchar(200) NOT NULL DEFAULT (''),
    [enable] tinyint NOT NULL DEFAULT (1),
    [sort] int NOT NULL DEFAULT (0),
    [num] int NOT NULL DEFAULT (0),
    [store] int NOT NULL DEFAULT (0),
    [weight] int NOT NULL DEFAULT (0),
    [remarks] nvarchar(500) NOT NULL DEFAULT (''),
    [istime] tinyint NOT NULL DEFAULT (0),
    [starttime] datetime NOT NULL DEFAULT (GETDATE()),
    [endtime] datetime NOT NULL DEFAULT (GETDATE()),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_promote] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [type] int NOT NULL DEFAULT (1),
    [title] nvarchar(100) NOT NULL DEFAULT (''),
    [enable] tinyint NOT NULL DEFAULT (1),
    [recom] tinyint NOT NULL DEFAULT (0),
    [sum] int NOT NULL DEFAULT (0),
    [num] int NOT NULL DEFAULT (0),
    [istime] tinyint NOT NULL DEFAULT (0),
    [starttime] datetime NOT NULL DEFAULT (GETDATE()),
    [endtime] datetime NOT NULL DEFAULT (GETDATE()),
    [remarks] nvarchar(500) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_event] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(100) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- members
CREATE TABLE [dbo].[shop_user_group] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [discount] int NOT NULL DEFAULT (100),
    [score] int NOT NULL DEFAULT (0),
    [isdef] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_user] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [group_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [mobile] nvarchar(20) NOT NULL DEFAULT (''),
    [password] nvarchar(32) NOT NULL DEFAULT (''),
    [score] int NOT NULL DEFAULT (0),
    [gold] int NOT NULL DEFAULT (0),
    [money] decimal(18,2) NOT NULL DEFAULT (0),
    [email] varchar(100) NOT NULL DEFAULT (''),
    [sex] tinyint NOT NULL DEFAULT (0),
    [qq] varchar(20) NOT NULL DEFAULT (''),
    [regtime] datetime NOT NULL DEFAULT (GETDATE()),
    [islock] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_user_addr] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [user_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [mobile] nvarchar(20) NOT NULL DEFAULT (''),
    [tele] nvarchar(20) NOT NULL DEFAULT (''),
    [addr] nvarchar(200) NOT NULL DEFAULT (''),
    [zip] nvarchar(10) NOT NULL DEFAULT (''),
    [isdef] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- The shopper's session (user and cart) as JSON, saved by MsSql.Session(session, true).
CREATE TABLE [dbo].[shop_session] (
    [sessionid] nvarchar(50) NOT NULL PRIMARY KEY,
    [content] nvarchar(max) NOT NULL DEFAULT (''),
    [updatetime] datetime NOT NULL DEFAULT (GETDATE()),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- orders
CREATE TABLE [dbo].[shop_express] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [website] nvarchar(200) NOT NULL DEFAULT (''),
    [sort] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_payment] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [type] nvarchar(50) NOT NULL DEFAULT (''),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [isdef] tinyint NOT NULL DEFAULT (0),
    [fees] int NOT NULL DEFAULT (0),
    [sort] int NOT NULL DEFAULT (0),
    [remarks] nvarchar(500) NOT NULL DEFAULT (''),
    [datetime] datetime NOT NULL DEFAULT (GETDATE()),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_delivery] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [enable] tinyint NOT NULL DEFAULT (1),
    [isdef] tinyint NOT NULL DEFAULT (0),
    [firstunit] int NOT NULL DEFAULT (0),
    [addunit] int NOT NULL DEFAULT (0),
    [protect] tinyint NOT NULL DEFAULT (0),
    [protrate] decimal(18,2) NOT NULL DEFAULT (0),
    [protmin] decimal(18,2) NOT NULL DEFAULT (0),
    [firstprice] decimal(18,2) NOT NULL DEFAULT (0),
    [addprice] decimal(18,2) NOT NULL DEFAULT (0),
    [sort] int NOT NULL DEFAULT (0),
    [express_id] int NOT NULL DEFAULT (0),
    [payment_id] int NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_express_print] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [express_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [bgimage] nvarchar(200) NOT NULL DEFAULT (''),
    [width] int NOT NULL DEFAULT (0),
    [height] int NOT NULL DEFAULT (0),
    [data] nvarchar(max) NOT NULL DEFAULT (''),
    [enable] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_store] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [alias] nvarchar(50) NOT NULL DEFAULT (''),
    [name] nvarchar(100) NOT NULL DEFAULT (''),
    [address] nvarchar(200) NOT NULL DEFAULT (''),
    [zip] nvarchar(10) NOT NULL DEFAULT (''),
    [mobile] nvarchar(20) NOT NULL DEFAULT (''),
    [phone] nvarchar(20) NOT NULL DEFAULT (''),
    [remarks] nvarchar(500) NOT NULL DEFAULT (''),
    [isdef] tinyint NOT NULL DEFAULT (0),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- state: 5 done, 4 received, 3 shipped, 2 money received, 1 paid, 0 new, -1/-2 cancelled, -3 refused, -9 returning, -99 returned.
CREATE TABLE [dbo].[shop_order] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [no] nvarchar(50) NOT NULL DEFAULT (''),
    [user_id] int NOT NULL DEFAULT (0),
    [ispay] tinyint NOT NULL DEFAULT (0),
    [state] int NOT NULL DEFAULT (0),
    [total] decimal(18,2) NOT NULL DEFAULT (0),
    [delivery_id] int NOT NULL DEFAULT (0),
    [datetime] datetime NOT NULL DEFAULT (GETDATE()),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_order_addr] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [order_no] nvarchar(50) NOT NULL DEFAULT (''),
    [name] nvarchar(50) NOT NULL DEFAULT (''),
    [mobile] nvarchar(20) NOT NULL DEFAULT (''),
    [tele] nvarchar(20) NOT NULL DEFAULT (''),
    [addr] nvarchar(200) NOT NULL DEFAULT (''),
    [zip] nvarchar(10) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [dbo].[shop_order_item] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [order_no] nvarchar(50) NOT NULL DEFAULT (''),
    [goods_id] int NOT NULL DEFAULT (0),
    [item_id] int NOT NULL DEFAULT (0),
    [name] nvarchar(200) NOT NULL DEFAULT (''),
    [no] nvarchar(50) NOT NULL DEFAULT (''),
    [color] nvarchar(50) NOT NULL DEFAULT (''),
    [size] nvarchar(50) NOT NULL DEFAULT (''),
    [price] decimal(18,2) NOT NULL DEFAULT (0),
    [num] int NOT NULL DEFAULT (0),
    [weight] int NOT NULL DEFAULT (0),
    [cover] nvarchar(200) NOT NULL DEFAULT (''),
    [dele] tinyint NOT NULL DEFAULT (0)
);

-- ---------------------------------------------------------------- views
-- One live item per goods and colour (the first by id), as wap/list.aspx.cs lists them.
CREATE VIEW [dbo].[View_item_groupby_color] AS
SELECT i.[goods_id], i.[id], i.[hits], i.[color_id], i.[color], i.[trades], i.[price]
FROM [dbo].[shop_goods_item] i
WHERE i.[dele] = 0 AND i.[id] IN (SELECT MIN(x.[id]) FROM [dbo].[shop_goods_item] x WHERE x.[dele] = 0 GROUP BY x.[goods_id], x.[color_id]);

-- The live image of each goods and spec value (the first by image id), for web (iswap = 0) and wap (iswap = 1).
CREATE VIEW [dbo].[View_value_images] AS
SELECT gvi.[goods_id], gvi.[value_id], gvi.[iswap], gi.[path], gi.[filename], gi.[fileext]
FROM [dbo].[shop_goods_valueimage] gvi
INNER JOIN [dbo].[shop_goods_image] gi ON gi.[dele] = 0 AND gi.[id] = gvi.[image_id]
WHERE gvi.[dele] = 0 AND gvi.[image_id] = (SELECT MIN(y.[image_id]) FROM [dbo].[shop_goods_valueimage] y INNER JOIN [dbo].[shop_goods_image] z ON z.[dele] = 0 AND z.[id] = y.[image_id] WHERE y.[dele] = 0 AND y.[goods_id] = gvi.[goods_id] AND y.[value_id] = gvi.[value_id] AND y.[iswap] = gvi.[iswap]);
