/*
 * Reads and writes rows of the Article table through one static OleDb connection and one static
 * command, both set up once by the static constructor from the "connstr" connection string. Every
 * data method except Copy locks the connection object, overwrites the shared command's text and
 * positional parameters, runs it, and maps result rows to ArticleModel through getObj. Single-row
 * lookups that match nothing return a new ArticleModel instead of null, and GetColumnValue returns
 * "NotFound". Update and Add first call CheckExistTitleOrFileName so that two articles in one
 * class cannot share a file name. Add then reads back the new ID. Copy chains SelectSingle, that
 * check and Add.
 */
using System;
using System.Data.OleDb;

namespace Lorvanex.Objects
{
    /// <summary>
    /// To Access Article's data from the database
    /// </summary>
    public class Article
    {
        /// <summary>
        /// One connection for all callers and all threads. Its object also serves as the lock that
        /// keeps two calls from using cmd at the same time.
        /// </summary>
        private static OleDbConnection db;
        /// <summary>
        /// One command reused by every method. Each call replaces CommandText and clears or refills
        /// Parameters, so calls must not overlap on it, and the lock on db prevents that.
        /// </summary>
        private static OleDbCommand cmd;

        /// <summary>
        /// Runs once, before the class is first used. It needs a "connstr" entry among the
        /// configured connection strings. Without that entry the connection is created but never
        /// opened, cmd stays null, and the first query throws a NullReferenceException. If Open
        /// fails, the exception reaches callers wrapped in a TypeInitializationException on first
        /// use.
        /// </summary>
        static Article()
        {
            if (db == null)
            {
                db = new OleDbConnection();
                if (System.Configuration.ConfigurationManager.ConnectionStrings["connstr"] != null)
                {
                    string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                    db.ConnectionString = connstr;
                    db.Open();
                    cmd = db.CreateCommand();
                }
            }
            else
            {
                if (db.State == System.Data.ConnectionState.Broken || db.State == System.Data.ConnectionState.Closed)
                {
                    db.Open();
                }
            }
        }

        /// <summary>
        /// Closes and disposes the static connection and command that the whole class shares, not
        /// resources owned by the collected instance.
        /// </summary>
        ~Article()
        {
            if (db.State == System.Data.ConnectionState.Open)
            {
                db.Close();
                cmd.Dispose();
            }
            db.Dispose();
        }

        /// <summary>
        /// Copies the reader's current row into a new ArticleModel by column name. ClassID, Date
        /// and ID go through Convert, so a NULL in any of them throws. A NULL text column becomes
        /// "" because DBNull.ToString returns an empty string. The caller must already have called
        /// Read and remains responsible for closing the reader.
        /// </summary>
        static ArticleModel getObj(System.Data.IDataReader dbobj)
        {
            ArticleModel obj = new ArticleModel();
            obj.ClassID = Convert.ToInt32(dbobj["Article_ClassID"]);
            obj.Description = dbobj["Article_Description"].ToString();
            obj.Title = dbobj["Article_Title"].ToString();
            obj.Date = Convert.ToDateTime(dbobj["Article_Date"]);
            obj.Content = dbobj["Article_Content"].ToString();
            obj.Keywords = dbobj["Article_Keywords"].ToString();
            obj.ID = Convert.ToInt32(dbobj["Article_ID"]);
            obj.FileName = dbobj["Article_FileName"].ToString();
            dbobj = null;
            return obj;
        }

        /// <summary>
        /// To Get String of One Column in Database
        /// </summary>
        public static string GetColumnValue(int articleid, string column)
        {
            lock (db) {
            string result;
            string columnname;
            // The short name is matched case-insensitively. Any unknown name, including an empty
            // one, falls back to Article_Title, so only these fixed column names are ever placed
            // into the SQL text.
            switch (column.ToLower())
            {
                case "filename":
                    columnname = "Article_FileName";
                    break;
                case "keywords":
                    columnname = "Article_Keywords";
                    break;
                case "description":
                    columnname = "Article_Description";
                    break;
                case "date":
                    columnname = "Article_Date";
                    break;
                case "content":
                    columnname = "Article_Content";
                    break;
                case "classid":
                    columnname = "Article_ClassID";
                    break;
                case "id":
                    columnname = "Article_ID";
                    break;
                default:
                    columnname = "Article_Title";
                    break;
            }
            cmd.CommandText = "Select " + columnname + " From [Article] where Article_ID = " + articleid;
            // ExecuteScalar returns null when no row has this ID, which yields "NotFound". A row
            // whose column is NULL gives DBNull, whose ToString is "", so an empty result means
            // the row exists. Dates and numbers are formatted by the current culture.
            object value = cmd.ExecuteScalar();
            if (value != null)
            {
                result = value.ToString();
            }
            else
            {
                result = "NotFound";
            }
            return result;
            }
        }

