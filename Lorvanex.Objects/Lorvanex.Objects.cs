/*
 * Maps rows of an OLE DB database onto plain model objects and site-wide settings. MenuGroup and
 * ProductClass each keep one static connection and one shared command, opened in a static
 * constructor from the "connstr" connection string. Every query method locks on that connection
 * while it rewrites CommandText, runs the query and closes its reader. Reads fill MenuGroupModel
 * and ProductClassModel through a private getObj mapper, and they fall back to a model holding
 * placeholder values when no row matches. SiteConfigDB copies the first row of the config table
 * into ASP.NET application state, SiteConfig serves those cached values, and Config carries new
 * values into SiteConfigDB.Update, which reloads the cache after a write.
 */
namespace Lorvanex.Objects
{
	using System;
	using System.Data.OleDb;
	using System.Configuration;
	using System.Data;
    using System.Web;
    using System.Web.Hosting;
	/// <summary>
	/// 文章内容
	/// </summary>
	public class ArticleModel
	{
		/// <summary>
		/// 根据传入的属性名获取文章内对应的属性值
		/// </summary>
		/// <param name="attname">属性名</param>
		/// <returns>属性值,失败返回空字符串</returns>
		public string GetValue(string attname)
		{
			string returnvalue = "";
			// Names are compared after ToLower, so "ID", "Id" and "id" select the same case.
			// attname must not be null because ToLower is called on it.
			switch(attname.ToLower())
			{
				case "id" :
					returnvalue = ID.ToString();
					break;
                case "classid":
					returnvalue = ClassID.ToString();
					break;
				case "date" :
					// The pattern gives a four-digit year and a two-digit month and day, joined by
					// the CJK markers written in the pattern, so a day in March shows its month as
					// "03".
					returnvalue = Date.ToString("yyyy年MM月dd日");
					break;

				case "filename":
					// ToString on a null string throws here and in the three cases below. The
					// constructor's "NotFound" defaults prevent that unless a caller assigns null.
					returnvalue = FileName.ToString();
					break;
				case "keywords":
					returnvalue = Keywords.ToString();
					break;
				case "description":
					returnvalue = Description.ToString();
					break;
				case "content":
					returnvalue = Content.ToString();
					break;
				// Any unrecognised name, including "title" itself, falls through to Title, so a
				// misspelt attribute returns the title instead of an empty string.
				default :
					returnvalue = Title;
					break;
			}
			return returnvalue;
		}
		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		public ArticleModel()
		{
			// -1 and the "NotFound" strings mark an article that was never filled, and they keep
			// GetValue away from null. Date starts at the current local time.
			id = -1;
            classid = 0;
			date = DateTime.Now;
			title = "NotFound";
			filename = "NotFound";
			keywords = "NotFound";
			description = "NotFound";
			content = "NotFound";
		}
		private int id;
		/// <summary>
		/// 获取和设置ID
		/// </summary>
		/// <returns>返回页面的id</returns>
		public int ID
		{
			get{return id;}
			set{id = value;}
		}
        private int classid;
        /// <summary>
        /// 获取和设置栏目ID
        /// </summary>
        public int ClassID
        {
            get
            {
                return classid;
            }
            set
            {
                classid = value;
            }
        }
		private string title;
		/// <summary>
		/// 获取和设置标题
		/// </summary>
		public string Title
		{
			get{return title;}
			set{title = value;}
		}
		private string filename;
		/// <summary>
		/// 获取和设置文件名名
		/// </summary>
		public string FileName
		{
			get{return filename;}
			set{filename = value;}
		}
		private string keywords;
		/// <summary>
		/// 获取和设置关键词
		/// </summary>
		public string Keywords
		{
			get{return keywords;}
			set{keywords = value;}
		}
		private string description;
		/// <summary>
		/// 获取和设置文章简短描述
		/// </summary>
		public string Description
		{
			get{return description;}
			set{description = value;}
		}
		private string content;
		/// <summary>
		/// 获取和设置文章内容
		/// </summary>
		public string Content
		{
			get{return content;}
			set{content = value;}
		}
		private DateTime date;
		/// <summary>
		/// 获取和设置文章发布时间
		/// </summary>
		public DateTime Date
		{
			get{return date;}
			set{date = value;}
		}
		#endregion
	}




	/// <summary>
	/// 菜单组操作类
	/// </summary>
	public class MenuGroup
	{
		/// <summary>
		/// Each of these classes has its own static connection and command, so MenuGroup,
		/// ProductClass and SiteConfigDB hold separate connections and separate locks.
		/// </summary>
		private static OleDbConnection db;
		/// <summary>
		/// This one command is reused by every method, and each method overwrites CommandText. It
		/// may only be used while the lock on db is held.
		/// </summary>
		private static OleDbCommand cmd;

		/// <summary>
		/// 构造函数中加载数据库连接对象
		/// </summary>
		static MenuGroup()
		{
			if(db==null)
			{
				// When web.config has no "connstr" entry, db stays an unopened connection without
				// a connection string, and cmd stays null.
				db = new OleDbConnection();
				//通过webconfig加载数据库配置
				if(System.Configuration.ConfigurationManager.ConnectionStrings["connstr"]!=null)
				{
					string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
					db.ConnectionString = connstr;
					// The connection is opened once here and then stays open for later queries.
					// cmd is bound to it.
					db.Open();
					cmd = db.CreateCommand();
				}

			}
			else
			{
				if(db.State == ConnectionState.Broken || db.State == ConnectionState.Closed)
				{
					db.Open();
				}
			}


		}
		/// <summary>
		/// 析构函数加入清理
		/// </summary>
		~MenuGroup()
		{
			// These checks act on the static fields shared by the whole class, not on anything
			// that belongs to one instance.
			if (db.State == ConnectionState.Open)
			{
				db.Close();
				cmd.Dispose();
			}
			db.Dispose();
		}







