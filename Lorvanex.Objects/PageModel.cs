using System;

namespace Lorvanex.Objects
{
    /// <summary>
    /// Holds one page's fields. The constructor's values describe a page that has not been loaded.
    /// </summary>
    public class PageModel
    {
        private int id;
        private int groupid;
        private string title;
        private string filename;
        private string keywords;
        private string description;
        private string content;
        private DateTime date;
        private bool groupdefault;

        /// <summary>
        /// id -1 and the "NotFound" strings follow the same empty-result convention as
        /// PageGroupModel. groupid starts at 0, not -1.
        /// </summary>
        public PageModel()
        {
            id = -1;
            groupid = 0;
            // Date is the moment the model was built, so an unsaved model still carries a real
            // date.
            date = DateTime.Now;
            title = "NotFound";
            filename = "NotFound";
            keywords = "NotFound";
            description = "NotFound";
            content = "NotFound";
            groupdefault = false;
        }//end public PageModel()

        public int ID
        {
            get { return id; }
            set { id = value; }
        }//end public int ID

        public int GroupID
        {
            get { return groupid; }
            set { groupid = value; }
        }//end public int GroupID

        public string Title
        {
            get { return title; }
            set { title = value; }
        }//end public string Title

        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }//end public string FileName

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

        public string Content
        {
            get { return content; }
            set { content = value; }
        }//end public string Content

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }//end public DateTime Date

        public bool GroupDefault
        {
            get { return groupdefault; }
            set { groupdefault = value; }
        }//end public bool GroupDefault
    }//end public class PageModel
}
