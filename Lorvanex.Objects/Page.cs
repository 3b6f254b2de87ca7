/*
 * Reads and writes rows of the [Page] table through an OLE DB connection and command held in
 * static fields and shared by every call. The static constructor opens the connection from
 * "connstr". Each method locks on it, builds SQL text from its arguments and runs it on cmd,
 * closing readers in finally blocks. getObj maps each row to a PageModel. Add and Update refuse a
 * title or file name already used by another page in the same group, and Copy appends " Copy"
 * until both are free before adding.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using System.Linq;
namespace Lorvanex.Objects
{
    public class  Page
    {
        /// <summary>
        /// The lock object for every method here, so only one query at a time uses the shared cmd.
        /// </summary>
        private static OleDbConnection db;
        /// <summary>
        /// Assigned only when the "connstr" entry exists; otherwise it stays null.
        /// </summary>
        private static OleDbCommand cmd;

        static Page()
        {
            if (db == null)
            {
                db = new OleDbConnection();

                // With no "connstr" entry, the connection is left unopened and no command is
                // created.
                if (ConfigurationManager.ConnectionStrings["connstr"] != null)
                {
                    string cstr = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                    db.ConnectionString = cstr;
                    db.Open();
                    cmd = db.CreateCommand();
                }
            }//end db==null
            else
            {
                if (db.State == System.Data.ConnectionState.Broken ||
                    db.State == System.Data.ConnectionState.Closed)
                {
                    db.Open();
                }
            }//end db having value
        }//end public static Page()

        /// <summary>
        /// Acts on the static connection and command used by every call of the class, and disposes
        /// cmd only while the connection is open.
        /// </summary>
        ~Page()
        {
            if (db.State == System.Data.ConnectionState.Open)
            {
                db.Close();
                cmd.Dispose();
            }
            db.Dispose();
        }//end ~Page()
        
       
        /// <summary>
        /// Has no null check on the reader and also reads Page_Date and Page_GroupDefault.
        /// Convert.ToDateTime and Convert.ToBoolean throw on a database NULL in those columns.
        /// </summary>
        private static PageModel getObj(IDataReader dbobj)
        {
            PageModel tempObj = new PageModel();
             
                tempObj.GroupID = Convert.ToInt32(dbobj["Page_GroupID"]);
                tempObj.Description =dbobj["Page_Description"].ToString();
                tempObj.Title =dbobj["Page_Title"].ToString();
                tempObj.Date =Convert.ToDateTime(dbobj["Page_Date"]);
                tempObj.Content = dbobj["Page_Content"].ToString();
                tempObj.Keywords = dbobj["Page_Keywords"].ToString();
                tempObj.ID =Convert.ToInt32(dbobj["Page_ID"]);
                tempObj.FileName = dbobj["Page_FileName"].ToString();
                tempObj.GroupDefault = Convert.ToBoolean(dbobj["Page_GroupDefault"]);
                dbobj = null;
            return tempObj;
        }//end private static PageModel getObj()



        ///<summary>
        /// Get Page Column Value
        /// 
        ///</summary> 
        public static string GetColumnValue(int pageid, string column)
        {
            // Maps a lowercase key to a Page_ column. "title" and any key not listed fall back to
            // Page_Title, and there is no key for the date.
            lock (db) {
            string result = "";
            string col = "";
            switch (column.ToLower())
            {
                case "filename":
                    col = "Page_FileName";
                    break;
                case "keywords":
                    col = "Page_Keywords";
                    break;
                case "description":
                    col = "Page_Description";
                    break;
                case "content":
                    col = "Page_Content";
                    break;
                case "groupid":
                    col = "Page_GroupID";
                    break;
                case "id":
                    col = "Page_ID";
                    break;
                default:
                    col = "Page_Title";
                    break;
            }

            cmd.CommandText = "Select " + col + " From [Page] where Page_ID = " + pageid + "";
            object resulte = cmd.ExecuteScalar();

            // No matching page gives "NotFound", while a NULL column value in a found row gives an
            // empty string.
            if (resulte != null)
            {
                result = resulte.ToString();
            }
            else
            {
                result = "NotFound";
            }
            return result;
            }
        }//end public static string GetColumnValue

        ///<summary>
        /// Select only one obj
        /// 
        ///</summary> 
        public static PageModel SelectSingle(int Pageid)
        {
            // The query runs even for non-positive IDs, but the check after Read() returns the
            // default model (ID -1) for any Pageid of 0 or below.
            lock (db) {
            cmd.CommandText = "Select Top 1 * From [Page] where Page_ID = " + Pageid + "";
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            PageModel tempObj;
            // The finally block closes the reader even if getObj throws, which leaves cmd free for
            // the next query.
            try {

            if (!dbobj.Read() || Pageid<=0)
            {
                tempObj = new PageModel();
            }
            else
            {
                tempObj = getObj(dbobj);
            }
            } finally {
            dbobj.Close();
            dbobj.Dispose();
            }
            return tempObj;
            }
        }//end public static PageModel SelectSingle()


        ///<summary>
        /// Select only one obj
        /// 
        ///</summary> 
        public static PageModel SelectSingle(string pagetitle)
        {
            lock (db) {
            // Both sides are lowercased, LCase in SQL and ToLower in C#, so "About" matches a
            // stored "ABOUT".
            cmd.CommandText = "Select Top 1 * From [Page] where LCase(Page_Title) = '" + pagetitle.ToLower().Replace("'", "''") + "'";
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            PageModel tempObj;
            try {

            if (!dbobj.Read())
            {
                tempObj = new PageModel();
            }
            else
            {
                tempObj = getObj(dbobj);
            }
            } finally {
            dbobj.Close();
            dbobj.Dispose();
            }
            return tempObj;
            }
        }//end public static PageModel SelectSingle


        ///<summary>
        /// Select only one obj
        /// 
        ///</summary> 
        public static PageModel SelectSingle(string pagefilename,string pagegrouppathname)
        {
            lock (db) {
            // Finds a page by file name, compared without case, inside any group whose path name
            // matches without case; the subquery allows more than one such group.
            cmd.CommandText = "Select Top 1 * From [Page] where lcase(Page_FileName) = '" + pagefilename.ToLower().Replace("'", "''") + "' And Page_GroupID in (select pagegroup_id from [pagegroup] where lcase(pagegroup_pathname) = '"+pagegrouppathname.ToLower().Replace("'", "''")+"')";
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            PageModel tempObj;
            try {

            if (!dbobj.Read())
            {
                tempObj = new PageModel();
            }
            else
            {
                tempObj = getObj(dbobj);
            }
            } finally {
            dbobj.Close();
            dbobj.Dispose();
            }
            return tempObj;
            }
        }//end public static PageModel SelectSingle

        ///<summary>
        /// Select only one obj
        /// 
        ///</summary> 
        public static PageModel SelectSingle()
        {
            lock (db) {
            // There is no ORDER BY, so which row comes back is left to the database.
            cmd.CommandText = "Select Top 1 * From [Page]";
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            PageModel tempObj;
            try {

            if (!dbobj.Read())
            {
                tempObj = new PageModel();
            }
            else
            {
                tempObj = getObj(dbobj);
            }
            } finally {
            dbobj.Close();
            dbobj.Dispose();
            }
            return tempObj;
            }
        }//end public static PageModel SelectSingle()
 
            ///<summary>
            /// Select
            /// 
            ///</summary> 
            public static PageModel[] Select(int groupid)
            {
                lock (db) {
                // A count sizes the array, and then a second query with the same filter fills it,
                // both under one lock. The rows come back in no set order.
                cmd.CommandText = "Select count(*) From [Page] where Page_GroupID = " + groupid;
                PageModel[] dbvalues = new PageModel[Convert.ToInt32(cmd.ExecuteScalar())];

                cmd.CommandText = "Select * From [Page] where Page_GroupID = "+groupid;
                IDataReader dbobj = cmd.ExecuteReader();
                try {
                int x = 0;
                while (dbobj.Read())
                {
                    dbvalues[x] = getObj(dbobj);
                    x++;
                }//end while dbobj.Read()
                } finally {
                dbobj.Close();
                dbobj.Dispose();
                }
                return dbvalues;
                }
            }//end public static PageModel Select()

            ///<summary>
            /// Select
            /// 
            ///</summary> 
            public static PageModel[] Select()
            {
                lock (db) {
                cmd.CommandText = "Select count(*) From [Page]";
                PageModel[] dbvalues = new PageModel[Convert.ToInt32(cmd.ExecuteScalar())];

                // Ordered by group and then by page ID, so the pages of each group are contiguous.
                cmd.CommandText = "Select * From [Page] Order By Page_GroupID,Page_ID";
                IDataReader dbobj = cmd.ExecuteReader();
                try {
                int x = 0;
                while (dbobj.Read())
                {
                    dbvalues[x] = getObj(dbobj);
                    x++;
                }//end while dbobj.Read()
                } finally {
                dbobj.Close();
                dbobj.Dispose();
                }
                return dbvalues;
                }
            }//end public static PageModel Select()


            ///<summary>
            /// Delete
            /// 
            ///</summary> 
            public static bool Delete(int id)
            {
                lock (db) {
                cmd.CommandText = "Delete From [Page] where Page_ID = " + id.ToString() + "";
                // True when at least one row was deleted, since any nonzero affected count
                // converts to true.
                return Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
            }//end public static bool Delete


            ///<summary>
            /// Update
            /// 
            ///</summary> 
            public static bool Update(PageModel page)
            {
                // The nested lock in CheckExistTitleOrFileName is reentrant for this thread. The
                // update leaves Page_Date and Page_GroupDefault unchanged.
                lock (db) {
                bool result=false;
                if (!CheckExistTitleOrFileName(page.ID,page.GroupID,page.Title,page.FileName))
                {
                    cmd.CommandText =
                        "Update [Page] Set Page_Title='" + page.Title.Replace("'", "''") +
                        "',Page_FileName = '" + page.FileName.Replace("'", "''") +
                        "',Page_KeyWords = '" + page.Keywords.Replace("'", "''") +
                        "',Page_Description = '" + page.Description.Replace("'", "''") +
                        "',Page_Content = '" + page.Content.Replace("'", "''") +
                        "',Page_GroupID = " + page.GroupID +
                        " where Page_ID = " + page.ID + "";
                    result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
                
                return result;
                }
            }//end public static bool Update


            /// <summary>
            /// The method holds no lock of its own, and each call it makes locks separately. The
            /// copy keeps the source's group and content and takes ID -1. Passing 0 as the id
            /// excludes only ID 0 from the clash checks.
            /// </summary>
            public static PageModel Copy(int id)
            {
                PageModel page = SelectSingle(id);
                page.ID = -1;
                // Appends " Copy" to both title and file name until neither clashes in the group;
                // for example, with "Home Copy" already taken, "Home" becomes "Home Copy Copy".
                while (CheckExistTitleOrFileName(0, page.GroupID, page.Title, page.FileName))
                {
                    page.Title = page.Title + " Copy";
                    page.FileName = page.FileName + " Copy";
                }
                if (!CheckExistTitleOrFileName(0, page.GroupID, page.Title, page.FileName))
                {
                    page = Add(page);
                }
                return page;
            }//end public static PageModel Copy

            ///<summary>
            /// Add
            /// 
            ///</summary>
            public static PageModel Add(PageModel page)
            {
                // page.Date is inserted in its default string form inside quotes, so the text
                // follows the current culture's date format. The same object is returned, with ID
                // set only after a successful insert.
                lock (db) {
                if (!CheckExistTitleOrFileName(page.ID, page.GroupID, page.Title, page.FileName))
                {
                    cmd.CommandText =
                    "Insert Into [Page] (Page_Title,Page_FileName,Page_KeyWords,Page_Description,Page_Content,Page_GroupID,Page_Date)Values('" + page.Title.Replace("'", "''") +
                    "','" + page.FileName.Replace("'", "''") + "',  '"+page.Keywords.Replace("'", "''")+"','" + page.Description.Replace("'", "''") + "', '" + page.Content.Replace("'", "''") + "', "+page.GroupID+",'"+page.Date+"') ";
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        // Reads back the new ID by title, group and file name, taking the highest
                        // matching Page_ID.
                        cmd.CommandText = "select Page_ID From [Page] where page_title = '" + page.Title.Replace("'", "''") + "' and page_groupid = " + page.GroupID + " And page_filename = '" + page.FileName.Replace("'", "''") + "' Order By Page_ID Desc";
                        page.ID = Convert.ToInt32(cmd.ExecuteScalar());
                    }//end if cmd.executenonquery()>0
                }
                return page;
                }
            } //end public static PageModel Add      


            ///<summary>
            /// Checkname
            /// 
            ///</summary>
            public static bool CheckExistTitleOrFileName(int id,int groupid,string title, string filename)
            {
                lock (db) {
                // Counts other pages in the same group whose title or file name matches, and any
                // nonzero count converts to true.
                cmd.CommandText = "Select Count(*) From [Page] Where (Page_Title='" + title.Replace("'", "''") + "' or Page_FileName = '" + filename.Replace("'", "''") + "') And  Page_GroupID = " + groupid.ToString() + " And Page_ID <> " + id.ToString() + "";
                return Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }//end public static bool CheckExistTitleOrFileName

    }//end public class Page Data

    
    
}