		/// <summary>
		/// 根据数据行填充对象属性的方法
		/// </summary>
		/// <returns>填充后对象</returns>
		private static MenuGroupModel getObj(IDataReader dbobj)
		{
			// The model starts with the -1/"NotFound" defaults, so a null reader yields those
			// placeholders. The caller must already have positioned the reader on a row with Read.
			MenuGroupModel obj = new MenuGroupModel();
			if (dbobj != null)
			{
				obj.Name = dbobj["MenuGroup_Name"].ToString();
				// Convert.ToInt32 throws on a DBNull ID. Name and Sign go through ToString, which
				// turns DBNull into an empty string.
				obj.ID = Convert.ToInt32(dbobj["MenuGroup_ID"]);
				obj.Sign = dbobj["MenuGroup_Sign"].ToString();
              
				// This clears only the local parameter. The caller still owns the reader and
				// closes it.
				dbobj = null;
			}

			return obj;
		}
		/// <summary>
		/// 根据菜单组ID获取指定属性值
		/// </summary>
		/// <param name="menugroupid">需要获取的对象ID</param>
		/// <param name="column">属性的名称"ID","Sign","name"</param>
		/// <returns>属性值</returns>
		public static string GetColumnValue(int menugroupid,string column)
		{
			// Locking on the shared connection keeps two threads from interleaving their
			// CommandText changes and executions on the single command.
			lock (db) {
			string returnvalue="";
			string columnname ;
			// The switch maps the caller's word to a fixed column identifier, so only these three
			// column names can reach the SQL text. Anything other than "sign" or "id" reads the
			// name column.
			switch (column.ToLower())
			{
				case "sign":
					columnname = "MenuGroup_Sign";
					break;

				case "id":
					columnname = "MenuGroup_ID";
					break;

				default :
					columnname = "MenuGroup_Name";
					break;
			}

			cmd.CommandText = "Select "+columnname+" From [MenuGroup] where MenuGroup_ID = "+menugroupid;
			// ExecuteScalar returns null when no row has that ID, and the method then returns
			// "NotFound". A DBNull value in an existing row becomes an empty string through
			// ToString.
			object column_obj= cmd.ExecuteScalar();
			if(column_obj!=null)
			{
				returnvalue= column_obj.ToString();
			}
			else
			{
				returnvalue = "NotFound";
			}
			return returnvalue;

			}
		}
		/// <summary>
		/// 根据传进来的菜单组ID查找菜单组
		/// </summary>
		/// <param name="menugroupid">菜单组ID</param>
		/// <returns>查找到的菜单组对象，失败返回空对象</returns>
		public static MenuGroupModel SelectSingle(int menugroupid)
		{
			lock (db) {
			// The integer ID is formatted straight into the SQL text. Top 1 together with
			// CommandBehavior.SingleRow limits the reader to one row.
			cmd.CommandText = "Select Top 1 * From [MenuGroup] where MenuGroup_ID = "+ menugroupid;
			IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
			MenuGroupModel returnvalue;
			//读取一条数据，如果存在，就返回结果
			if(dbobj.Read())
			{
				returnvalue = getObj(dbobj);
			}
			else//否则返回一个空菜单组对象
			{
				returnvalue = new MenuGroupModel();
			}
			//记得关闭
			dbobj.Close();
			//记得dispose
			dbobj.Dispose();

			return returnvalue;
			}
		}
		/// <summary>
		/// 根据传进来的菜单组查找菜单组
		/// </summary>
		/// <param name="groupname">菜单组菜单昵称</param>
		/// <returns>查找到的菜单组对象，失败返回空对象</returns>
		public static MenuGroupModel SelectSingle(string groupname)
		{
			lock (db) {
			// Single quotes are doubled inside the literal, so the input a'b is sent as 'a''b'. A
			// null name is compared against an empty string.
			cmd.CommandText = "Select Top 1 * From [MenuGroup] where MenuGroup_Name = '"+ (groupname == null ? "" : groupname.Replace("'","''"))+"'";
			IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
			MenuGroupModel returnvalue;
			//读取一条数据，如果存在，就返回结果
			if(dbobj.Read())
			{
				returnvalue = getObj(dbobj);
			}
			else//否则返回一个空菜单组对象
			{
				returnvalue = new MenuGroupModel();
			}
			//记得关闭
			dbobj.Close();
			//记得dispose
			dbobj.Dispose();

			return returnvalue;
			}
		}
		/// <summary>
		/// 获取最后一个菜单组对象，如果不存在，返回空对象
		/// </summary>
		/// <remarks>
		///  2008-10-24 用来判断首次保存是否成功。
		/// </remarks>
		public static MenuGroupModel SelectSingle()
		{
			lock (db) {
			// Descending ID order with Top 1 returns the row with the largest ID. An empty table
			// gives back the placeholder model.
			cmd.CommandText = "Select Top 1 * From [MenuGroup] order by MenuGroup_ID Desc";
			IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
			MenuGroupModel returnvalue;
			//读取一条数据，如果存在，就返回结果
			if(dbobj.Read())
			{
				returnvalue = getObj(dbobj);
			}
			else//否则返回一个空菜单组对象
			{
				returnvalue = new MenuGroupModel();
			}
			//记得关闭
			dbobj.Close();
			//记得dispose
			dbobj.Dispose();

			return returnvalue;
			}
		}
		/// <summary>
		/// 查询所有的菜单组，返回菜单组列表
		/// </summary>
		/// <returns>菜单组列表</returns>
		public static MenuGroupModel[] Select()
		{
			lock (db) {
			//首先查询所有的有效菜单的个数
			cmd.CommandText = "Select count(*) From [MenuGroup]";
			// The array is sized by a count taken first and then filled in reader order. With no
			// rows the result is an empty array, not null.
			MenuGroupModel[] returnvalue = new MenuGroupModel[Convert.ToInt32(cmd.ExecuteScalar())];
			// There is no ORDER BY, so groups come back in whatever order the provider returns
			// them.
			cmd.CommandText = "Select * From [MenuGroup]";
			IDataReader dbobj = cmd.ExecuteReader();
			int i = 0;
			while(dbobj.Read())
			{
				returnvalue[i] = getObj(dbobj);
				i++;
			}
			dbobj.Close();
			dbobj.Dispose();
			return returnvalue;

			}
		}
		/// <summary>
		/// 删除菜单组
		/// </summary>
		/// <param name="id">菜单组ID</param>
		/// <returns>成功true，失败false</returns>
		public static bool Delete(int id)
		{
			lock (db) {
			cmd.CommandText = "Delete From [MenuGroup] where MenuGroup_ID = "+id.ToString();
			// ExecuteNonQuery returns the number of deleted rows. Convert.ToBoolean turns 0 into
			// false and any other count, such as 1, into true.
			return Convert.ToBoolean(cmd.ExecuteNonQuery());
			}
		}
		/// <summary>
		/// 更新菜单组，以菜单组ID做参照，更改除ID以外的其他选项，包括name在内（慎用）,如果存在重名，则更新失败
		/// </summary>
		/// <param name="menugroup">待修改菜单组的类实例</param>
		/// <returns>成功true，失败false</returns>
		public static bool Update(MenuGroupModel menugroup)
		{
			lock (db) {
			bool returnvalue = false;
			// CheckExistNameOrSign locks the same monitor that is already held here. C# locks are
			// re-entrant for the owning thread, so the nested call does not block.
			if(!CheckExistNameOrSign(menugroup.ID,menugroup.Name,menugroup.Sign))
			{
				// The check above leaves out the group's own row, so keeping its current name or
				// sign passes. Name and Sign must be non-null for Replace.
				cmd.CommandText ="Update [MenuGroup] Set MenuGroup_Name='"+menugroup.Name.Replace("'","''")+"',MenuGroup_Sign = '"+menugroup.Sign.Replace("'","''")+"' where MenuGroup_ID = "+menugroup.ID.ToString();
				returnvalue =  Convert.ToBoolean(cmd.ExecuteNonQuery());				
			}
			return returnvalue;
			}
		}
		/// <summary>
		/// 添加新的菜单组，名称和标识都不重复的时候才可以执行添加，其他情况不添加
		/// </summary>
		public static MenuGroupModel Add(MenuGroupModel menugroup)
		{
			lock (db) {
			// A new model still has its default ID of -1 here, so the clash check compares it
			// against every row whose ID is not -1.
			if(!CheckExistNameOrSign(menugroup.ID,menugroup.Name,menugroup.Sign)) //检查菜单是不是已经存在了，如果存在就不添加
			{
				// The ID column is left out of the insert, so the database assigns the ID.
				cmd.CommandText = "Insert Into [MenuGroup] (MenuGroup_Name,MenuGroup_Sign)Values('"+menugroup.Name.Replace("'","''")+"','"+menugroup.Sign.Replace("'","''") +"') ";
				if(cmd.ExecuteNonQuery()>0) //写入成功
				{
					//获取写入菜单的菜单ID
					cmd.CommandText = "select MenuGroup_ID From [MenuGroup] where MenuGroup_Name = '"+menugroup.Name.Replace("'","''")+"' And MenuGroup_Sign = '"+menugroup.Sign.Replace("'","''")+"' Order By MenuGroup_ID Desc";
					menugroup.ID = Convert.ToInt32(cmd.ExecuteScalar());
				}
			}
			// When a clash is found nothing is written and the model comes back unchanged, so a
			// new model keeps ID -1.
			return menugroup;
			}
		}


