/*
 * Reads and writes rows of the [PageGroup] table through an OLE DB connection and command held in
 * static fields and shared by all calls. The static constructor opens the connection from
 * "connstr". Each method locks on it, sets cmd.CommandText to SQL built from its arguments and
 * runs it. getObj maps rows onto PageGroupModel. Add and Update first check that no other group in
 * the whole table uses the same name or path name.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
namespace Lorvanex.Objects
{
    public class  PageGroup
    {
        /// <summary>
        /// Every method locks on this before using cmd, so only one query at a time runs on the
        /// shared command.
        /// </summary>
        private static OleDbConnection db;
        /// <summary>
        /// Created only when the "connstr" entry is found, and null otherwise.
        /// </summary>
        private static OleDbCommand cmd;

        static PageGroup()
        {
            if (db == null)
            {
                db = new OleDbConnection();

                // Without a "connstr" entry the connection is never opened and cmd is not created.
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
        }//end public static Pagegroup()

        /// <summary>
        /// Acts on the static connection and command shared by every call of the class, and
        /// disposes cmd only while the connection is open.
        /// </summary>
        ~PageGroup()
        {
            if (db.State == System.Data.ConnectionState.Open)
            {
                db.Close();
                cmd.Dispose();
            }
            db.Dispose();
        }//end ~Pagegroup()
        
       
        /// <summary>
        /// Maps only the name, ID and path name columns. A null reader returns the default model
        /// with ID -1.
        /// </summary>
        private static PageGroupModel getObj(IDataReader dbobj)
        {
            PageGroupModel tempObj = new PageGroupModel();
            if (dbobj != null)
            {

                tempObj.Name = dbobj["PageGroup_Name"].ToString();
                tempObj.ID = Convert.ToInt32(dbobj["PageGroup_ID"]);
                tempObj.PathName = dbobj["PageGroup_PathName"].ToString();
               
                dbobj = null;
            }//end if dbobj!=null

            return tempObj;
        }//end private static PageGroupModel getObj()



        ///<summary>
        /// Get Pagegroup Column Value
        /// 
        ///</summary> 
        public static string GetColumnValue(int pagegroupid, string column)
        {
            // Only "pathname" and "id" are mapped, and every other key reads PageGroup_Name. No
            // match returns "NotFound".
            lock (db) {
            string result = "";
            string col = "";
            switch (column.ToLower())
            {
                case "pathname":
                    col = "PageGroup_PathName";
                    break;
                case "id":
                    col = "PageGroup_ID";
                    break;
                default:
                    col = "PageGroup_Name";
                    break;
            }
          
            cmd.CommandText = "Select " + col + " From [PageGroup] where PageGroup_ID = " + pagegroupid + "";
            object resulte = cmd.ExecuteScalar();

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
            public static PageGroupModel SelectSingle( int pagegroupid)
            {
                lock (db) {
                cmd.CommandText = "Select Top 1 * From [PageGroup] where PageGroup_ID = " + pagegroupid + "";
                // The reader is read under the lock and closed before the lock is released. An
                // empty result gives the default model, not null.
                IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
                PageGroupModel tempObj;

                if (!dbobj.Read())
                {
                    tempObj = new PageGroupModel();
                }
                else
                {
                    tempObj = getObj(dbobj);
                }
                dbobj.Close();
                dbobj.Dispose();
                return tempObj;
                }
            }//end public static PageGroupModel SelectSingle()



        ///<summary>
            /// Select only one obj
            /// 
            ///</summary> 
            public static PageGroupModel SelectSingle(string groupname)
            {
                lock (db) {
                // Matching uses the name exactly as stored, with single quotes doubled to stay
                // inside the literal.
                cmd.CommandText = "Select Top 1 * From [PageGroup] where PageGroup_Name = '" + groupname.Replace("'", "''") + "'";
                IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
                PageGroupModel tempObj;

                if (!dbobj.Read())
                {
                    tempObj = new PageGroupModel();
                }
                else
                {
                    tempObj = getObj(dbobj);
                }
                dbobj.Close();
                dbobj.Dispose();
                return tempObj;
                }
            }//end public static PageGroupModel SelectSingle(string groupname)

            ///<summary>
            /// Select only one obj
            /// 
            ///</summary> 
            public static PageGroupModel SelectSingle()
            {
                lock (db) {
                // Returns the group with the highest PageGroup_ID.
                cmd.CommandText = "Select Top 1 * From [PageGroup] order by PageGroup_ID Desc";
                IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
                PageGroupModel tempObj;

                if (!dbobj.Read())
                {
                    tempObj = new PageGroupModel();
                }
                else
                {
                    tempObj = getObj(dbobj);
                }
                dbobj.Close();
                dbobj.Dispose();
                return tempObj;
                }
            }//end public static PageGroupModel SelectSingle()

 
            ///<summary>
            /// Select
            /// 
            ///</summary> 
            public static PageGroupModel[] Select()
            {
                lock (db) {
                cmd.CommandText = "Select count(*) From [PageGroup]";
                // The count sizes the array before the second query fills it, both under one lock.
                // The fill has no ORDER BY, so the order is the database's.
                PageGroupModel[] dbvalues = new PageGroupModel[Convert.ToInt32(cmd.ExecuteScalar())];

                cmd.CommandText = "Select * From [PageGroup]";
                IDataReader dbobj = cmd.ExecuteReader();
                int x = 0;
                while (dbobj.Read())
                {
                    dbvalues[x] = getObj(dbobj);
                    x++;
                }//end while dbobj.Read()
                dbobj.Close();
                dbobj.Dispose();
                return dbvalues;
                }
            }//end public static PageGroupModel Select()


            ///<summary>
            /// Delete
            /// 
            ///</summary> 
            public static bool Delete(int id)
            {
                lock (db) {
                cmd.CommandText = "Delete From [PageGroup] where PageGroup_ID = " + id.ToString() + "";
                // True when one or more rows were deleted.
                return Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
            }//end public static bool Delete


            ///<summary>
            /// Update
            /// 
            ///</summary> 
            public static bool Update(PageGroupModel pagegroup)
            {
                lock (db) {
                bool result=false;
                // The group's own ID is excluded from the check, so saving unchanged values
                // succeeds. A clash returns false without updating.
                if (!CheckExistNameOrPathName(pagegroup.ID, pagegroup.Name, pagegroup.PathName))
                {
                    cmd.CommandText = 
                   "Update [PageGroup] Set PageGroup_Name='" + pagegroup.Name.Replace("'", "''") +
                    "',PageGroup_PathName = '" + pagegroup.PathName.Replace("'", "''") + "' where PageGroup_ID = " + pagegroup.ID + "";
                    result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
                
                return result;
                }
            }//end public static bool Update


            ///<summary>
            /// Add
            /// 
            ///</summary>
            public static PageGroupModel Add(PageGroupModel pagegroup)
            {
                lock (db) {
                // A new model's ID -1 excludes no row from the check. The returned object gets the
                // new ID only if the insert succeeded.
                if (!CheckExistNameOrPathName(pagegroup.ID, pagegroup.Name, pagegroup.PathName))
                {
                    cmd.CommandText =
                    "Insert Into [PageGroup] (PageGroup_Name,PageGroup_PathName)Values('" + pagegroup.Name.Replace("'", "''") +
                    "','" + pagegroup.PathName.Replace("'", "''") + "') ";

                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        // The new ID is found by name and path name, taking the highest match.
                        cmd.CommandText = "select PageGroup_ID From [PageGroup] where PageGroup_Name = '" + pagegroup.Name.Replace("'", "''") + "' And PageGroup_PathName = '" + pagegroup.PathName.Replace("'", "''") + "' Order By PageGroup_ID Desc";
                        pagegroup.ID = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                return pagegroup;
                }
            } //end public static PageGroupModel Add      


            ///<summary>
            /// Checkname
            /// 
            ///</summary>
            public static bool CheckExistNameOrPathName(int id, string name,string pathname)
            {
                lock (db) {
                // Unlike the article and page checks, there is no parent or group scope, so a name
                // or path name clashes with any other group in the table.
                cmd.CommandText = "Select Count(*) From [PageGroup] Where (PageGroup_Name='" + name.Replace("'", "''") + "' or PageGroup_PathName = '" + pathname.Replace("'", "''") + "') And PageGroup_ID <> " + id + "";
                return Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }//end public static bool CheckExistNameOrPathName

    }//end public class PageGroup Data

    
    
}
