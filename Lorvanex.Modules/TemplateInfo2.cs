/*
 * Describes a template folder by reading an optional info.xml inside it. The path constructor
 * starts from placeholder values marked broken: name "Broken", link "#" and a placeholder author.
 * getObj then overwrites name, author and link from the XML and clears Broken once the file loads.
 * When the file is missing, the placeholders remain and Broken stays true. Folder wraps the stored
 * path in a DirectoryInfo the first time it is read.
 */
using System;
using System.IO;
using System.Xml;

namespace Lorvanex.Modules
{
     public class TemplateInfo2
    {
        private String path;

        private String author;

        private String link;

        private String name;

        private DirectoryInfo floder;
        
        /// <summary>
        /// Starts as true so an instance counts as broken until info.xml has loaded.
        /// </summary>
        private Boolean broken = true;

        /// <summary>
        /// Leaves Path null, so Path must be assigned before Folder is read.
        /// </summary>
        public TemplateInfo2()
        {
            Broken = true;
        }

        public TemplateInfo2(string path)
        {
            Broken = true;
            Name = "Broken";
            Link = "#";
            Author = "Unknow"; 
            Path = path;
            // The placeholders are set first so that any field the XML lacks keeps its default.
            getObj(path);
        }

        private Boolean getObj(string path)
        {
            Boolean result = false;
            if (path != null && path.Length > 0)
            {
                // The file is looked up as path + "/info.xml"; for example, path "themes/blue"
                // gives "themes/blue/info.xml".
                if (File.Exists(path + "/info.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // Load throws on malformed XML or an I/O error, and the exception escapes the
                    // constructor.
                    doc.Load(path + "/info.xml");
                    if (doc.HasChildNodes)
                    {
                        XmlNode node;

                        node = doc.SelectSingleNode("//info/name");
                        if (node != null && node.InnerText.Length > 0)
                        {
                            Name = node.InnerText;
                        }
                        else
                        {
                            // Without a usable name element the folder's own name is used, so
                            // "themes/blue" yields "blue".
                            Name = new DirectoryInfo(path).Name;
                        }

                        // Unlike name, author and link simply keep their placeholders when their
                        // elements are absent or empty.
                        node = doc.SelectSingleNode("//info/author");
                        if (node != null && node.InnerText.Length > 0)
                        {
                            Author = node.InnerText;
                        }

                        node = doc.SelectSingleNode("//info/link");
                        if (node != null && node.InnerText.Length > 0)
                        {
                            Link = node.InnerText;
                        }
                        node = null;
                        doc = null;
                        // Broken is cleared even if none of the info elements exist, since each
                        // field falls back independently.
                        Broken = false;
                    }
                }
            }
            return result;
        }


        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }


        public String Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
            }
        }


        public String Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }

        public String Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public Boolean Broken
        {
            get
            {
                return broken;
            }
            private set
            {
                broken = value;
            }
        }

        public DirectoryInfo Folder
        {
            get
            {
                // The DirectoryInfo is created once and cached, so changing Path afterwards does
                // not change what Folder returns.
                if (floder == null)
                {
                    floder = new DirectoryInfo(path);
                }
                return floder;
            }
        }
    }
}