		/// <summary>
		/// 检索名称或者菜单标识有没有重名的，如果有，返回true，不可更新/插入
		/// </summary>
		public static bool CheckExistNameOrSign(int id,string name ,string sign)
		{
			lock (db) {
			// This counts other rows that share either the name or the sign, so a clash on one of
			// the two is enough. For example, id 3 with sign "nav" counts a row 7 whose sign is
			// "nav", giving 1 and therefore true.
			cmd.CommandText = "Select Count(*) From [MenuGroup] Where (MenuGroup_Name='"+name.Replace("'","''")+"' or MenuGroup_Sign = '"+sign.Replace("'","''" )+"') And MenuGroup_ID <> "+id.ToString();
			// Convert.ToBoolean turns a count of 0 into false and any positive count into true.
			return Convert.ToBoolean(cmd.ExecuteScalar());
			}
		}
	}

	/// <summary>
	/// Holds one menu group row. A fresh instance carries -1 and "NotFound", and MenuGroup hands
	/// that instance back when no row matches.
	/// </summary>
	public class MenuGroupModel
	{




		public MenuGroupModel()
		{
			ID  = -1;
			Name = "NotFound";
			Sign = "NotFound";
		}



		public string GetValue(string attname)
		{
			String returnvalue = "";
			// Matching ignores case. Any name other than "id" or "sign" returns Name, and a null
			// attname throws at ToLower.
			switch(attname.ToLower())
			{
				case "id" :
					returnvalue = ID.ToString();
					break;
				case "sign" :
					returnvalue = Sign.ToString();
					break;
				default :
					returnvalue = Name;
					break;
			}
			return returnvalue;
		}



