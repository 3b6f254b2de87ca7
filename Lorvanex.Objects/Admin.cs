using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using System.Web;
using Lorvanex.Common;

namespace Lorvanex.Objects
{
    /// <summary>
    /// Static access to the Admin table through one shared connection and command. Every use of cmd
    /// sits inside lock(db), so concurrent requests cannot overwrite each other's CommandText.
    /// </summary>
    public class Admin
    {
        private static OleDbConnection db;
        private static OleDbCommand cmd;
        private const string SessionKey = "Lorvanex.AdminID";

        /// <summary>
        /// Opened once for the whole AppDomain. Without a "connstr" entry, cmd stays null.
        /// </summary>
        static Admin()
        {
            db = new OleDbConnection();
            if (ConfigurationManager.ConnectionStrings["connstr"] != null)
            {
                db.ConnectionString = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                db.Open();
                cmd = db.CreateCommand();
            }
        }//end static Admin()

        private static AdminModel getObj(IDataReader dbobj)
        {
            AdminModel tempObj = new AdminModel();
            tempObj.ID = Convert.ToInt32(dbobj["Admin_ID"]);
            tempObj.UserName = dbobj["Admin_UserName"].ToString();
            return tempObj;
        }//end private static AdminModel getObj()

        ///<summary>
        /// Sign in: keep the admin's ID in the session when name and password match
        /// 
        ///</summary> 
        public static bool Login(string username, string password)
        {
            lock (db) {
            // The password is compared as its MD5 hash, the same form PassToDB stores. Quotes in
            // the name are doubled.
            cmd.CommandText = "Select Admin_ID From [Admin] where Admin_UserName = '" + username.Replace("'", "''") + "' And Admin_PassWord = '" + Security.MD5Hash(password) + "'";
            object result = cmd.ExecuteScalar();
            if (result == null)
            {
                return false;
            }
            // Stored as an int, which getLoginedAdminID casts back.
            HttpContext.Current.Session[SessionKey] = Convert.ToInt32(result);
            return true;
            }
        }//end public static bool Login

        public static void Logout()
        {
            HttpContext.Current.Session.Remove(SessionKey);
        }//end public static void Logout

        public static bool chkLogin()
        {
            return getLoginedAdminID() > 0;
        }//end public static bool chkLogin

        public static int getLoginedAdminID()
        {
            object id = HttpContext.Current.Session[SessionKey];
            // No session value gives 0, which chkLogin treats as signed out, so admin IDs must be
            // above 0.
            return id == null ? 0 : (int)id;
        }//end public static int getLoginedAdminID

        ///<summary>
        /// The signed-in admin as the table holds it now, or null
        /// 
        ///</summary> 
        public static AdminModel getLoginedAdmin()
        {
            lock (db) {
            // When nobody is signed in, the ID is 0 and the query normally finds no row, giving
            // null.
            cmd.CommandText = "Select Top 1 * From [Admin] where Admin_ID = " + getLoginedAdminID();
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            AdminModel tempObj = dbobj.Read() ? getObj(dbobj) : null;
            dbobj.Close();
            dbobj.Dispose();
            return tempObj;
            }
        }//end public static AdminModel getLoginedAdmin

        public static bool Update(AdminModel admin)
        {
            lock (db) {
            bool result = false;
            // A name held by another admin blocks the change, and false is returned.
            if (!CheckExistAdminUserName(admin.ID, admin.UserName))
            {
                // The password column is always rewritten, so PassToDB has to be set on the model
                // before calling.
                cmd.CommandText = "Update [Admin] Set Admin_UserName = '" + admin.UserName.Replace("'", "''") + "',Admin_PassWord = '" + admin.PassToDB + "' where Admin_ID = " + admin.ID;
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
            return result;
            }
        }//end public static bool Update

        public static bool CheckExistAdminUserName(int id, string username)
        {
            // Update calls this while already holding the lock. Monitor locks are reentrant on the
            // same thread.
            lock (db) {
            cmd.CommandText = "Select Count(*) From [Admin] Where Admin_UserName = '" + username.Replace("'", "''") + "' And Admin_ID <> " + id;
            return Convert.ToBoolean(cmd.ExecuteScalar());
            }
        }//end public static bool CheckExistAdminUserName
    }//end public class Admin
}