        /// <summary>
        /// Select a record from database
        /// </summary>
        /// <param name="articleid">Model ID</param>
        /// <returns>Model</returns>
        public static ArticleModel SelectSingle(int articleid)
        {
            lock (db) {
            cmd.CommandText = "Select Top 1 * From [Article] where Article_ID = " + articleid.ToString();
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ArticleModel result;
            // Read runs first and advances the reader, and then articleid > 0 rejects zero and
            // negative IDs. For example, SelectSingle(0) returns a new ArticleModel even if the
            // table has a row with ID 0.
            if (dbobj.Read() && articleid > 0)
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ArticleModel();
            }
            // The reader is closed before returning so that the shared command and connection are
            // free for the next query.
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }

        /// <summary>
        /// Select a record from database
        /// </summary>
        /// <param name="articletitle">Article Title</param>
        /// <returns>Model</returns>
        public static ArticleModel SelectSingle(string articletitle)
        {
            lock (db) {
            // LCase in SQL and ToLower here together make the title match ignore case. OleDb binds
            // ? placeholders by position, so the "@title" name is only a label.
            cmd.CommandText = "Select Top 1 * From [Article] where LCase(Article_Title) = ?";
            // Clearing first matters because cmd is shared and an earlier parameterised call may
            // have left values on it.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@title", articletitle.ToLower());
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ArticleModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ArticleModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            // Clearing afterwards keeps later parameterless queries on cmd from carrying this
            // value.
            cmd.Parameters.Clear();
            return result;
            }
        }

        /// <summary>
        /// Select a record from database
        /// </summary>
        /// <param name="articlefilename">FileName</param>
        /// <param name="articleclassid">Class ID</param>
        public static ArticleModel SelectSingle(string articlefilename, int articleclassid)
        {
            lock (db) {
            // The file name is compared case-insensitively and the class ID exactly, so the same
            // file name in another class is a different article.
            cmd.CommandText = "Select Top 1 * From [Article] where lcase(Article_FileName) = ? And Article_ClassID = " + articleclassid.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@filename", articlefilename.ToLower());
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ArticleModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ArticleModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            cmd.Parameters.Clear();
            return result;
            }
        }

