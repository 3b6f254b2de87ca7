using System;
using Lorvanex.Common;

namespace Lorvanex.Objects
{
    /// <summary>
    /// ID -1 and "NotFound" mark a model that was not read from the table.
    /// </summary>
    public class AdminModel
    {
        private int id;
        private string username;
        private string passtodb;

        public AdminModel()
        {
            ID = -1;
            UserName = "NotFound";
        }//end public AdminModel()

        public int ID
        {
            get { return id; }
            set { id = value; }
        }//end public int ID

        public string UserName
        {
            get { return username; }
            set { username = value; }
        }//end public string UserName

        ///<summary>
        /// The password as the table keeps it: set with what was typed, get its MD5 hash
        /// 
        ///</summary> 
        public string PassToDB
        {
            get { return passtodb; }
            // Every assigned value is hashed, so assigning the stored hash would hash it twice.
            set { passtodb = Security.MD5Hash(value); }
        }//end public string PassToDB
    }//end public class AdminModel
}
