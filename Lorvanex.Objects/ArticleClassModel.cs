/*
 * Holds one ArticleClass row as a plain object. Its constructor fills placeholder values, ID -1
 * and "NotFound" strings, which the data class returns when no row matches. GetValue reads a
 * property by a text key, and PathName is derived from Name and ID when no path name is stored.
 */
using System;
using Lorvanex.Common;

namespace Lorvanex.Objects
{
    public class ArticleClassModel
    {
        private int id;
        private int position;
        private int parentid;
        private string name;
        private string pathname;
        private string path;
        private string description;
        private string keywords;
        private string attributeset;

        /// <summary>
        /// ID -1 marks a model not loaded from the table, and ParentID and Position start at 0. Add
        /// relies on the -1 to check the new class against every existing sibling.
        /// </summary>
        public ArticleClassModel(){
            ID = -1;
            Name = "NotFound";
            PathName = "NotFound";
            Keywords = "NotFound";
            Description="NotFound";
            ParentID = 0;
            Position = 0;
        }//end public ArticleClassModel()

        /// <summary>
        /// Keys are matched after ToLower, so case does not matter, and any unknown key returns
        /// Name, the same fallback ArticleClass.GetColumnValue uses.
        /// </summary>
        public string GetValue(string attname)
        {
            string result = "";
            switch (attname.ToLower())
            {
                case "id":
                    result = ID.ToString();
                    break;
                case "pathname":
                    result = PathName.ToString();
                    break;
                case "keywords":
                    result = Keywords;
                    break;
                case "description":
                    result = Description;
                    break;
                case "position":
                    result = Position.ToString();
                    break;
                case "parentid":
                    result = ParentID.ToString();
                    break;
                default:
                    result = Name;
                    break;
            }
            return result;
        }//end  public string GetValue(string attname)

        public int ID
        {
            get { return id; }
            set { id = value; }
        }//end public int Id

        public string Name
        {
            get { return name; }
            set { name = value; }
        }//end public string Name

        public string PathName
        {
            get 
            {
                // A null or empty path name is replaced by Name, "-" and ID, and stored back into
                // the field; for example, Name "News" with ID 12 gives "News-12".
                if (pathname == null || pathname.Length < 1)
                {
                    pathname = Name + "-" + ID.ToString();
                }
                // The filter runs on every read, while the field itself keeps the unfiltered text.
                return Functions.FilterSpecialCharFromFileOrPathName(pathname); 
            }
            set { pathname = value; }
        }//end public string PathName

        public string Keywords
        {
            get { return keywords; }
            set { keywords = value; }
        }//end public string Keywords

        public string Description
        {
            get { return description; }
            set { description = value; }
        }//end public string Description

        public int Position
        {
            get { return position; }
            set { position = value; }
        }//end public int Position

        public int ParentID
        {
            get { return parentid; }
            set { parentid = value; }
        }//end public int ParentID

    }//end public class ArticleClassModel
}
