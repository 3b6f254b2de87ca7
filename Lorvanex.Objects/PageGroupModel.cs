/*
 * Holds one PageGroup row, with placeholder defaults (ID -1, "NotFound") for lookups that find
 * nothing, a key-based GetValue and a Url computed from the site base path.
 */
using System;

namespace Lorvanex.Objects
{
    public class PageGroupModel
    {
        private int id;
        private string name;
        private string pathname;
        private DateTime date;

        public PageGroupModel()
        {
            ID = -1;
            Name = "NotFound";
            PathName = "NotFound";
        }//end public PagegroupModel()

        /// <summary>
        /// Adds a "url" key that has no column behind it, and unknown keys return Name.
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
                case "url":
                    result = Url;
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
            get { return pathname; }
            set { pathname = value; }
        }//end public string PathName
        /// <summary>
        /// Recomputed on each read from SiteConfig.BasePath, "PageGroup/" and PathName, so it
        /// follows later changes to PathName; path name "news" gives the base path followed by
        /// "PageGroup/news".
        /// </summary>
        public string Url
        {
            get { return Lorvanex.Objects.SiteConfig.BasePath + "PageGroup/" + PathName; }
        }//end public string Url


    }//end public class PageGroupModel
}
