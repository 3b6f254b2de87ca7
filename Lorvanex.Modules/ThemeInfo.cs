/*
 * Reads a theme directory's info.xml into a read-only description. GetTheme is the only code that
 * sets the private properties, starting from the constructor's defaults and replacing each with a
 * non-empty value from the file. Unlike the template reader, it does not check for subdirectories.
 * Broken becomes false only if the directory and info.xml exist and the document has child nodes.
 */
using System.Xml;
using System.IO;

namespace Lorvanex.Modules
{
    public class ThemeInfo
    {
        private bool broken = true;
        public bool Broken { get { return broken; } private set { broken = value; } }

        private string name;
        public string Name { get { return name; } private set { name = value; } }

        private string screenshot;
        /// <summary>
        /// Defaults to an app-relative preview image and keeps it unless info.xml supplies a
        /// non-empty screenshot element. The file's value is stored as written, without resolving
        /// it against the theme folder.
        /// </summary>
        public string ScreenShot { get { return screenshot; } private set { screenshot = value; } }

        private string author;
        public string Author { get { return author; } private set { author = value; } }

        private string link;
        public string Link { get { return link; } private set { link = value; } }

        private string xml;
        public string Xml { get { return xml; } private set { xml = value; } }

        private string folder;
        public string Folder { get { return folder; } private set { folder = value; } }

        private string path;
        public string Path { get { return path; } private set { path = value; } }

        public ThemeInfo()
        {
            this.Broken = true;
            this.Name = "Unknow";
            this.Author = "Unknow";
            this.Link = "#";
            this.ScreenShot = "~/Images/NoPreview.gif";
        }

        public static ThemeInfo GetTheme(string path)
        {
            ThemeInfo themeinfo = new ThemeInfo();
            DirectoryInfo themedir = new DirectoryInfo(path);
            themeinfo.Folder = themedir.Name;
            if (themedir.Exists && System.IO.File.Exists(path + "/info.xml"))
            {
                // FullName is absolute, so a relative path argument is resolved here against the
                // process's current directory.
                themeinfo.Path = themedir.FullName;
                XmlDocument themexml = new XmlDocument();
                themexml.XmlResolver = null;
                themexml.Load(path + "/info.xml");
                if (themexml.HasChildNodes)
                {
                    themeinfo.Xml = themexml.InnerXml;
                    // The XPath matches the first name element under an info element anywhere in
                    // the document, not only at the root.
                    XmlNode tmpNode = themexml.SelectSingleNode("//info/name");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0)
                    {
                        themeinfo.Name = tmpNode.InnerText;
                    }
                    else
                    {
                        themeinfo.Name = new System.IO.DirectoryInfo(path).Name;
                    }
                    tmpNode = themexml.SelectSingleNode("//info/author");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0)
                    {
                        themeinfo.Author = tmpNode.InnerText;
                    }
                    tmpNode = themexml.SelectSingleNode("//info/link");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0)
                    {
                        themeinfo.Link = tmpNode.InnerText;
                    }
                    tmpNode = themexml.SelectSingleNode("//info/screenshot");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0)
                    {
                        themeinfo.ScreenShot = tmpNode.InnerText;
                    }
                    tmpNode = null;
                    // Reached only after every field has been read. If Load throws, the exception
                    // propagates and no instance is returned at all.
                    themeinfo.Broken = false;
                }
                themexml = null;

            }
            themedir = null;
            return themeinfo;


        }

    }
}