		#region 属性

		private int id;
		public int ID
		{
			get{return id;}
			set{id = value;}
		}













		private string name;
		public string Name
		{
			get{return name;}
			set{name = value;}
		}



		private string sign;
		public string Sign
		{
			get{return sign;}
			set{sign = value;}
		}
		#endregion
	}


	public class SiteConfigDB
	{
		private static OleDbConnection db;
		private static OleDbCommand cmd;

		#region 构造函数
		/// <summary>
		/// 构造函数中加载数据库连接对象
		/// </summary>
		static  SiteConfigDB()
		{
			// There is no null check here. A static constructor runs once per application domain,
			// so the connection is created exactly once.
			db = new OleDbConnection();
			//通过webconfig加载数据库配置
			if(System.Configuration.ConfigurationManager.ConnectionStrings["connstr"]!=null)
			{
				string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
				db.ConnectionString = connstr;
				db.Open();
				cmd = db.CreateCommand();
			}

		}
		/// <summary>
		/// 析构函数加入清理
		/// </summary>
		~SiteConfigDB()
		{
			cmd.Dispose();
			db.Close();
			db.Dispose();
		}
		#endregion
		public static void Ini_SiteConfig()
		{
			lock (db) {
			cmd.CommandText = "select * from [config]";
			// CommandBehavior.SingleRow together with a single Read uses only the first row, so
			// the config table is treated as one row of settings.
			IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
			if(dbobj.Read())
			{
                // Application.Lock keeps other lockers of application state out while the whole
                // set of keys is replaced. It needs HttpContext.Current, so this must run during a
                // request.
                System.Web.HttpContext.Current.Application.Lock();
				System.Web.HttpContext.Current.Application["config.SiteTitle"] = dbobj["Config_Title"].ToString();
				System.Web.HttpContext.Current.Application["config.SiteTitleExtends"] = dbobj["Config_TitleExtends"].ToString();
				System.Web.HttpContext.Current.Application["config.SiteKeywords"] = dbobj["Config_Keywords"].ToString();
				System.Web.HttpContext.Current.Application["config.SiteDescription"] = dbobj["Config_Description"].ToString();
				System.Web.HttpContext.Current.Application["config.SiteCopyRight"] = dbobj["Config_CopyRight"].ToString();
				System.Web.HttpContext.Current.Application["config.MainDomain"] = dbobj["Config_MainDomain"].ToString();
				System.Web.HttpContext.Current.Application["config.Template"] = dbobj["Config_Template"].ToString();
				System.Web.HttpContext.Current.Application["config.Theme"] = dbobj["Config_Theme"].ToString();
				System.Web.HttpContext.Current.Application["config.SmtpServer"] = dbobj["Smtp_Server"].ToString();
				System.Web.HttpContext.Current.Application["config.SmtpAccount"] = dbobj["Smtp_Account"].ToString();
				System.Web.HttpContext.Current.Application["config.SmtpPassword"] = dbobj["Smtp_Password"].ToString();
				System.Web.HttpContext.Current.Application["config.SmtpSender"] = dbobj["Smtp_Sender"].ToString();
				System.Web.HttpContext.Current.Application["config.SmtpReplyTo"] = dbobj["Smtp_ReplyTo"].ToString();
                // The thumbnail sizes are cached as strings, and SiteConfig converts them back to
                // int.
                System.Web.HttpContext.Current.Application["config.ProductThumbWidth"] = dbobj["Product_Thumb_Width"].ToString();
                System.Web.HttpContext.Current.Application["config.ProductThumbHeight"] = dbobj["Product_Thumb_Height"].ToString();
                System.Web.HttpContext.Current.Application["config.FilePathBase"] = dbobj["FilePath_Base"].ToString();
                System.Web.HttpContext.Current.Application["config.FilePathProductImages"] = dbobj["FilePath_ProductImages"].ToString();
                System.Web.HttpContext.Current.Application["config.FilePathProductThumbs"] = dbobj["FilePath_ProductThumbs"].ToString();
				// config.Updated is the marker that SiteConfig checks. It is written only when a
				// row was read, so an empty config table leaves it unset.
				System.Web.HttpContext.Current.Application["config.Updated"] = System.DateTime.Now.ToString();

                System.Web.HttpContext.Current.Application.UnLock();

			}
			dbobj.Close();
			dbobj.Dispose();
			}
		}
		public static bool Update(Config config)
		{
			lock (db) {
			bool returnvalue = false; 
			// With no WHERE clause, every row of config is updated. The thumbnail sizes go in as
			// bare numbers, and every string property of config must be non-null for Replace.
			string sql ="update [config] set config_title = '"+config.Title.Replace("'","''")+"',config_titleextends = '"+config.TitleExtends.Replace("'","''")+"',config_keywords = '"+config.Keywords.Replace("'","''")+
				"',config_description = '"+config.Description.Replace("'","''")+"',config_maindomain = '"+config.MainDomain.Replace("'","''")+"',config_template = '"+config.Template.Replace("'","''")+"',config_theme = '"+config.Theme.Replace("'","''")+"',config_copyright = '"+config.Copyright.Replace("'","''")+"',smtp_server = '"+config.SmtpServer.Replace("'","''")+"',smtp_account = '"+config.SmtpAccount.Replace("'","''")+"',smtp_password = '"+config.SmtpPassword.Replace("'","''")+"',smtp_sender = '"+config.SmtpSender.Replace("'","''")+"',smtp_replyto= '"+config.SmtpReplyTo.Replace("'","''")+"',FilePath_Base= '"+config.FilePathBase.Replace("'","''")+"',FilePath_ProductImages= '"+config.FilePathProductImages.Replace("'","''")+"',FilePath_ProductThumbs= '"+config.FilePathProductThumbs.Replace("'","''")+"',Product_Thumb_Width= "+config.ProductThumbWidth.ToString()+",Product_Thumb_Height= "+config.ProductThumbHeight.ToString()+"";
			cmd.CommandText = sql;
			// The cache is reloaded only when at least one row changed. Ini_SiteConfig re-enters
			// the lock this thread already holds.
			if(cmd.ExecuteNonQuery()>0)
			{
				returnvalue = true;
				Ini_SiteConfig();
			}
			
			return returnvalue;
			}
		}
		/// <summary>
		/// 改变模板内容
		/// </summary>
		public static bool ActiveTemplate(string tplFolder,string themeFolder)
		{
			lock (db) {
			bool returnvalue = false; 
			// Only the template and theme columns change, again across every row of config, and
			// the cache is reloaded afterwards as in Update.
			string sql ="update config set Config_Template = '"+tplFolder.Replace("'","''")+"',Config_Theme='" +themeFolder.Replace("'","''") +"'";
			cmd.CommandText = sql;
			if(cmd.ExecuteNonQuery()>0)
			{
				returnvalue = true;
				Ini_SiteConfig();
			}
			
			return returnvalue;
			}
		}





	}
	public static class SiteConfig
	{
		/// <summary>
		/// This runs once, on the first use of SiteConfig, and reads HttpContext.Current, so the
		/// first access must happen inside a request. Settings are loaded only when no load marker
		/// exists yet, so a cache filled earlier by SiteConfigDB is reused.
		/// </summary>
		static SiteConfig()
		{
			if(HttpContext.Current.Application["config.Updated"] == null)
			{
				SiteConfigDB.Ini_SiteConfig();
			}


		}
		/// <summary>
		/// 网站根图径
		/// </summary>
		public static string BasePath
		{
			get
			{	
				// At the site root ApplicationVirtualPath is "/", which gives "/". Under a virtual
				// directory such as "/shop" the result is "/shop/", so callers can append a
				// relative path directly.
				return (HostingEnvironment.ApplicationVirtualPath.Length>1)?HostingEnvironment.ApplicationVirtualPath+"/":"/";
			}
		}
		public static string Title
		{
			get
			{
				// Each getter reads the cached application value. A missing key yields null, and
				// ToString then throws, so these getters depend on Ini_SiteConfig having found a
				// row.
				return HttpContext.Current.Application["config.SiteTitle"].ToString();
			}
		}
		public static string Keywords
		{
			get
			{
				return HttpContext.Current.Application["config.SiteKeywords"].ToString();
			}
		}
		public static string Description
		{
			get
			{
				return HttpContext.Current.Application["config.SiteDescription"].ToString();
			}
		}
		public static string Copyright
		{
			get
			{
				return HttpContext.Current.Application["config.SiteCopyright"].ToString();
			}
		}
		public static string TitleExtends
		{
			get
			{
				return HttpContext.Current.Application["config.SiteTitleExtends"].ToString();
			}
		}

