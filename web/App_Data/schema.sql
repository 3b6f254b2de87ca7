-- The Lorvanex database: every table and column that Lorvanex.Objects reads and writes.
-- Dates are TEXT, as the data classes write them (DateTime.ToString()).
CREATE TABLE [config] (
  Config_Title TEXT, Config_TitleExtends TEXT, Config_Keywords TEXT, Config_Description TEXT,
  Config_CopyRight TEXT, Config_MainDomain TEXT, Config_Template TEXT, Config_Theme TEXT,
  Smtp_Server TEXT, Smtp_Account TEXT, Smtp_Password TEXT, Smtp_Sender TEXT, Smtp_ReplyTo TEXT,
  Product_Thumb_Width INTEGER, Product_Thumb_Height INTEGER,
  FilePath_Base TEXT, FilePath_ProductImages TEXT, FilePath_ProductThumbs TEXT);
CREATE TABLE [Admin] (Admin_ID INTEGER PRIMARY KEY AUTOINCREMENT, Admin_UserName TEXT, Admin_PassWord TEXT);
CREATE TABLE [AppParameter] (AppParameter_ID INTEGER PRIMARY KEY AUTOINCREMENT, AppParameter_Name TEXT, AppParameter_Type TEXT, AppParameter_Value TEXT);
CREATE TABLE [ArticleClass] (ArticleClass_ID INTEGER PRIMARY KEY AUTOINCREMENT, ArticleClass_Name TEXT, ArticleClass_PathName TEXT,
  ArticleClass_Keywords TEXT, ArticleClass_Description TEXT, ArticleClass_ParentID INTEGER DEFAULT 0, ArticleClass_Position INTEGER DEFAULT 0);
CREATE TABLE [Article] (Article_ID INTEGER PRIMARY KEY AUTOINCREMENT, Article_Title TEXT, Article_FileName TEXT, Article_KeyWords TEXT,
  Article_Description TEXT, Article_Content TEXT, Article_ClassID INTEGER DEFAULT 0, Article_Date TEXT);
CREATE TABLE [MenuGroup] (MenuGroup_ID INTEGER PRIMARY KEY AUTOINCREMENT, MenuGroup_Name TEXT, MenuGroup_Sign TEXT);
CREATE TABLE [Menu] (Menu_ID INTEGER PRIMARY KEY AUTOINCREMENT, Menu_GroupID INTEGER DEFAULT 0, Menu_ParentID INTEGER DEFAULT 0,
  Menu_Position INTEGER DEFAULT 0, Menu_Title TEXT, Menu_Url TEXT, Menu_LinkID TEXT, Menu_LinkClass TEXT);
CREATE TABLE [PageGroup] (PageGroup_ID INTEGER PRIMARY KEY AUTOINCREMENT, PageGroup_Name TEXT, PageGroup_PathName TEXT);
CREATE TABLE [Page] (Page_ID INTEGER PRIMARY KEY AUTOINCREMENT, Page_GroupID INTEGER DEFAULT 0, Page_Title TEXT, Page_FileName TEXT,
  Page_KeyWords TEXT, Page_Description TEXT, Page_Content TEXT, Page_Date TEXT, Page_GroupDefault INTEGER DEFAULT 0);
CREATE TABLE [ProductClass] (ProductClass_ID INTEGER PRIMARY KEY AUTOINCREMENT, ProductClass_Name TEXT, ProductClass_PathName TEXT,
  ProductClass_Path TEXT, ProductClass_Keywords TEXT, ProductClass_Description TEXT, ProductClass_AttributeSet TEXT,
  ProductClass_ParentID INTEGER DEFAULT 0, ProductClass_Position INTEGER DEFAULT 0);
CREATE TABLE [Product] (Product_ID INTEGER PRIMARY KEY AUTOINCREMENT, Product_Name TEXT, Product_FileName TEXT, Product_KeyWords TEXT,
  Product_Description TEXT, Product_Detail TEXT, Product_ClassID INTEGER DEFAULT 0, Product_Date TEXT, Product_Price REAL DEFAULT 0,
  Product_LinkTitle TEXT, Product_Number TEXT, Product_Properties TEXT, Product_PicSrc TEXT, Product_PicThumb TEXT);

-- The seed: the one settings row, and the admin account "admin" with the password "admin888" (its MD5 hash).
INSERT INTO [config] VALUES ('Lorvanex', ' - a Lorvanex site', 'lorvanex', 'A site made with Lorvanex', 'Copyright Lorvanex', 'localhost',
  'Default', 'Default', '', '', '', '', '', 120, 90, '~/Upload/', '~/Upload/Product/Images/', '~/Upload/Product/Thumbs/');
INSERT INTO [Admin] (Admin_UserName, Admin_PassWord) VALUES ('admin', '7FEF6171469E80D32C0559F88B377245');
