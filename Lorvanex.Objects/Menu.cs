/*
 * Reads and writes the Menu table, whose items carry a group ID, a parent item ID and a position.
 * One connection and one command are opened in the static constructor, and every use of the
 * command locks on the connection. The three public Select overloads each build a where clause for
 * the private Select. Add, Copy and Update (unless told to skip the check) keep title plus url
 * unique within a group through CheckExistTitleAndUrlINSameGroup. Text values go into the SQL with
 * each single quote doubled, so O'Neil is written as 'O''Neil'.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.OleDb;

namespace Lorvanex.Objects
{
    public class Menu
    {
        private static OleDbConnection db;
        private static OleDbCommand cmd;

        static Menu()
        {
            db = new OleDbConnection();
            if (ConfigurationManager.ConnectionStrings["connstr"] != null)
            {
                db.ConnectionString = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                db.Open();
                cmd = db.CreateCommand();
            }
        }//end static Menu()

        private static MenuModel getObj(IDataReader dbobj)
        {
            MenuModel tempObj = new MenuModel();
            tempObj.ID = Convert.ToInt32(dbobj["Menu_ID"]);
            tempObj.GroupID = Convert.ToInt32(dbobj["Menu_GroupID"]);
            tempObj.ParentID = Convert.ToInt32(dbobj["Menu_ParentID"]);
            tempObj.Position = Convert.ToInt32(dbobj["Menu_Position"]);
            tempObj.Title = dbobj["Menu_Title"].ToString();
            tempObj.Url = dbobj["Menu_Url"].ToString();
            tempObj.LinkID = dbobj["Menu_LinkID"].ToString();
            tempObj.LinkClass = dbobj["Menu_LinkClass"].ToString();
            return tempObj;
        }//end private static MenuModel getObj()

        /// <summary>
        /// where is either empty or begins with a space, and it goes into both the count and the
        /// row query. The array is therefore sized by the same filter that fills it. Rows come
        /// ordered by group, then position, then ID.
        /// </summary>
        private static MenuModel[] Select(string where)
        {
            lock (db) {
            cmd.CommandText = "Select count(*) From [Menu]" + where;
            MenuModel[] dbvalues = new MenuModel[Convert.ToInt32(cmd.ExecuteScalar())];
            cmd.CommandText = "Select * From [Menu]" + where + " Order By Menu_GroupID,Menu_Position,Menu_ID";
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
        }//end private static MenuModel[] Select(string where)

        public static MenuModel[] Select()
        {
            return Select("");
        }//end public static MenuModel[] Select()

        ///<summary>
        /// The items of a menu group
        /// 
        ///</summary> 
        public static MenuModel[] Select(int groupid)
        {
            return Select(" where Menu_GroupID = " + groupid);
        }//end public static MenuModel[] Select(int groupid)

        ///<summary>
        /// The items of a menu group under one parent item
        /// 
        ///</summary> 
        public static MenuModel[] Select(int groupid, int parentid)
        {
            // groupid 2 and parentid 5 give " where Menu_GroupID = 2 And Menu_ParentID = 5".
            return Select(" where Menu_GroupID = " + groupid + " And Menu_ParentID = " + parentid);
        }//end public static MenuModel[] Select(int groupid, int parentid)

        public static MenuModel SelectSingle(int menuid)
        {
            lock (db) {
            cmd.CommandText = "Select Top 1 * From [Menu] where Menu_ID = " + menuid;
            IDataReader dbobj = cmd.ExecuteReader(CommandBehavior.SingleRow);
            // With no matching row, a new MenuModel comes back instead of null.
            MenuModel tempObj = dbobj.Read() ? getObj(dbobj) : new MenuModel();
            dbobj.Close();
            dbobj.Dispose();
            return tempObj;
            }
        }//end public static MenuModel SelectSingle

        public static bool Delete(int id)
        {
            lock (db) {
            cmd.CommandText = "Delete From [Menu] where Menu_ID = " + id;
            // The affected-row count becomes the result: 0 gives false, any other count gives
            // true.
            return Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
        }//end public static bool Delete

        public static bool Update(MenuModel menu, bool checkRepeat)
        {
            lock (db) {
            bool result = false;
            // With checkRepeat false, the duplicate query is not run at all. The item is then
            // saved even when another item of its group has the same title and url.
            if (!checkRepeat || !CheckExistTitleAndUrlINSameGroup(menu.ID, menu.GroupID, menu.Title, menu.Url))
            {
                cmd.CommandText =
                    "Update [Menu] Set Menu_Title = '" + menu.Title.Replace("'", "''") +
                    "',Menu_Url = '" + menu.Url.Replace("'", "''") +
                    "',Menu_LinkID = '" + menu.LinkID.Replace("'", "''") +
                    "',Menu_LinkClass = '" + menu.LinkClass.Replace("'", "''") +
                    "',Menu_GroupID = " + menu.GroupID +
                    ",Menu_ParentID = " + menu.ParentID +
                    ",Menu_Position = " + menu.Position +
                    " where Menu_ID = " + menu.ID;
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
            return result;
            }
        }//end public static bool Update

        public static MenuModel Copy(int id)
        {
            // Copy takes no lock of its own: SelectSingle, each check and Add lock separately.
            // Setting the ID to -1 means Add's duplicate check excludes no existing item.
            MenuModel menu = SelectSingle(id);
            menu.ID = -1;
            // Id 0 is passed as the item to leave out of the check. Copying "Home" when "Home" and
            // "Home Copy" already exist in the group with the same url gives "Home Copy Copy". The
            // url is kept and only the title grows.
            while (CheckExistTitleAndUrlINSameGroup(0, menu.GroupID, menu.Title, menu.Url))
            {
                menu.Title = menu.Title + " Copy";
            }
            return Add(menu);
        }//end public static MenuModel Copy

        public static MenuModel Add(MenuModel menu)
        {
            lock (db) {
            // On a duplicate the insert is skipped, and menu comes back with its ID unchanged.
            if (!CheckExistTitleAndUrlINSameGroup(menu.ID, menu.GroupID, menu.Title, menu.Url))
            {
                cmd.CommandText =
                    "Insert Into [Menu] (Menu_Title,Menu_Url,Menu_LinkID,Menu_LinkClass,Menu_GroupID,Menu_ParentID,Menu_Position)Values('" + menu.Title.Replace("'", "''") +
                    "','" + menu.Url.Replace("'", "''") + "','" + menu.LinkID.Replace("'", "''") + "','" + menu.LinkClass.Replace("'", "''") +
                    "'," + menu.GroupID + "," + menu.ParentID + "," + menu.Position + ")";
                if (cmd.ExecuteNonQuery() > 0)
                {
                    // The new ID is read back as the highest Menu_ID with this title in the group.
                    // Titles alone need not be unique in a group, so Order By Menu_ID Desc is what
                    // picks the highest one.
                    cmd.CommandText = "select Menu_ID From [Menu] where Menu_Title = '" + menu.Title.Replace("'", "''") + "' And Menu_GroupID = " + menu.GroupID + " Order By Menu_ID Desc";
                    menu.ID = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            return menu;
            }
        }//end public static MenuModel Add

        ///<summary>
        /// Another item of the group with the same title and url: true, it may not be added or saved
        /// 
        ///</summary>
        public static bool CheckExistTitleAndUrlINSameGroup(int id, int groupid, string title, string url)
        {
            lock (db) {
            // Returns true when the count is above zero, meaning another item in this group (not
            // this ID) has both the same title and the same url. The same title with a different
            // url passes.
            cmd.CommandText = "Select Count(*) From [Menu] Where Menu_Title = '" + title.Replace("'", "''") + "' And Menu_Url = '" + url.Replace("'", "''") + "' And Menu_GroupID = " + groupid + " And Menu_ID <> " + id;
            return Convert.ToBoolean(cmd.ExecuteScalar());
            }
        }//end public static bool CheckExistTitleAndUrlINSameGroup
    }//end public class Menu
}