		public static string MainDomain
		{
			get
			{
				return HttpContext.Current.Application["config.MainDomain"].ToString();
			}
		}
		public static string Template
		{
			get
			{
				return HttpContext.Current.Application["config.Template"].ToString();
			}
		}
		public static string Theme
		{
			get
			{
				return HttpContext.Current.Application["config.Theme"].ToString();
			}
		}

		public static string SmtpServer
		{
			get
			{
				return HttpContext.Current.Application["config.SmtpServer"].ToString();
			}
		}
		public static string SmtpAccount
		{
			get
			{
				return HttpContext.Current.Application["config.SmtpAccount"].ToString();
			}
		}
		public static string SmtpPassword
		{
			get
			{
				return HttpContext.Current.Application["config.SmtpPassword"].ToString();
			}
		}
		public static string SmtpSender
		{
			get
			{
				return HttpContext.Current.Application["config.SmtpSender"].ToString();
			}
		}
		public static string SmtpReplyTo
		{
			get
			{
				return HttpContext.Current.Application["config.SmtpReplyTo"].ToString();
			}
		}
        public static string FilePathBase
        {

            get
            {
                return HttpContext.Current.Application["config.FilePathBase"].ToString();
            }

        }
        public static string FilePathProductImages
        {

            get
            {
                return HttpContext.Current.Application["config.FilePathProductImages"].ToString();
            }

        }
        public static string FilePathProductThumbs
        {

            get
            {
                return HttpContext.Current.Application["config.FilePathProductThumbs"].ToString();
            }

        }
        public static int ProductThumbWidth
        {

            get
            {
                // Convert.ToInt32 parses the cached string. A missing value (null) gives 0 instead
                // of throwing.
                return Convert.ToInt32(HttpContext.Current.Application["config.ProductThumbWidth"]);
            }

        }
        public static int ProductThumbHeight
        {

            get
            {
                return Convert.ToInt32(HttpContext.Current.Application["config.ProductThumbHeight"]);
            }

        }
		public static string Updated
		{
			get
			{
                // This holds the DateTime.Now text of the last load, and it doubles as the marker
                // checked by the static constructor.
                return HttpContext.Current.Application["config.Updated"].ToString();
			}
		}

	}
	/// <summary>
	/// Carries the values that SiteConfigDB.Update writes. Every string property is passed through
	/// Replace there, so each must be set to a non-null value before the call.
	/// </summary>
	public class Config
	{
		private string title;
		public string Title{
			get{return title;}
			set{title = value;}
		}
		private string keywords;
		public string Keywords{
			get{return keywords;}
			set{keywords = value;}
		}
		private string description;
		public string Description{
			get{return description;}
			set{description = value;}
		}
		private string copyright;
		public string Copyright{
			get{return copyright;}
			set{copyright = value;}
		}
		private string titleextends;
		public string TitleExtends{
			get{return titleextends;}
			set{titleextends = value;}
		}
		private string maindomain;
		public string MainDomain{
			get{return maindomain;}
			set{maindomain = value;}
		}
		private string template;
		public string Template{
			get{return template;}
			set{template = value;}
		}
		private string theme;
		public string Theme{
			get{return theme;}
			set{theme = value;}
		}
		private string smtpserver;
		public string SmtpServer{
			get{return smtpserver;}
			set{smtpserver = value;}
		}
		private string smtpaccount;
		public string SmtpAccount{
			get{return smtpaccount;}
			set{smtpaccount = value;}
		}
		private string smtppassword;
		public string SmtpPassword{
			get{return smtppassword;}
			set{smtppassword = value;}
		}
		private string smtpsender;
		public string SmtpSender{
			get{return smtpsender;}
			set{smtpsender = value;}
		}
		private string smtpreplyto;
		public string SmtpReplyTo{
			get{return smtpreplyto;}
			set{smtpreplyto = value;}
		}

