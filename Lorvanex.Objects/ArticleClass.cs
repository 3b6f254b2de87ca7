/*
 * Reads and writes rows of the [ArticleClass] table through one OLE DB connection and one command
 * object, both held in static fields and shared by every method of the class. The static
 * constructor opens the connection from the "connstr" connection string. Each public method then
 * locks on that connection, puts SQL built from its arguments into cmd.CommandText and runs it.
 * Reader results pass through getObj, which maps the ArticleClass_ columns onto an
 * ArticleClassModel, and the single-row lookups share ExecuteCmd. Add and Update first call
 * CheckExistNameOrPathName and write nothing when another class under the same parent already uses
 * the name or path name.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using Lorvanex.Common;
namespace Lorvanex.Objects
{
    public class  ArticleClass
    {
        /// <summary>
        /// Every query method locks on this object before touching cmd, so only one call at a time
        /// sets and runs the shared command text.
        /// </summary>
        private static OleDbConnection db;
        /// <summary>
        /// Created from db only inside the connection-string branch below, so it stays null when
        /// "connstr" is not configured.
        /// </summary>
        private static OleDbCommand cmd;

        static ArticleClass()
        {
            if (db == null)
            {
                db = new OleDbConnection();

                // With no "connstr" entry, the connection object exists but is never opened and no
                // command is created.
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
        }//end public static ArticleClass()

        /// <summary>
        /// Runs when an instance is collected, yet it acts on the static connection and command
        /// that all calls of the class use; cmd is disposed only while the connection is still
        /// open.
        /// </summary>
        ~ArticleClass()
        {
            if (db.State == System.Data.ConnectionState.Open)
            {
                db.Close();
                cmd.Dispose();
            }
            db.Dispose();
        }//end ~ArticleClass()
        
       
        /// <summary>
        /// Copies the reader's current row into a new model and is called only after Read()
        /// returned true. ID, ParentID and Position go through Convert.ToInt32. A null reader gives
        /// back the default model, with ID -1 and "NotFound" strings.
        /// </summary>
        private static ArticleClassModel getObj(IDataReader dbobj)
        {
            ArticleClassModel tempObj = new ArticleClassModel();
            if (dbobj != null)
            {

                tempObj.ID = Convert.ToInt32(dbobj["ArticleClass_ID"]);
                tempObj.Name = dbobj["ArticleClass_Name"].ToString();
                tempObj.PathName = dbobj["ArticleClass_PathName"].ToString();
                tempObj.Keywords = dbobj["ArticleClass_Keywords"].ToString();
                tempObj.Description = dbobj["ArticleClass_Description"].ToString();
                tempObj.ParentID = Convert.ToInt32(dbobj["ArticleClass_ParentID"]);
                tempObj.Position = Convert.ToInt32(dbobj["ArticleClass_Position"]);
                dbobj = null;
            }//end if dbobj!=null

            return tempObj;
        }//end private static ArticleClassModel getObj()



        ///<summary>
        /// Get ArticleClass Column Value
        /// 
        ///</summary> 
        public static string GetColumnValue(int articleclassid,string column)
        {
            // The whole lookup runs under the lock because cmd is shared. A lowercase key picks
            // the column, and any key not listed, including "name", falls back to
            // ArticleClass_Name. For example, (5, "Keywords") selects ArticleClass_Keywords of the
            // row with ID 5.
            lock (db) {
            string result = "";
            string col = "";
            switch (column.ToLower())
            {
                case "pathname":
                    col = "ArticleClass_PathName";
                    break;
                case "id":
                    col = "ArticleClass_ID";
                    break;
                case "keywords":
                    col = "ArticleClass_Keywords";
                    break;
                case "description":
                    col = "ArticleClass_Description";
                    break;
                case "position":
                    col = "ArticleClass_Position";
                    break;
                case "parentid":
                    col = "ArticleClass_ParentID";
                    break;
                default:
                    col = "ArticleClass_Name";
                    break;
            }
            cmd.CommandText = "Select " + col + " From [ArticleClass] where ArticleClass_ID = " + articleclassid + "";
            object resulte = cmd.ExecuteScalar();

            // ExecuteScalar returns null only when no row matches, which becomes "NotFound". A
            // matching row whose value is a database NULL returns DBNull, and its ToString() gives
            // an empty string.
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
            public static ArticleClassModel SelectSingle( int articleclassid)
            {
                // When no row matches, ExecuteCmd returns the default model with ID -1, never
                // null.
                return ExecuteCmd("Select Top 1 * From [ArticleClass] where ArticleClass_ID = " + articleclassid + "");
            }//end public static ArticleClassModel SelectSingle()



            ///<summary>
            /// Select only one obj
            /// 
            ///</summary> 
            public static ArticleClassModel SelectSingle(string classname)
            {

                // Each single quote is doubled so the value stays one SQL string literal; for
                // example it's becomes it''s.
                return ExecuteCmd("Select Top 1 * From [ArticleClass] where ArticleClass_Name = '" + classname.Replace("'", "''") + "'");
            }//end public static ArticleClassModel SelectSingle()


            ///<summary>
            /// Select only one obj
            /// 
            ///</summary> 
            public static ArticleClassModel SelectSingle(string pathname,int parentid)
            {

                // Path names are looked up only among classes with the given parent ID, matching
                // the scope of the duplicate check.
                return ExecuteCmd("Select Top 1 * From [ArticleClass] where ArticleClass_PathName = '" + pathname.Replace("'", "''") + "' And ArticleClass_ParentID = " + parentid);
            }//end public static ArticleClassModel SelectSingle()


            ///<summary>
            /// Select only one obj. Execute Cmd For SingleRow
            /// 
            ///</summary>
            private static ArticleClassModel ExecuteCmd(string sql)
            {
                // The lock is held until the reader is closed, because the reader stays open on
                // the shared command until then. CommandBehavior.SingleRow fetches at most the
                // first row.
                lock (db) {
                cmd.CommandText = sql;
                IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
                ArticleClassModel tempObj;            

                // An empty result gives a fresh default model (ID -1, "NotFound" strings) rather
                // than null.
                if (!dbobj.Read())
                {
                    tempObj = new ArticleClassModel();
                }
                else
                {
                    tempObj = getObj(dbobj);
                }
                dbobj.Close();
                dbobj.Dispose();
                return tempObj;
                }
            }//end private static ArticleClassModel ExecuteCmd(string sql)

            
            ///<summary>
            /// Select only one obj
            /// 
            ///</summary> 
            public static ArticleClassModel SelectSingle()
            {
                // Descending ID order with Top 1 returns the row with the highest ArticleClass_ID.
                return ExecuteCmd("Select Top 1 * From [ArticleClass] order by ArticleClass_ID Desc");
            }//end public static ArticleClassModel SelectSingle()

 
            ///<summary>
            /// Select
            /// 
            ///</summary> 
            public static ArticleClassModel[] Select()
            {
                // A count query sizes the array first, and then a second query fills it in
                // ArticleClass_Position order. Both run under one lock, so no other call of this
                // class uses cmd in between.
                lock (db) {
                cmd.CommandText = "Select count(*) From [ArticleClass]";
                ArticleClassModel[] dbvalues = new ArticleClassModel[Convert.ToInt32(cmd.ExecuteScalar())];

                cmd.CommandText = "Select * From [ArticleClass] Order by ArticleClass_Position Asc";
                IDataReader dbobj = cmd.ExecuteReader();
                int x = 0;
                // x is the next free slot. With no rows the array has length 0 and the loop body
                // never runs.
                while (dbobj.Read())
                {
                    dbvalues[x] = getObj(dbobj);
                    x++;
                }//end while dbobj.Read()
                dbobj.Close();
                dbobj.Dispose();
                return dbvalues;
                }
            }//end public static ArticleClassModel Select()

            
            ///<summary>
            /// Select
            /// 
            ///</summary> 
            public static ArticleClassModel[] Select(int parentid)
            {
                // Same count-then-fill pattern, limited to the children of one parent ID; 0 is the
                // ParentID a new model starts with.
                lock (db) {
                cmd.CommandText = "Select count(*) From [ArticleClass] Where ArticleClass_ParentID = " + parentid;
                ArticleClassModel[] dbvalues = new ArticleClassModel[Convert.ToInt32(cmd.ExecuteScalar())];

                cmd.CommandText = "Select * From [ArticleClass] Where ArticleClass_ParentID = " + parentid + " Order by ArticleClass_Position Asc";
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
            }//end public static ArticleClassModel Select()

            ///<summary>
            /// Delete
            /// 
            ///</summary> 
            public static bool Delete(int id)
            {
                lock (db) {
                cmd.CommandText = "Delete From [ArticleClass] where ArticleClass_ID = " + id.ToString() + "";
                // ExecuteNonQuery returns the number of affected rows, and Convert.ToBoolean turns
                // any nonzero count into true, so false means no row had that ID.
                return Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
            }//end public static bool Delete


            ///<summary>
            /// Update
            /// 
            ///</summary> 
            public static bool Update(ArticleClassModel articleclass)
            {
                // The duplicate check takes the same lock again inside this one; C# locks are
                // reentrant for the holding thread, so the nested lock does not block.
                lock (db) {
                bool result=false;
                // Passing the model's own ID excludes its current row from the check, so saving a
                // class with unchanged name and path name is allowed.
                if (!CheckExistNameOrPathName(articleclass.ID,articleclass.ParentID,articleclass.Name, articleclass.PathName))
                {
                    cmd.CommandText =
                        "Update [ArticleClass] Set ArticleClass_Name='" +articleclass.Name.Replace("'", "''") +
                        "',ArticleClass_PathName = '" +articleclass.PathName.Replace("'", "''") +
                        "',ArticleClass_Keywords = '" +articleclass.Keywords.Replace("'", "''") +
                        "',ArticleClass_Description = '" +articleclass.Description.Replace("'", "''") +
                        "',ArticleClass_Position = " + articleclass.Position.ToString() +
                        ",ArticleClass_ParentID = " + articleclass.ParentID.ToString() +
                        " where ArticleClass_ID = " + articleclass.ID + "";
                    // True only if a row with that ID was changed; a name clash or a missing ID
                    // both return false.
                    result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                }
                
                return result;
                }
            }//end public static bool Update


            ///<summary>
            /// Add
            /// 
            ///</summary>
            public static ArticleClassModel Add(ArticleClassModel articleclass)
            {
                // Returns the same model object it was given. Its ID is replaced only when the
                // insert affected a row, and it stays unchanged when a clash blocks the insert.
                lock (db) {
                // A new model carries ID -1, so the "<> id" condition excludes no existing row and
                // every class under that parent is checked.
                if (!CheckExistNameOrPathName(articleclass.ID, articleclass.ParentID,articleclass.Name, articleclass.PathName))
                {
                    cmd.CommandText =
                    "Insert Into [ArticleClass] (ArticleClass_Name,ArticleClass_PathName,ArticleClass_Keywords,ArticleClass_Description,ArticleClass_Position,ArticleClass_ParentID)Values('" + articleclass.Name.Replace("'", "''") +
                    "','" + articleclass.PathName.Replace("'", "''") + "', '" + articleclass.Keywords.Replace("'", "''") + "','"+articleclass.Description.Replace("'", "''")+ "'," + articleclass.Position + "," + articleclass.ParentID + ") ";

                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        // The new row's ID is read back by matching name, path name and parent,
                        // with the highest ID first; ExecuteScalar takes the first column of the
                        // first row.
                        cmd.CommandText = "select ArticleClass_ID From [ArticleClass] where ArticleClass_Name = '" + articleclass.Name.Replace("'", "''") + "' And ArticleClass_PathName = '" + articleclass.PathName.Replace("'", "''") + "' And ArticleClass_ParentID = " + articleclass.ParentID + " Order By ArticleClass_ID Desc";
                        articleclass.ID = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                return articleclass;
                }
            } //end public static ArticleClassModel Add      


            ///<summary>
            /// Check name
            /// 
            ///</summary>
            public static bool CheckExistNameOrPathName(int id, int parentid,string name, string pathname)
            {
                // Counts rows under the same parent, other than id, whose name or path name equals
                // the given ones, and any nonzero count gives true. For example, id 4, parent 2
                // and name "News" returns true if row 7 under parent 2 is named "News".
                lock (db) {
                cmd.CommandText = "Select Count(*) From [ArticleClass] Where (ArticleClass_Name='" + name.Replace("'", "''") + "' or ArticleClass_PathName = '" + pathname.Replace("'", "''") + "') And ArticleClass_ParentID = " + parentid.ToString() + " And ArticleClass_ID <> " + id;
                return Convert.ToBoolean(cmd.ExecuteScalar());
                }
            }//end public static bool CheckExistNameOrPathName

    }//end public class ArticleClass Data

    
}
