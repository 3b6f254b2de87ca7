namespace Lorvanex.Objects
{
    /// <summary>
    /// Menu modle store the information of menu.
    /// </summary>
    public class MenuModel
    {
        private int id;
        private int groupid;
        private int parentid;
        private int position;
        private string title;
        private string url;
        private string linkid;
        private string linkclass;
        /// <summary>
        /// Constructor of the modle.
        /// </summary>
        public MenuModel()
        {
            // A new model has ID -1, the value the data classes return for "not found". The
            // strings start empty, not null, because Menu calls Replace on them when building SQL.
            // Url starts as SiteConfig.BasePath, not as an empty string.
            ID = -1;
            groupid = 0;
            parentid = 0;
            position = 0;
            linkclass = "";
            linkid = "";
            title = "";
            Url = SiteConfig.BasePath;
        }
        /// <summary>
        /// Return valude according to att name.
        /// </summary>
        /// <param name="attname">Attribute name</param>
        public string GetValue(string attname)
        {
            string result = "";
            // Names are compared in lower case. Any name not listed, including "title", returns
            // Title. A null attname throws at ToLower.
            switch (attname.ToLower())
            {
                case "id":
                    result = ID.ToString();
                    break;
                case "groupid":
                    result = GroupID.ToString();
                    break;
                case "position":
                    result = Position.ToString();
                    break;
                case "parentid":
                    result = ParentID.ToString();
                    break;
                case "linkid":
                    result = LinkID;
                    break;
                case "linkclass":
                    result = LinkClass;
                    break;
                case "url":
                    result = Url;
                    break;
                case "absoluteurl":
                    result = AbsoluteUrl;
                    break;
                default:
                    result = Title;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Get or Set ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Get or Set GroupID
        /// </summary>
        public int GroupID
        {
            get { return groupid; }
            set { groupid = value; }
        }
        /// <summary>
        /// Get or Set ParentID
        /// </summary>
        public int ParentID
        {
            get { return parentid; }
            set { parentid = value; }
        }
        /// <summary>
        /// Get or Set Position
        /// </summary>
        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// Get or Set Title
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Get or Set Url
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
        /// <summary>
        /// Get absolute url
        /// </summary>
        public string AbsoluteUrl
        {
            // Every "~/" in Url is replaced by SiteConfig.BasePath; a Url without "~/" is returned
            // unchanged. For example, with BasePath "/site/", "~/about.aspx" becomes
            // "/site/about.aspx".
            get { return Url.Replace("~/", SiteConfig.BasePath); }
        }
        /// <summary>
        /// Get or Set LinkID
        /// </summary>
        public string LinkID
        {
            get { return linkid; }
            set { linkid = value; }
        }
        /// <summary>
        /// Get or Set LinkClass
        /// </summary>
        public string LinkClass
        {
            get { return linkclass; }
            set { linkclass = value; }
        }
    }
}