        /// <summary>
        /// These are public fields. The two int fields default to 0, and Update writes that 0 as
        /// the thumbnail size if they are left unset.
        /// </summary>
        public string FilePathBase;
        public string FilePathProductImages;
        public string FilePathProductThumbs;
        public int ProductThumbHeight;
        public int ProductThumbWidth;

		
	}
	public class ProductClass
	{
		private static OleDbConnection db;
		private static OleDbCommand cmd;

		/// <summary>
		/// 构造函数中加载数据库连接对象
		/// </summary>
		static ProductClass()
		{
			// This uses the same one-time setup as MenuGroup but with a separate connection and
			// command of its own.
			if(db==null)
			{
				db = new OleDbConnection();
				//通过webconfig加载数据库配置
				if(System.Configuration.ConfigurationManager.ConnectionStrings["connstr"]!=null)
				{
					string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
					db.ConnectionString = connstr;
					db.Open();
					cmd = db.CreateCommand();
				}

			}
			else
			{
                if (db.State == ConnectionState.Broken || db.State == ConnectionState.Closed)
				{
					db.Open();
				}
			}


		}
		/// <summary>
		/// 析构函数加入清理
		/// </summary>
		~ProductClass()
		{
			if (db.State == ConnectionState.Open)
			{
				db.Close();
				cmd.Dispose();
			}
			db.Dispose();
		}