        public static ArticleModel SelectSingle()
        {
            lock (db) {
            // Returns the article with the highest Article_ID. An empty table gives a new
            // ArticleModel.
            cmd.CommandText = "Select Top 1 * From [Article] order by Article_ID Desc";
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ArticleModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ArticleModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        public static ArticleModel[] Select(int classid)
        {
            lock (db) {
            cmd.CommandText = "Select count(*) From [Article] where Article_ClassID = " + classid;
            // Works in two passes. The count sizes the array, and then the rows are read into it
            // in reader order. A class with no articles gives a zero-length array, not null. There
            // is no ORDER BY, so the row order is whatever the database returns.
            ArticleModel[] result = new ArticleModel[Convert.ToInt32(cmd.ExecuteScalar())];
            cmd.CommandText = "Select * From [Article] where Article_ClassID = " + classid;
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        public static ArticleModel[] Select()
        {
            lock (db) {
            cmd.CommandText = "Select count(*) From [Article]";
            ArticleModel[] result = new ArticleModel[Convert.ToInt32(cmd.ExecuteScalar())];
            cmd.CommandText = "Select * From [Article]";
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }

        /// <summary>
        /// Delete a record by ID in database
        /// </summary>
        public static bool Delete(int id)
        {
            lock (db) {
            cmd.CommandText = "Delete From [Article] where Article_ID = " + id;
            // ExecuteNonQuery returns the number of deleted rows. Convert.ToBoolean maps 0 to
            // false and any other count to true, so a missing ID returns false without throwing.
            return Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
        }

        /// <summary>
        /// Update a record by ID in database
        /// </summary>
        public static bool Update(ArticleModel article)
        {
            lock (db) {
            bool result = false;
            // The lock is already held here, and Monitor locks are reentrant, so the nested lock
            // in CheckExistTitleOrFileName does not block. Passing article.ID leaves the article's
            // own row out of the check, so saving an unchanged file name is allowed. A clash
            // returns false without writing.
            if (!CheckExistTitleOrFileName(article.ID, article.ClassID, article.Title, article.FileName))
            {
                // The five ? placeholders are bound by position in the order of the AddWithValue
                // calls below: title, file name, keywords, description, content. Article_Date is
                // left unchanged.
                cmd.CommandText = "Update [Article] Set Article_Title=?,Article_FileName = ?,Article_KeyWords = ?,Article_Description = ?,Article_Content = ?,Article_ClassID = " + article.ClassID + " where Article_ID = " + article.ID;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@title", article.Title);
                cmd.Parameters.AddWithValue("@filename", article.FileName);
                cmd.Parameters.AddWithValue("@keywords", article.Keywords);
                cmd.Parameters.AddWithValue("@description", article.Description);
                cmd.Parameters.AddWithValue("@content", article.Content);
                // True when at least one row changed, and false when no row has this ID.
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                cmd.Parameters.Clear();
            }
            return result;
            }
        }

        /// <summary>
        /// Copy the special article.
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Article Model.</returns>
        public static ArticleModel Copy(int id)
        {
            // If no row has this ID, SelectSingle returns a new ArticleModel, and that object is
            // what gets inserted.
            ArticleModel article = SelectSingle(id);
            article.ID = -1;
            // Appends " Copy" to both title and file name until the file name is free in the
            // class. For example, if "news" and "news Copy" both exist, the loop runs twice and
            // ends at "news Copy Copy". ID 0 is passed, so only a row with ID 0 is left out of the
            // check.
            while (CheckExistTitleOrFileName(0, article.ClassID, article.Title, article.FileName))
            {
                article.Title += " Copy";
                article.FileName += " Copy";
            }
            if (!CheckExistTitleOrFileName(0, article.ClassID, article.Title, article.FileName))
            {
                // Add sets the ID from the database when it inserts. Otherwise the returned
                // article still has ID -1.
                article = Add(article);
            }
            return article;
        }

        /// <summary>
        /// Add an Article Model to database
        /// </summary>
        public static ArticleModel Add(ArticleModel article)
        {
            lock (db) {
            // On a file-name clash the input is returned as it came in, so callers can detect
            // failure by an unchanged ID.
            if (CheckExistTitleOrFileName(article.ID, article.ClassID, article.Title, article.FileName))
                return article;
            // The six ? placeholders bind by position: title, file name, keywords, description and
            // content, then the date after the inlined class ID. The date is sent as text from
            // DateTime.ToString, so it is formatted by the current culture.
            cmd.CommandText = "Insert Into [Article] (Article_Title,Article_FileName,Article_KeyWords,Article_Description,Article_Content,Article_ClassID,Article_Date)" + "Values(?, ?, ?, ?, ?, " + article.ClassID + ", ?) ";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@title", article.Title);
            cmd.Parameters.AddWithValue("@filename", article.FileName);
            cmd.Parameters.AddWithValue("@keywords", article.Keywords);
            cmd.Parameters.AddWithValue("@description", article.Description);
            cmd.Parameters.AddWithValue("@content", article.Content);
            cmd.Parameters.AddWithValue("@date", article.Date.ToString());
            int affected = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            if (affected > 0)
            {
                // Reads the new ID back by title, class and file name. Sorting descending means
                // ExecuteScalar takes the highest matching Article_ID. The parameters were just
                // cleared, so these two bind as the first and second ?.
                cmd.CommandText = "select Article_ID From [Article] where article_title = ? and article_classid = " + article.ClassID + " And article_filename = ? Order By Article_ID Desc";
                cmd.Parameters.AddWithValue("@title", article.Title);
                cmd.Parameters.AddWithValue("@filename", article.FileName);
                article.ID = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.Parameters.Clear();
            }
            return article;
            }
        }

        /// <summary>
        /// Check if it is exist
        /// </summary>
        public static bool CheckExistTitleOrFileName(int id, int classid, string title, string filename)
        {
            lock (db) {
            bool result;
            // Only Article_FileName is compared; the title argument is not used. The match is
            // limited to the given class and leaves out the row whose ID is id. Convert.ToBoolean
            // makes one or more matches true.
            cmd.CommandText = "Select Count(*) From [Article] Where Article_FileName = ? And  Article_ClassID = " + classid.ToString() + " And Article_ID <> " + id.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@filename", filename);
            result = Convert.ToBoolean(cmd.ExecuteScalar());
            cmd.Parameters.Clear();
            return result;
            }
        }
    }
}
