/*
 * Reads and writes the AppParameter table and mirrors every row into application state under
 * "application." + Name. The static constructor opens one connection and one command, and all
 * methods share them. Each method locks on the connection before it touches the command.
 * Parameterised commands clear the shared Parameters both before and after use. Delete, Update and
 * Add end by calling IniParameters, which calls Select while the same thread already holds the
 * lock. A lock taken again by its holder does not block, so the refresh runs inside the write's
 * lock.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using System.Web;

namespace Lorvanex.Objects
{
    public class AppParameter
    {
        private static OleDbConnection db;
        private static OleDbCommand cmd;

        /// <summary>
        /// Runs once, before the class is first used. cmd is only created when a "connstr" entry
        /// exists, and every query method works through cmd.
        /// </summary>
        static AppParameter()
        {
            db = new OleDbConnection();
            if (ConfigurationManager.ConnectionStrings["connstr"] != null)
            {
                db.ConnectionString = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                db.Open();
                cmd = db.CreateCommand();
            }
        }//end static AppParameter()

        private static AppParameterModel getObj(IDataReader dbobj)
        {
            AppParameterModel tempObj = new AppParameterModel();
            tempObj.ID = Convert.ToInt32(dbobj["AppParameter_ID"]);
            tempObj.Name = dbobj["AppParameter_Name"].ToString();
            tempObj.Type = dbobj["AppParameter_Type"].ToString();
            tempObj.Value = dbobj["AppParameter_Value"].ToString();
            return tempObj;
        }//end private static AppParameterModel getObj()

        ///<summary>
        /// Put every parameter into Application["application." + Name], for the template's {$application_Name}
        /// 
        ///</summary> 
        public static void IniParameters()
        {
            // Select takes the connection lock itself, so IniParameters can be called both from
            // inside the write methods' lock and from outside it.
            AppParameterModel[] paras = Select();
            HttpApplicationState app = HttpContext.Current.Application;
            app.Lock();
            // Removing every old "application." key first drops the values of parameters that were
            // deleted from the table. AllKeys is an array, so removing keys inside this loop does
            // not disturb it. Holding Lock until UnLock keeps other requests from seeing the set
            // half rebuilt.
            foreach (string key in app.AllKeys)
            {
                if (key.StartsWith("application."))
                {
                    app.Remove(key);
                }
            }
            foreach (AppParameterModel para in paras)
            {
                // A row named SiteTitle with value Home ends up as
                // Application["application.SiteTitle"] = "Home".
                app["application." + para.Name] = para.Value;
            }
            app.UnLock();
        }//end public static void IniParameters

        public static AppParameterModel SelectSingle(int id)
        {
            lock (db) {
            cmd.CommandText = "Select Top 1 * From [AppParameter] where AppParameter_ID = " + id;
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            // With no matching row, a new AppParameterModel is returned: ID -1, Name "NotFound",
            // Type "single", Value empty.
            AppParameterModel tempObj = dbobj.Read() ? getObj(dbobj) : new AppParameterModel();
            dbobj.Close();
            dbobj.Dispose();
            return tempObj;
            }
        }//end public static AppParameterModel SelectSingle

        public static AppParameterModel[] Select()
        {
            lock (db) {
            // The count sizes the array before the rows are read, and with no rows the result is
            // an empty array. Rows are filled in ID order.
            cmd.CommandText = "Select count(*) From [AppParameter]";
            AppParameterModel[] dbvalues = new AppParameterModel[Convert.ToInt32(cmd.ExecuteScalar())];
            cmd.CommandText = "Select * From [AppParameter] Order By AppParameter_ID";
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
        }//end public static AppParameterModel[] Select()

        public static bool Delete(int id)
        {
            lock (db) {
            cmd.CommandText = "Delete From [AppParameter] where AppParameter_ID = " + id;
            // The affected-row count becomes the result: 0 gives false, any other count gives
            // true. The application values are rebuilt whether or not a row was deleted.
            bool result = Convert.ToBoolean(cmd.ExecuteNonQuery());
            IniParameters();
            return result;
            }
        }//end public static bool Delete

        public static bool Update(AppParameterModel para)
        {
            lock (db) {
            bool result = false;
            // The row's own ID is excluded from the name check, so saving under its unchanged name
            // passes. A name held by another row returns false with nothing written.
            if (!CheckExistName(para.ID, para.Name))
            {
                cmd.CommandText = "Update [AppParameter] Set AppParameter_Name = ?,AppParameter_Type = ?,AppParameter_Value = ? where AppParameter_ID = " + para.ID;
                // The values are added in the order of the "?" marks: name, type, value. Clearing
                // first drops anything left on the shared command.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", para.Name);
                cmd.Parameters.AddWithValue("@type", para.Type);
                cmd.Parameters.AddWithValue("@value", para.Value);
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                cmd.Parameters.Clear();
                IniParameters();
            }
            return result;
            }
        }//end public static bool Update

        public static AppParameterModel Add(AppParameterModel para)
        {
            lock (db) {
            // A new model has ID -1, so the check counts every row whose ID is not -1.
            if (!CheckExistName(para.ID, para.Name))
            {
                cmd.CommandText = "Insert Into [AppParameter] (AppParameter_Name,AppParameter_Type,AppParameter_Value)Values(?, ?, ?)";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", para.Name);
                cmd.Parameters.AddWithValue("@type", para.Type);
                cmd.Parameters.AddWithValue("@value", para.Value);
                int affected = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                if (affected > 0)
                {
                    // With names kept unique by CheckExistName, the highest ID under this name is
                    // the row just inserted, and it is written back into para. When the name was
                    // taken, para comes back with its ID unchanged.
                    cmd.CommandText = "select AppParameter_ID From [AppParameter] where AppParameter_Name = ? Order By AppParameter_ID Desc";
                    cmd.Parameters.AddWithValue("@name", para.Name);
                    para.ID = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Parameters.Clear();
                    IniParameters();
                }
            }
            return para;
            }
        }//end public static AppParameterModel Add

        public static bool CheckExistName(int id, string name)
        {
            lock (db) {
            // Count(*) becomes a bool: 0 gives false, 1 or more gives true. Passing the item's own
            // ID keeps it from clashing with itself.
            cmd.CommandText = "Select Count(*) From [AppParameter] Where AppParameter_Name = ? And AppParameter_ID <> " + id;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@name", name);
            bool result = Convert.ToBoolean(cmd.ExecuteScalar());
            cmd.Parameters.Clear();
            return result;
            }
        }//end public static bool CheckExistName
    }//end public class AppParameter
}