		/// <summary>
		/// 根据数据行填充对象属性的方法
		/// </summary>
		/// <returns>填充后对象</returns>
		private static ProductClassModel getObj(IDataReader dbobj)
		{
			// Starts from the -1/"NotFound" placeholders and overwrites them from the current row.
			// ID and ParentID go through Convert.ToInt32, so a DBNull in either throws.
			ProductClassModel obj = new ProductClassModel();
			if (dbobj != null)
			{

				obj.ID = Convert.ToInt32(dbobj["ProductClass_ID"]);
				obj.Name = dbobj["ProductClass_Name"].ToString();
				obj.PathName = dbobj["ProductClass_PathName"].ToString();
				obj.Path = dbobj["ProductClass_Path"].ToString();
				obj.Keywords = dbobj["ProductClass_Keywords"].ToString();
				obj.Description = dbobj["ProductClass_Description"].ToString();
				obj.AttributeSet = dbobj["ProductClass_AttributeSet"].ToString();
				obj.ParentID = Convert.ToInt32(dbobj["ProductClass_ParentID"]);
				// The database column is ProductClass_Position, which the model exposes as
				// OrderBy. GetColumnValue also maps "orderby" to that column.
				obj.OrderBy = Convert.ToInt32(dbobj["ProductClass_Position"]);
				dbobj = null;
			}

			return obj;
		}
		/// <summary>
		/// 根据分类ID获取指定属性值
		/// </summary>
		/// <param name="productclassid">需要获取的对象ID</param>
		/// <param name="column">属性的名称"ID","PathName","Path","Keywords","Description","AttributeSet","OrderBy","ParentID","Name"</param>
		/// <returns>属性值</returns>
		public static string GetColumnValue(int productclassid,string column)
		{
			lock (db) {
			string returnvalue="";
			string columnname ;
			// Maps the caller's word to a fixed column identifier. Unknown words read the name
			// column, and a missing row yields "NotFound" as in MenuGroup.
			switch (column.ToLower())
			{
				case "pathname":
					columnname = "ProductClass_PathName";
					break;

				case "id":
					columnname = "ProductClass_ID";
					break;
				case "path":
					columnname = "ProductClass_Path";
					break;
				case "keywords":
					columnname = "ProductClass_Keywords";
					break;
				case "description":
					columnname = "ProductClass_Description";
					break;
				case "attributeset":
					columnname = "ProductClass_AttributeSet";
					break;
				case "orderby":
					columnname = "ProductClass_Position";
					break;
				case "parentid":
					columnname = "ProductClass_ParentID";
					break;
				default :
					columnname = "ProductClass_Name";
					break;
			}

			//检索productclassid是否存在的语句
			cmd.CommandText = "Select "+columnname+" From [ProductClass] where ProductClass_ID = "+productclassid;
			object column_obj= cmd.ExecuteScalar();
			if(column_obj!=null)
			{
				returnvalue= column_obj.ToString();
			}
			else
			{
				returnvalue = "NotFound";
			}
			return returnvalue;

			}
		}
		/// <summary>
		/// 根据传进来的分类ID查找分类
		/// </summary>
		/// <param name="productclassid">分类ID</param>
		/// <returns>查找到的分类对象，失败返回空对象</returns>
		public static ProductClassModel SelectSingle(int productclassid)
		{
			// All four lookups share ExecuteCmd, which takes the lock, reads at most one row and
			// returns the placeholder model when nothing matches.
			return ExecuteCmd("Select Top 1 * From [ProductClass] where ProductClass_ID = "+ productclassid);
		}
		/// <summary>
		/// 根据传进来的分类名称查找分类
		/// </summary>
		/// <param name="classname">分类名称</param>
		/// <returns>查找到的分类对象，失败返回空对象</returns>
		public static ProductClassModel SelectSingle(string classname)
		{
			return ExecuteCmd("Select Top 1 * From [ProductClass] where ProductClass_Name = '"+ (classname == null ? "" : classname.Replace("'","''"))+"'");
		}
		/// <summary>
		/// 根据栏目名字&&父ID 查找栏目
		/// </summary>
		/// <param name="pathname">栏目英文名字</param>
		/// <param name="parentid">父ID</param>
		public static ProductClassModel SelectSingle(string pathname,int parentid)
		{
			// Path names are looked up inside one parent, so the same path name under two parents
			// resolves according to the parent ID passed in.
			return ExecuteCmd("Select Top 1 * From [ProductClass] where ProductClass_PathName = '"+ (pathname == null ? "" : pathname.Replace("'","''"))+"'"+" " +" And ProductClass_ParentID = "+parentid.ToString());
		}
		/// <summary>
		/// 获取最后一个分类对象，如果不存在，返回空对象
		/// </summary>
		/// <remarks>
		///  2008-10-24 用来判断首次保存是否成功。
		/// </remarks>
		public static ProductClassModel SelectSingle()
		{
			return ExecuteCmd("Select Top 1 * From [ProductClass] order by ProductClass_ID Desc");
		}
		private static ProductClassModel ExecuteCmd(string sql)
		{
			lock (db) {
			cmd.CommandText =sql;
			// The reader is closed before the lock is released, so the shared connection is free
			// for the next command.
			IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
			ProductClassModel returnvalue;
			//读取一条数据，如果存在，就返回结果
			if(dbobj.Read())
			{
				returnvalue = getObj(dbobj);
			}
			else//否则返回一个空分类对象
			{
				returnvalue = new ProductClassModel();
			}
			//记得关闭
			dbobj.Close();
			//记得dispose
			dbobj.Dispose();

			return returnvalue;
			}
		}
		/// <summary>
		/// 查询所有的分类，返回分类列表
		/// </summary>
		/// <returns>分类列表</returns>
		public static ProductClassModel[] Select()
		{
			lock (db) {
			//首先查询所有的有效分类的个数
			cmd.CommandText = "Select count(*) From [ProductClass]";
			ProductClassModel[] returnvalue = new ProductClassModel[Convert.ToInt32(cmd.ExecuteScalar())];
			// Rows are sorted by Position ascending, so OrderBy controls the list order.
			cmd.CommandText = "Select * From [ProductClass] Order by ProductClass_Position Asc";
			IDataReader dbobj = cmd.ExecuteReader();
			int i = 0;
			while(dbobj.Read())
			{
				returnvalue[i] = getObj(dbobj);
				i++;
			}
			dbobj.Close();
			dbobj.Dispose();
			return returnvalue;

			}
		}
		/// <summary>
		/// Returns only the direct children of parentid. An ID with no children gives an empty
		/// array.
		/// </summary>
		public static ProductClassModel[] Select(int parentid)
		{
			lock (db) {
			//首先查询所有的有效分类的个数
			cmd.CommandText = "Select count(*) From [ProductClass] Where ProductClass_ParentID = "+parentid;
			ProductClassModel[] returnvalue = new ProductClassModel[Convert.ToInt32(cmd.ExecuteScalar())];
			cmd.CommandText = "Select * From [ProductClass] Where ProductClass_ParentID = "+parentid.ToString()+" Order by ProductClass_Position Asc";
			IDataReader dbobj = cmd.ExecuteReader();
			int i = 0;
			while(dbobj.Read())
			{
				returnvalue[i] = getObj(dbobj);
				i++;
			}
			dbobj.Close();
			dbobj.Dispose();
			return returnvalue;

			}
		}
		/// <summary>
		/// 删除分类
		/// </summary>
		/// <param name="id">分类ID</param>
		/// <returns>成功true，失败false</returns>
		public static bool Delete(int id)
		{
			lock (db) {
			cmd.CommandText = "Delete From [ProductClass] where ProductClass_ID = "+id.ToString();
			return Convert.ToBoolean(cmd.ExecuteNonQuery());
			}
		}
		/// <summary>
		/// 更新分类，以分类ID做参照，更改除ID以外的其他选项，包括name在内（慎用）,如果存在重名，则更新失败
		/// </summary>
		/// <param name="productclass">待修改分类的类实例</param>
		/// <returns>成功true，失败false</returns>
		public static bool Update(ProductClassModel productclass)
		{
			lock (db) {
			bool returnvalue = false;
			// The clash check is scoped to the ParentID being written, so moving a class under a
			// parent that already has the same name or path name makes the update fail.
			if(!CheckExistNameOrPathName(productclass.ID,productclass.ParentID,productclass.Name,productclass.PathName))
			{
				cmd.CommandText ="Update [ProductClass] Set ProductClass_Name='"
					+productclass.Name.Replace("'","''")
					+"',ProductClass_PathName = '"+productclass.PathName.Replace("'","''")
					+"',ProductClass_Keywords = '"+productclass.Keywords.Replace("'","''")
					+"',ProductClass_Description = '"+productclass.Description.Replace("'","''")
					+"',ProductClass_Path = '"+productclass.Path.Replace("'","''")
					+"',ProductClass_AttributeSet = '" +productclass.AttributeSet.Replace("'","''") 
					+"',ProductClass_Position = " +productclass.OrderBy.ToString() 
					+",ProductClass_ParentID = " +productclass.ParentID.ToString() 
					+" where ProductClass_ID = "+productclass.ID.ToString();
				returnvalue =  Convert.ToBoolean(cmd.ExecuteNonQuery());				
			}
			return returnvalue;
			}
		}
		/// <summary>
		/// 添加新的分类，名称和标识都不重复的时候才可以执行添加，其他情况不添加
		/// </summary>
		public static ProductClassModel Add(ProductClassModel productclass)
		{
			lock (db) {
			// A new model still has ID -1, so the check compares it against all siblings under its
			// ParentID.
			if(!CheckExistNameOrPathName(productclass.ID,productclass.ParentID,productclass.Name,productclass.PathName)) //检查分类是不是已经存在了，如果存在就不添加
			{
				cmd.CommandText =
					"Insert Into [ProductClass] (ProductClass_Name,ProductClass_PathName,ProductClass_Keywords,ProductClass_Description,ProductClass_Path,ProductClass_AttributeSet,ProductClass_Position,ProductClass_ParentID)Values('"
					+productclass.Name.Replace("'","''")+"','"
					+productclass.PathName.Replace("'","''")+"', '"
					+productclass.Keywords.Replace("'","''")+"','"
					+productclass.Description.Replace("'","''")+"','"
					+productclass.Path.Replace("'","''")+"','"
					+productclass.AttributeSet.Replace("'","''") +"',"
					+productclass.OrderBy.ToString()+","
					+productclass.ParentID.ToString()+") ";
				if(cmd.ExecuteNonQuery()>0) //写入成功
				{
					//获取写入分类的分类ID
					cmd.CommandText = "select ProductClass_ID From [ProductClass] where ProductClass_Name = '"
						+productclass.Name.Replace("'","''")+"' And ProductClass_PathName = '"
						+productclass.PathName.Replace("'","''") +"' And ProductClass_ParentID = "
						+productclass.ParentID.ToString()
						+" Order By ProductClass_ID Desc";
					productclass.ID = Convert.ToInt32(cmd.ExecuteScalar());
				}
			}
			return productclass;
			}
		}


		/// <summary>
		/// 检索名称或者分类标识有没有重名的，如果有，返回true，不可更新/插入
		/// </summary>
		public static bool CheckExistNameOrPathName(int id,int parentid,string name ,string pathname)
		{
			lock (db) {
			// For example, id 5 under parent 2 with name "Shoes" counts rows under parent 2, other
			// than row 5, named "Shoes" or with the same path name. A class of that name under
			// parent 3 is not counted. A null path name is compared as an empty string, but name
			// must be non-null.
			cmd.CommandText = "Select Count(*) From [ProductClass] Where (ProductClass_Name='"+name.Replace("'","''") +"' or ProductClass_PathName = '"+(pathname == null ? "" : pathname.Replace("'","''"))+"') And ProductClass_ParentID = "+parentid.ToString()+" And ProductClass_ID <> "+id.ToString();
			return Convert.ToBoolean(cmd.ExecuteScalar());
			}
		}
	}
}
