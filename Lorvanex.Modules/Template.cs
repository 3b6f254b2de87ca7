/*
 * Renders a template page for the current web request into a finished text string. Load sets three
 * thread-static paths from the application root and the template and theme names. It then reads
 * the page file and recursively inlines its {$tpl_...} includes. Next it rewrites placeholder tags
 * in a fixed order: base-object properties, config and application values and ~/ prefixes,
 * query-string and form values, single-value method calls, list blocks, then getvalue calls.
 * LoadPage and LoadAppData read the paths Load stored, so they depend on Load having run first on
 * the same thread. GetTemplates and GetThemes list the folders under ~/UI/.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web;
using System.Reflection;
using System.Web.Hosting;

namespace Lorvanex.Modules
{
    /// <summary>
    /// All members are static, so any state carried between the rendering steps lives in the
    /// thread-static path fields below.
    /// </summary>
    public class Template
    {
        #region "定义参数"
        /// <summary>
        /// Application virtual path with a trailing "/" when it is longer than "/". For example
        /// "/site" becomes "/site/", while the root "/" stays "/". Because the field is
        /// ThreadStatic, each thread keeps its own copy, and that copy stays set on the thread
        /// until the next Load on it overwrites it.
        /// </summary>
        [ThreadStatic]
        static string basePath;
        /// <summary>
        /// Virtual folder holding the template files, basePath + "UI/&lt;tplname&gt;/Template/".
        /// LoadPage prefixes every include name with it, and LoadAppData substitutes it for
        /// {$config_tplpath}.
        /// </summary>
        [ThreadStatic]
        static string tmpPath;
        /// <summary>
        /// Virtual folder of the chosen theme, basePath +
        /// "UI/&lt;tplname&gt;/Themes/&lt;themename&gt;/". It is only read when LoadAppData
        /// substitutes it for {$config_themepath}.
        /// </summary>
        [ThreadStatic]
        static string themePath;
        #endregion
        #region "前条件"

        /// <summary>
        /// Returns the whole text of a template file. When the file is missing or unreadable it
        /// returns an HTML comment naming the path instead of throwing, so the include logic can
        /// splice that marker in where the file's content would go.
        /// </summary>
        static string getFileSource(string path)
        {
            string template = "";
            try
            {
                // The path is overwritten with the physical path, so the markers below show the
                // physical location. If MapPath itself throws, the marker keeps the virtual path
                // that was passed in.
                path = HttpContext.Current.Server.MapPath(path);
                //检查模板文件是否存在，是则载入，否则提示模板不存在。
                if (System.IO.File.Exists(path))
                {
                    //模板文件存在，载入模板。
                    template = File.ReadAllText(path, Encoding.Default);
                }
                else
                {
                    //模板文件不存在，则输出下出错提示
                    template = "<!--FileNotFound:" + path + "-->";
                }
            }
            catch (FileNotFoundException)
            {
                // Covers the file being removed between the Exists check and the read.
                template = "<!--FileNotFound:" + path + "-->";
            }
            catch (Exception)
            {
                // Any other failure, such as access denied, an invalid path or MapPath rejecting
                // the path, becomes an UnknowException marker.
                template = "<!--UnknowException:" + path + "-->";
            }
            return template;
        }

        #endregion

        #region "嵌套加载"


        /// <summary>
        /// 递归加载模板文件
        /// </summary>
        /// <param name="fileloc">模板路径：~/template/index.cn</param>
        /// <param name="filepath">递归标识,判断是否存在循环载入:|index.cn|common/header.cn|common/nav.cn|common/left.cn|</param>
        /// <returns></returns>
        private static string LoadPage(string fileloc, string filepath)
        {
            // filepath is the chain of include names already open on this branch, written as
            // "|a|b|". Each include gets a copy extended with its own name, so sibling includes do
            // not see each other's entries.
            string source = getFileSource(fileloc);
            // An empty or null chain starts as "|" so the "|name|" search below has delimiters to
            // match.
            if (filepath == "" || filepath == null) { filepath = "|"; }
            // Lowercased so the cycle check compares names case-insensitively. The included names
            // are lowercased at the check as well.
            filepath = filepath.ToLower();
            //箭筏模版文件内容处理标签
            MatchCollection mc = Regex.Matches(source, @"(?<=\{\$" + "tpl_" + @")([^\}]*\.[^\}]*)(?=\})", RegexOptions.IgnoreCase);
            // Matches hold only the name between "{$tpl_" and "}", and the name must contain a
            // dot. The tag matches case-insensitively. For example, "{$tpl_common/header.cn}"
            // yields "common/header.cn".
            if (mc.Count > 0)
            {
                // string.Replace swaps every occurrence of a tag on its first match. A later match
                // of the same tag text therefore finds nothing left to replace.
                foreach (Match item in mc)
                {
                    // A file that includes itself directly is caught by comparing the full virtual
                    // path of the include with the file being loaded.
                    if (tmpPath + item.Value == fileloc)
                    {
                        //发现模板文件嵌套重复
                        source = source.Replace("{$tpl_" + item.Value + "}", "<!--RepeatTplFile:" + item.Value + "-->");
                    }
                    else
                    {
                        // Catches indirect cycles. For example, loading a.cn with chain "|a.cn"
                        // gives its include c.cn the chain "|a.cn|c.cn|". If c.cn then includes
                        // a.cn, "|a.cn|" is found and the tag becomes a RepeatTplFile marker
                        // instead of recursing forever.
                        if (filepath.IndexOf("|" + item.Value.ToLower() + "|") >= 0)//发现模板文件死递归嵌套：如a.cs中嵌套了c.cs，而c.cs中又嵌套了a.cs。
                        {
                            //发现模板文件嵌套重复
                            source = source.Replace("{$tpl_" + item.Value + "}", "<!--RepeatTplFile:" + item.Value + "-->");
                        }
                        else
                        {
                            // The nested file's own includes are expanded before its text is
                            // inlined. The returned text therefore contains no tpl tags, only file
                            // content or markers.
                            source = source.Replace("{$tpl_" + item.Value + "}", LoadPage(tmpPath + item.Value, filepath + "|" + item.Value + "|"));
                        }
                    }
                }
            }
            return source;
        }
        #endregion
        #region "公共"

        /// <summary>
        /// 加载模板
        /// </summary>
        /// <param name="tplname"></param>
        /// <param name="filename"></param>
        /// <param name="baseobject">暴露对象</param>
        /// <returns></returns>
        public static string Load(string tplname, string themename, string filename,Object baseobject)
        {
            // Example: with the application at "/site", template "Default" and theme "Blue", the
            // paths become "/site/", "/site/UI/Default/Template/" and
            // "/site/UI/Default/Themes/Blue/". At the root "/" the length is 1, so no slash is
            // added and tmpPath is "/UI/Default/Template/".
            basePath = HostingEnvironment.ApplicationVirtualPath;
            //判断basePath是否为空
            if (basePath.Length > 1)
            {
                // The trailing slash lets the concatenations below form valid paths.
                basePath += "/";
            }
            tmpPath = basePath + "UI/" + tplname + "/Template/";
            themePath = basePath + "UI/" + tplname + "/Themes/" + themename + "/";
            // The root chain holds only the page's own name, so includes that lead back to it are
            // recognised as cycles.
            string template = LoadPage(tmpPath + filename, "|" + filename);
            //解析BaseObject中的函数
            template = LoadBase(template, baseobject);
            //解析变量
            template = LoadAppData(template);
            //解析url和form
            template = LoadPostData(template);
            //解析单值
            template = LoadSingleData(template);
            //解析列表
            template = LoadListData(template);
            //解析GetValue
            template = LoadGetValue(template);
            //注册版
            if (HttpContext.Current.Application["licensed"] == null || HttpContext.Current.Application["licensed"] != "true") { template = AttachPowerBy(template); }
            // Each stage scans the output of the stages before it. Text inserted early, such as a
            // base property or config value, can therefore contain tags that later stages expand.
            // Query-string and form values are the exception because their braces are encoded.
            return template;
        }

        /// <summary>
        /// 加载模板
        /// </summary>
        /// <param name="tplname"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static string Load(string tplname, string themename, string filename)
        {
            // Runs the same pipeline as the public overload but has no base object. {$base.Name}
            // tags are not processed here and stay in the output as written.
            basePath = HostingEnvironment.ApplicationVirtualPath;
            //判断basePath是否为空
            if (basePath.Length > 1)
            {
                basePath += "/";
            }
            tmpPath = basePath + "UI/" + tplname + "/Template/";
            themePath = basePath + "UI/" + tplname + "/Themes/" + themename + "/";
            string template = LoadPage(tmpPath + filename, "|" + filename);
            //解析变量
            template = LoadAppData(template);
            //解析url和form
            template = LoadPostData(template);
            //解析单值
            template = LoadSingleData(template);
            //解析列表
            template = LoadListData(template);
            //解析GetValue
            template = LoadGetValue(template);
            //注册版
            if (HttpContext.Current.Application["licensed"] == null || HttpContext.Current.Application["licensed"] != "true") { template = AttachPowerBy(template); }
            return template;
        }

        #endregion
        #region "后处理"

        /// <summary>
        /// 处理base类中的方法
        /// </summary>
        /// <param name="source"></param>
        /// <param name="baseobject"></param>
        /// <returns></returns>
        private static string LoadBase(string source,Object baseobject)
        {
            // Base tags take the form {$base.Name}, where the name is letters, digits or
            // underscores.
            MatchCollection mc = Regex.Matches(source,@"\{\$base\.(?<name>[a-zA-Z_0-9]+)\}");
            // Without an object, every base tag is replaced in one pass with the same
            // BaseObjectIsNull marker.
            if (baseobject == null)
            {
                //没有传入baseobject
                source = Regex.Replace(source, @"\{\$base\.(?<name>[a-zA-Z_0-9]+)\}", @"<!--BaseObjectIsNull-->");
            }
            else
            {
                foreach (Match item in mc)
                {
                    // GetProperty(string) looks up a public property by exact, case-sensitive name
                    // on the runtime type of the object.
                    PropertyInfo p = baseobject.GetType().GetProperty(item.Groups["name"].Value);
                    if (p == null)
                    {
                        //没有对应的方法
                        source = source.Replace("{$base." + item.Groups["name"].Value + "}", "<!--Property(base." + item.Groups["name"].Value + ") Not Found-->");
                    }
                    else
                    {
                        // Convert.ToString turns a null property value into an empty string, so
                        // the tag simply disappears.
                        source = source.Replace("{$base." + item.Groups["name"].Value + "}", Convert.ToString(p.GetValue(baseobject,null)));
                        p = null;
                    }
                }
            }
            return source;
        }

        /// <summary>
        /// 后处理{$data_post_***}和{$data_url_***}
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadPostData(string source)
        {
            // {$data_url_N} takes digits only, including none at all, and is always replaced with
            // a NotSupported marker.
            MatchCollection mc = Regex.Matches(source, @"(?<=\{\$data_url_)([0-9]*)(?=\})", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                source = source.Replace("{$data_url_" + item.Value + "}", "<!--NotSupported-->");
            }
            // Query-string tags allow letters, digits, "_", "-" and ".". A missing key gives a
            // null value, HtmlEncode returns null, and Replace with null removes the tag. A
            // present value is HTML-encoded and its "{" becomes "&#123;", so the value cannot form
            // a tag that the later single, list or getvalue stages would expand.
            mc = Regex.Matches(source, @"(?<={\$data_querystring_)([a-zA-Z_\-\.0-9]*)(?=\})", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                source = source.Replace("{$data_querystring_" + item.Value + "}", HttpUtility.HtmlEncode(HttpContext.Current.Request.QueryString[item.Value])?.Replace("{", "&#123;"));
            }
            // Same treatment for posted form fields, read from Request.Form.
            mc = Regex.Matches(source, @"(?<=\{\$data_post_)([a-zA-Z_\-\.0-9]*)(?=\})", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                source = source.Replace("{$data_post_" + item.Value + "}", HttpUtility.HtmlEncode(HttpContext.Current.Request.Form[item.Value])?.Replace("{", "&#123;"));
            }
            return source;
        }

        /// <summary>
        /// 页脚出站点版权信息
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string AttachPowerBy(string source)
        {
            // Footer markup inserted into the page when Load decides it is needed.
            string pb = "Powerby <a href=\"http://www.sitemaker.example\" target=\"_blank\">LorvaNex V0.9.0</a>";
            // The last "</body" is found case-insensitively, so "</BODY>" also counts.
            int bodypoint = source.ToLower().LastIndexOf("</body");
            int htmlpoint = source.ToLower().LastIndexOf("</html>");
            int inspoint;
            // Insertion goes before the closing body tag, else before "</html>", else at the end.
            // For example, in "<html><body>x</body></html>" "</body" starts at 13, so the footer
            // div goes between "x" and "</body>". A match at index 0 is treated as not found.
            if (bodypoint > 0)
            {
                inspoint = bodypoint;
            }
            else
            {
                if (htmlpoint > 0)
                {
                    inspoint = htmlpoint;
                }
                else
                {
                    inspoint = source.Length;
                }
            }
            source = source.Insert(inspoint, "<div style=\"width:100%;text-align:center; clear:both; \">" + pb + "</div>");
            return source;
        }
        /// <summary>
        /// 后处理{$config_***}和{$application_***}
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadAppData(string source)
        {
            // The three fixed path tokens are replaced before the generic {$config_...} scan. This
            // keeps them from being looked up in application state and reported as missing.
            source = source.Replace("{$config_basepath}", basePath);
            // Rewrites app-relative attributes. For example, src="~/js/a.js" becomes
            // src="/site/js/a.js" when basePath is "/site/". The rewrite applies to the whole
            // text, including values inserted by LoadBase.
            source = source.Replace("=\"~/", "=\"" + basePath);//处理引入的js
            // Same rewrite for unquoted attributes such as href=~/img/a.png.
            source = source.Replace("=~/", "=" + basePath);//处理带链接的图片问题
            source = source.Replace("{$config_tplpath}", tmpPath);
            source = source.Replace("{$config_themepath}", themePath);
            // Names must have at least one letter, digit, "_" or ".". {$config_site.name} looks up
            // Application["config.site.name"].
            MatchCollection mc = Regex.Matches(source, @"(?<=\{\$config_)([a-zA-Z_\.0-9]+)(?=\})", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                // A present value is inserted via ToString. An absent key leaves a marker comment
                // naming the missing parameter.
                if (HttpContext.Current.Application["config." + item.Value] != null)
                {
                    source = source.Replace("{$config_" + item.Value + "}", HttpContext.Current.Application["config." + item.Value].ToString());
                }
                else
                {
                    source = source.Replace("{$config_" + item.Value + "}", "<!--未找到系统参数：" + item.Value + "-->");
                }
            }
            // Same lookup for {$application_name}, using keys prefixed with "application.".
            mc = Regex.Matches(source, @"(?<=\{\$application_)([a-zA-Z_\.0-9]+)(?=\})", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                if (HttpContext.Current.Application["application." + item.Value] != null)
                {
                    source = source.Replace("{$application_" + item.Value + "}", HttpContext.Current.Application["application." + item.Value].ToString());
                }
                else
                {
                    source = source.Replace("{$application_" + item.Value + "}", "<!--未找到application参数：" + item.Value + "-->");
                }
            }
            return source;
        }

        /// <summary>
        /// 解析静态变量如{$var:name}
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadData(string source)
        {
            return source;
        }

        /// <summary>
        /// 后处理{$class_***}单值变量
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadSingleData(string source)
        {
            // Tag form is {$class_obj_Namespace.Class.Method(args)}; the namespace also names the
            // assembly to load. Class and method names allow letters only. Example:
            // {$class_news_My.Data.News.GetItem(5)} loads assembly "My.Data", finds type
            // "My.Data.News" and calls static GetItem(Int32) with 5. Its result then fills
            // {$object_news.Title} and similar tags.
            MatchCollection mc = Regex.Matches(source, @"\{\$class_(?<obj>[a-zA-Z]+)_(?<namespace>[a-zA-Z\.]+)\.(?<class>[a-zA-Z]+)\.(?<method>[a-zA-Z]+)\((?<args>.*)\)\}", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                // The call tag itself renders as nothing; only the {$object_...} tags show its
                // result.
                source = source.Replace(item.Value, "");
                Object obj = null;
                // Slot 0 holds the argument values and slot 1 their types, the same layout getArgs
                // returns. With no arguments, slot 0 is an empty array and argstype stays empty,
                // which selects the parameterless overload.
                object[] args = new object[2];
                Type[] argstype = new Type[0];
                if (item.Groups["args"].Value.Length < 1)
                {
                    args[0] = new object[0];
                }
                else
                {
                    args = getArgs(item.Groups["args"].Value);
                    argstype = (Type[])args[1];
                }

                if (obj == null)
                {
                    // Assembly.Load takes the namespace text as the assembly name, so the
                    // namespace and assembly name must be the same.
                    Type tp = Assembly.Load(item.Groups["namespace"].Value).GetType(item.Groups["namespace"].Value + "." + item.Groups["class"].Value);
                    MethodInfo m;
                    if (item.Groups["args"].Value.Length < 1)
                    {
                        // GetMethod matches parameter types exactly as getArgs inferred them. For
                        // example, an argument 5 is typed Int32, so a method that takes long is
                        // not found.
                        m = tp.GetMethod(item.Groups["method"].Value, argstype);
                    }
                    else
                    {
                        m = tp.GetMethod(item.Groups["method"].Value, argstype);
                    }
                    try
                    {
                        // Invoke with a null target works only for static methods. If the call
                        // throws, obj stays null and no object tags are filled for this tag.
                        obj = m.Invoke(null, (object[])args[0]);
                    }
                    catch (TargetInvocationException)
                    {
                        source = source.Replace(item.Value, "<!--MethodNotFoundOrArgsInvail:" + item.Groups["class"].Value + "." + item.Groups["method"].Value + "(" + item.Groups["args"].Value + ")-->");
                    }
                    catch (Exception)
                    {
                        source = source.Replace(item.Value, "<!--ErrorsWithExecuteMethod:" + item.Groups["class"].Value + "." + item.Groups["method"].Value + "(" + item.Groups["args"].Value + ")-->");
                    }
                }
                //根据返回的类对象进行判断
                PropertyInfo[] ps = obj == null ? new PropertyInfo[0] : obj.GetType().GetProperties();
                foreach (PropertyInfo p in ps)
                {
                    // Each public property of the result fills {$object_<obj>.<Property>}. For
                    // example, Title on obj "news" fills {$object_news.Title}. A null value
                    // becomes an empty string.
                    source = source.Replace("{$object_" + item.Groups["obj"].Value + "." + p.Name + "}", Convert.ToString(p.GetValue(obj,null)));
                }
                source = source.Replace(item.Value, "");
                // The recursive call rescans the modified text, so class tags inside inserted
                // values are also processed. The recursion ends when no class tag remains.
                source = LoadSingleData(source);
                obj = null;
                args = null;
            }
            return source;
        }
        /// <summary>
        /// 后处理{$getvalue_***}返回值变量
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadGetValue(string source)
        {
            // Tag form is {$getvalue_Namespace.Class.Method(args)}. Assembly, type and method are
            // resolved exactly as in LoadSingleData, and the return value's ToString replaces the
            // tag.
            MatchCollection mc = Regex.Matches(source, @"\{\$getvalue_(?<namespace>[a-zA-Z\.]+)\.(?<class>[a-zA-Z]+)\.(?<method>[a-zA-Z]+)\((?<args>.*)\)\}", RegexOptions.IgnoreCase);
            foreach (Match item in mc)
            {
                // The tag is first wrapped in an HTML comment. If the call fails or returns null,
                // the tag stays in the output only as a hidden comment.
                source = source.Replace(item.Value, "<!--" + item.Value + "-->");
                Object obj = null;
                object[] args = new object[2];
                Type[] argstype = new Type[0];
                if (item.Groups["args"].Value.Length < 1)
                {
                    args[0] = new object[0];
                }
                else
                {
                    args = getArgs(item.Groups["args"].Value);
                    argstype = (Type[])args[1];
                }
                // The steps up to the catch blocks resolve and invoke the method the same way as
                // in LoadSingleData.
                if (obj == null)
                {
                    Type tp = Assembly.Load(item.Groups["namespace"].Value).GetType(item.Groups["namespace"].Value + "." + item.Groups["class"].Value);
                    MethodInfo m;
                    if (item.Groups["args"].Value.Length < 1)
                    {
                        m = tp.GetMethod(item.Groups["method"].Value, argstype);
                    }
                    else
                    {
                        m = tp.GetMethod(item.Groups["method"].Value, argstype);
                    }
                    try
                    {
                        obj = m.Invoke(null, (object[])args[0]);
                    }
                    catch (TargetInvocationException)
                    {
                        source = source.Replace(item.Value, "<!--MethodNotFoundOrArgsInvail:" + item.Groups["class"].Value + "." + item.Groups["method"].Value + "(" + item.Groups["args"].Value + ")-->");
                    }
                    catch (Exception)
                    {
                        source = source.Replace(item.Value, "<!--ErrorsWithExecuteMethod:" + item.Groups["class"].Value + "." + item.Groups["method"].Value + "(" + item.Groups["args"].Value + ")-->");
                    }
                }
                //根据返回的类对象进行判断
                if (obj != null)
                {
                    // A non-null result replaces the wrapped placeholder with its ToString text.
                    source = source.Replace("<!--" + item.Value + "-->", obj.ToString());
                }
                // Class tags that appear in the returned text are expanded here, because
                // LoadSingleData has already run by this point in Load.
                source = LoadSingleData(source);
                obj = null;
                args = null;
            }
            return source;
        }
        /// <summary>
        /// 后处理{$class_***}列表变量
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string LoadListData(string source)
        {
            // A block runs from <!--list:name-start--> to <!--list:name-end-->, and \k makes both
            // markers use the same name. The body is matched greedily up to the last end marker
            // with that name.
            MatchCollection mctoholder = Regex.Matches(source, @"\<\!--list\:(?<listname>[a-zA-Z0-9]+)-start--\>(?<source>[\s\S]*)\<\!--list\:\k<listname>-end--\>", RegexOptions.IgnoreCase);
            if (mctoholder.Count > 0)
            {
                foreach (Match itemtoholder in mctoholder)
                {
                    //记录下文件的每个list，在出来的时候，进行替换
                    source = source.Replace(itemtoholder.Value, "{$listholder:" + itemtoholder.Groups["listname"].Value + "}");
                    //命名区域的子内容
                    string listsource = itemtoholder.Groups["source"].Value;
                    //最终处理完成的内容
                    string rs = "";
                    //匹配表标签
                    Match mc = Regex.Match(itemtoholder.Groups["source"].Value, @"\{\$" + itemtoholder.Groups["listname"].Value + @"_(?<type>grid|custom)_(?<namespace>[a-zA-Z\.]+)\.(?<class>[a-zA-Z]+)\.(?<method>[a-zA-Z]+)\((?<args>.*)\)_(?<enablepage>true|false),(?<pagesize>[0-9]*)\}");
                    // The block must contain a definition tag such as
                    // {$news_custom_My.Data.News.List("a",3)_true,10}. That one means type custom,
                    // call List("a",3), paging on, 10 rows per page. Without it the placeholder
                    // becomes ListTagNotFound and the block is skipped.
                    if (!mc.Success)
                    {
                        source = source.Replace("{$listholder:" + itemtoholder.Groups["listname"].Value + "}", "<!--ListTagNotFound:" + itemtoholder.Groups["listname"].Value + "-->");
                        continue;
                    }
                    //清除列表说明标签
                    listsource = listsource.Replace(mc.Value, "");
                    //判断类别
                    if (mc.Groups["type"].Value == "grid")
                    {
                        // The grid type replaces the whole block with a fixed marker.
                        listsource = "<!--grid list mode is not supported-->";
                    }
                    else
                    {
                        // The regex allows only lowercase "true" or "false" here, which
                        // Convert.ToBoolean accepts.
                        bool enablepage = Convert.ToBoolean(mc.Groups["enablepage"].Value);//是否分页
                        // An empty page size gives 0. Values above 32767 make Convert.ToInt16
                        // throw.
                        int pagesize = mc.Groups["pagesize"].Value == "" ? 0 : Convert.ToInt16(mc.Groups["pagesize"].Value);//行大小
                        // Row templates are marked <!--news:0rowstart-->...<!--news:0rowend-->,
                        // with the number tied by \k<row>. Several templates are used in turn, row
                        // i taking template i % count. Two templates numbered 0 and 1 therefore
                        // alternate rows.
                        MatchCollection rowmc = Regex.Matches(listsource, @"\<\!--" + itemtoholder.Groups["listname"].Value + @"\:(?<row>[0-9]+)rowstart--\>(?<source>([\s\S](?:\<\!--" + itemtoholder.Groups["listname"].Value + @"\:\k<row>rowstart--\>){0})*)\<\!--" + itemtoholder.Groups["listname"].Value + @"\:\k<row>rowend--\>");
                        // The nullrow section renders in place of array elements that are null.
                        Match nullrowmc = Regex.Match(listsource, @"\<\!--" + itemtoholder.Groups["listname"].Value + @"\:nullrowstart--\>(?<source>([\s\S](?:\<\!--" + itemtoholder.Groups["listname"].Value + @"\:nullrowstart--\>){0})*)\<\!--" + itemtoholder.Groups["listname"].Value + @"\:nullrowend--\>");
                        // The eofrow section renders when the array is empty or the method
                        // returned null.
                        Match eofrowmc = Regex.Match(listsource, @"\<\!--" + itemtoholder.Groups["listname"].Value + @"\:eofrowstart--\>(?<source>([\s\S](?:\<\!--" + itemtoholder.Groups["listname"].Value + @"\:eofrowstart--\>){0})*)\<\!--" + itemtoholder.Groups["listname"].Value + @"\:eofrowend--\>");

                        string nullrowsource = "";
                        string eofrowsource = "";
                        // The nullrow and eofrow sections are cut out of the block so they do not
                        // render where they were written.
                        if (nullrowmc.Success)
                        {
                            nullrowsource = nullrowmc.Groups["source"].Value;
                            listsource = listsource.Replace(nullrowmc.Value, "");
                        }
                        if (eofrowmc.Success)
                        {
                            eofrowsource = eofrowmc.Groups["source"].Value;
                            listsource = listsource.Replace(eofrowmc.Value, "");
                        }

                        // Row template bodies are kept in document order for the cycling below.
                        string[] rowlist = new string[rowmc.Count];

                        for (int j = 0; j < rowlist.Length; j++)
                        {
                            rowlist[j] = rowmc[j].Groups["source"].Value;
                        }
                        object[] obj = null;
                        object[] args = new object[2];
                        Type[] argstype = new Type[0];
                        if (mc.Groups["args"].Value.Length < 1)
                        {
                            args[0] = new object[0];
                        }
                        else
                        {
                            args = getArgs(mc.Groups["args"].Value);
                            argstype = (Type[])args[1];
                        }
                        if (obj == null)
                        {
                            Type tp = Assembly.Load(mc.Groups["namespace"].Value).GetType(mc.Groups["namespace"].Value + "." + mc.Groups["class"].Value);
                            MethodInfo m;
                            if (mc.Groups["args"].Value.Length < 1)
                            {
                                m = tp.GetMethod(mc.Groups["method"].Value, argstype);
                            }
                            else
                            {
                                m = tp.GetMethod(mc.Groups["method"].Value, argstype);
                            }
                            try
                            {
                                // The result must be an array of a reference type, since such
                                // arrays convert to object[]. Other return types throw
                                // InvalidCastException, which the second catch turns into a
                                // MethodException marker.
                                obj = (object[])m.Invoke(null, (object[])args[0]);
                            }
                            catch (TargetInvocationException)
                            {
                                source = source.Replace("{$listholder:" + itemtoholder.Groups["listname"].Value + "}", "<!--MethodNotFoundOrArgsInvail:" + mc.Groups["class"].Value + "." + mc.Groups["method"].Value + "(" + mc.Groups["args"].Value + ")-->");
                            }
                            catch (Exception)
                            {
                                source = source.Replace("{$listholder:" + itemtoholder.Groups["listname"].Value + "}", "<!--MethodException:" + mc.Groups["class"].Value + "." + mc.Groups["method"].Value + "(" + mc.Groups["args"].Value + ")-->");
                            }
                        }
                        // displayfirst is the first index shown. displaycount is the exclusive end
                        // index, not a count.
                        int displayfirst = 0;//显示的起始行
                        int displaycount = 0;//显示的行数。
                        int curPage = 1;
                        if (obj != null)
                        {
                            displaycount = obj.Length;
                            if (enablepage)
                            {
                                if (HttpContext.Current.Request.QueryString["Page"] != "")
                                {
                                    // A missing "Page" value is null, not "", so TryParse runs. It
                                    // fails and sets curPage to 0, which the check below raises to
                                    // 1.
                                    int.TryParse(HttpContext.Current.Request.QueryString["Page"], out curPage);
                                }
                                // Example with 25 items and page size 10: the highest page is
                                // 25/10+1 = 3, so Page=9 becomes 3 and Page=-2 becomes 1.
                                if (curPage > obj.Length / pagesize + 1)
                                {
                                    curPage = obj.Length / pagesize + 1;//大于最大页数
                                }
                                else
                                {
                                    if (curPage < 1)
                                    {
                                        curPage = 1;//小于最小页数
                                    }
                                }
                                // With curPage 3 in that example, displayfirst is 20 and
                                // displaycount is min(25, 30) = 25, so items 20 to 24 are shown.
                                displayfirst = (curPage - 1) * pagesize;
                                displaycount = obj.Length < curPage * pagesize ? obj.Length : curPage * pagesize;
                                listsource = listsource.Replace("{$page_Current}", curPage.ToString());
                                listsource = listsource.Replace("{$page_Size}", pagesize.ToString());
                                listsource = listsource.Replace("{$page_First}", "1");
                                // Next and Pre are simply curPage+1 and curPage-1.
                                listsource = listsource.Replace("{$page_Next}", (curPage + 1).ToString());
                                if (obj.Length > 0)
                                {
                                    listsource = listsource.Replace("{$page_Pre}", (curPage - 1).ToString());
                                    // The page count is (Length-1)/pagesize+1, so 25 items at 10
                                    // per page gives 3. An empty array reports 1 for Pre, Last and
                                    // Count.
                                    listsource = listsource.Replace("{$page_Last}", ((obj.Length - 1) / pagesize + 1).ToString());
                                    listsource = listsource.Replace("{$page_Count}", ((obj.Length - 1) / pagesize + 1).ToString());
                                }
                                else
                                {
                                    listsource = listsource.Replace("{$page_Pre}", "1");
                                    listsource = listsource.Replace("{$page_Last}", "1");
                                    listsource = listsource.Replace("{$page_Count}", "1");
                                }
                            }
                            // Rows are rendered only when there is a row template or an eofrow
                            // section; the non-short-circuit | acts as a plain OR on these bools.
                            if (rowlist.Length > 0 | eofrowsource.Length > 0)
                            {
                                if (obj.Length > 0)
                                {
                                    // Properties are looked up on the array's declared element
                                    // type, such as News for a News[] result. A property that
                                    // exists only on a derived runtime type is reported as not
                                    // found.
                                    Type rowtype = obj.GetType().GetElementType();
                                    for (; displayfirst < displaycount; displayfirst++)
                                    {
                                        string rowsource;
                                        // A null element renders the nullrow section, or nothing
                                        // when that section is absent.
                                        if (obj[displayfirst] == null)
                                        {
                                            if (nullrowsource.Length > 0)
                                            {
                                                rowsource = nullrowsource;
                                            }
                                            else
                                            {
                                                rowsource = "";
                                            }
                                        }
                                        else
                                        {
                                            // Row templates are cycled by index. With only an
                                            // eofrow section present, non-null elements render as
                                            // empty text.
                                            rowsource = rowlist.Length > 0 ? rowlist[displayfirst % rowlist.Length] : "";

                                            // Inside a row, {$news.Title} is filled from the Title
                                            // property of the current element.
                                            MatchCollection propmc = Regex.Matches(rowsource, @"\{\$" + itemtoholder.Groups["listname"].Value + @"\.(?<name>[a-zA-Z_0-9]+)\}");

                                            foreach (Match item in propmc)
                                            {
                                                PropertyInfo p = rowtype.GetProperty(item.Groups["name"].Value);
                                                if (p == null)
                                                {
                                                    //没有对应的方法
                                                    rowsource = rowsource.Replace("{$" + itemtoholder.Groups["listname"].Value + "." + item.Groups["name"].Value + "}", "<!--Property(" + item.Groups["name"].Value + ") Not Found-->");
                                                }
                                                else
                                                {
                                                    // A null property value becomes an empty string
                                                    // through Convert.ToString.
                                                    rowsource = rowsource.Replace("{$" + itemtoholder.Groups["listname"].Value + "." + item.Groups["name"].Value + "}", Convert.ToString(p.GetValue(obj[displayfirst],null)));
                                                    p = null;
                                                }
                                            }
                                        }
                                        rs += rowsource;
                                        rowsource = "";
                                    }
                                }
                                else
                                {
                                    // An empty array renders the eofrow section, or a marker
                                    // comment naming the list.
                                    if (eofrowsource.Length > 0)
                                    {
                                        rs += eofrowsource;
                                    }
                                    else
                                    {
                                        rs += "<!--ObjectSourceNotFoundOrEof:" + itemtoholder.Groups["listname"].Value + "-->";
                                    }
                                }
                            }
                            // All rendered rows replace the first row template section, and the
                            // other sections are removed. Output rows therefore appear where the
                            // first template stood.
                            for (int k = 0; k < rowmc.Count; k++)
                            {
                                if (k == 0)
                                { listsource = listsource.Replace(rowmc[k].Value, rs); }
                                else
                                { listsource = listsource.Replace(rowmc[k].Value, ""); }
                            }
                        }
                        else
                        {
                            // When the call failed or returned null, an eofrow section becomes the
                            // entire content of the block.
                            if (eofrowsource.Length > 0)
                            {
                                listsource = eofrowsource;
                            }
                        }
                        args = null;
                        obj = null;
                    }
                    // The rendered block goes back where the list originally stood. The next two
                    // lines remove any leftover copies of the definition tag and of the original
                    // block text.
                    source = source.Replace("{$listholder:" + itemtoholder.Groups["listname"].Value + "}", listsource);
                    source = source.Replace(mc.Value, "");
                    source = source.Replace(itemtoholder.Value, "");
                    mc = null;
                }
                // Another pass handles list blocks that only appear in rendered output, such as
                // nested lists. It stops when no block is found.
                source = LoadListData(source);
            }
            else
            {//未找到命名区域标签，不做任何处理
            }
            mctoholder = null;
            return source;
        }
        /// <summary>
        /// 处理参数
        /// </summary>
        /// <param name="argstring"></param>
        /// <returns></returns>
        private static object[] getArgs(string argstring)
        {
            // Splits on every comma, so a quoted string containing a comma becomes several
            // arguments. Example: "hi",3,2.5,false gives values hi, 3, 2.5 and false with types
            // string, Int32, Double and Boolean. Spaces are not trimmed, so " 3" matches no
            // numeric pattern and stays the string " 3".
            object[] result = new object[2];
            object[] args;
            //处理参数
            string[] argsstring;
            if (argstring.Length > 0)
            {
                argsstring = argstring.Split(',');
            }
            else
            {
                argsstring = new string[0];
            }
            args = new object[argsstring.Length];
            Type[] argstype = new Type[argsstring.Length];
            int k = 0;
            foreach (string arg in argsstring)
            {
                // A piece that starts and ends with a double quote becomes a string with the
                // quotes removed.
                if (arg.IndexOf('"') == 0 && arg.LastIndexOf('"') == arg.Length - 1)
                {
                    args[k] = arg.Substring(1, arg.Length - 2);
                    argstype[k] = typeof(string);
                }
                else
                {
                    // true and false match case-insensitively and become bool.
                    if (arg.ToLower() == "true" | arg.ToLower() == "false")
                    {
                        args[k] = Convert.ToBoolean(arg);
                        argstype[k] = typeof(bool);
                    }
                    else
                    {
                        // Integers without leading zeros become Int32, for example "-12" or "0".
                        // Values outside the Int32 range make Convert.ToInt32 throw.
                        if (Regex.Match(arg, @"^(([-]?[1-9][0-9]*)|0)$").Success)
                        {
                            args[k] = Convert.ToInt32(arg);
                            argstype[k] = typeof(Int32);
                        }
                        else
                        {
                            // Other numeric shapes become Double. For example, "007" fails the
                            // integer pattern because of its leading zero and is parsed here as
                            // 7.0, and "-.5" gives -0.5.
                            if (Regex.Match(arg, @"^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$").Success)
                            {
                                args[k] = Convert.ToDouble(arg);
                                argstype[k] = typeof(Double);
                            }
                            else
                            {
                                // Anything else is passed through as an unquoted string.
                                args[k] = arg;
                                argstype[k] = typeof(string);
                            }

                        }
                    }
                }
                k++;
            }
            // Slot 0 holds the values and slot 1 their types. This is the layout the Load* methods
            // cast back to object[] and Type[].
            result[0] = args;
            result[1] = argstype;
            return result;
        }

        /// <summary>
        /// 获得可用模板清单
        /// </summary>
        /// <returns></returns>
        public static List<TemplateInfo> GetTemplates()
        {
            // Builds one entry per immediate subfolder of ~/UI/, passing each physical folder path
            // to TemplateInfo.GetTemplate. An empty folder gives an empty list, and a missing
            // folder makes GetDirectories throw.
            List<TemplateInfo> list = new List<TemplateInfo>();

            string[] directories = System.IO.Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/UI/"));
            foreach (string item in directories)
            {
                list.Add(TemplateInfo.GetTemplate(item));
            }
            return list;
        }

        /// <summary>
        /// 获得可用主题清单
        /// </summary>
        /// <returns></returns>
        public static List<ThemeInfo> GetThemes(string tplfoldername)
        {
            // Builds one entry per subfolder of ~/UI/<tplfoldername>/Themes, passing each physical
            // folder path to ThemeInfo.GetTheme. As above, a missing folder makes GetDirectories
            // throw.
            List<ThemeInfo> list = new List<ThemeInfo>();

            string[] directories = System.IO.Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/UI/" + tplfoldername + "/Themes"));
            foreach (string item in directories)
            {
                list.Add(ThemeInfo.GetTheme(item));
            }
            return list;
        }

        #endregion
    }
}
