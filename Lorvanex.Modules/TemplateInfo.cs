/*
 * Builds a description of a template from a directory by reading its info.xml. GetTemplate starts
 * from the constructor's defaults and replaces a value only when the file supplies a non-empty
 * one. An instance stays Broken unless the directory, info.xml and at least two subdirectories
 * exist and the loaded document has child nodes.
 */
using System.Xml;
using System.IO;

namespace Lorvanex.Modules
{
    public class TemplateInfo
    {
        /// <summary>
        /// Starts true and is cleared only at the very end of a successful read in GetTemplate, so
        /// every early exit leaves the template marked broken.
        /// </summary>
        private bool broken = true;
        public bool Broken { get { return broken; } private set { broken = value; } }

        private string name;
        public string Name { get { return name; } set { name = value; } }

        private string author;
        public string Author { get { return author; } set { author = value; } }

        private string link;
        public string Link { get { return link; } set { link = value; } }

        private string xml;
        public string Xml { get { return xml; } set { xml = value; } }

        private string folder;
        public string Folder { get { return folder; } private set { folder = value; } }

        private string path;
        public string Path { get { return path; } set { path = value; } }

        public TemplateInfo()
        {
            this.Broken = true;
            this.Name = "Unknow";
            this.Author = "Unknow";
            this.Link = "#";
        }

        public static TemplateInfo GetTemplate(string path)
        {
            TemplateInfo tempinfo = new TemplateInfo();
            DirectoryInfo temdir = new DirectoryInfo(path);
            tempinfo.Folder = temdir.Name;
            // Folder is set before this check, so a missing directory still reports its last path
            // segment: "skins/blue" gives "blue". Path is left null in that case.
            bool isExists = temdir.Exists && System.IO.File.Exists(path + "/info.xml");
            if (isExists && Directory.GetDirectories(path).Length>= 2) //检测后台设置文件存在
            {
                tempinfo.Path = temdir.FullName;
                XmlDocument tempxml = new XmlDocument();
                // With no resolver, Load does not fetch external resources that the file refers
                // to. A malformed file still makes Load throw to the caller.
                tempxml.XmlResolver = null;
                tempxml.Load(path + "/info.xml");
                if (tempxml.HasChildNodes)
                {
                    tempinfo.Xml = tempxml.InnerXml;
                    XmlNode tmpNode = tempxml.SelectSingleNode("//info/name");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0) //检测模板名称
                    {
                        tempinfo.Name = tmpNode.InnerText;
                    }
                    else
                    {
                        // An absent or empty name element falls back to the directory name. Author
                        // and link keep their defaults instead.
                        tempinfo.Name = new System.IO.DirectoryInfo(path).Name;
                    }
                    tmpNode = tempxml.SelectSingleNode("//info/author");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0) //检测模板作者
                    {
                        tempinfo.Author = tmpNode.InnerText;
                    }
                    tmpNode = tempxml.SelectSingleNode("//info/link");
                    if (tmpNode != null && tmpNode.InnerText.Length > 0) //检测模板网址
                    {
                        tempinfo.Link = tmpNode.InnerText;
                    }
                    tmpNode = null;
                    tempinfo.Broken = false;

                }
                tempxml = null;

            }
            temdir = null;
            return tempinfo;


        }

    }

 }
