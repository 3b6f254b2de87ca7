/*
 * Writes rows straight into the test database with SQL, then fetches public pages through fresh
 * anonymous Site sessions and checks the HTML the template engine draws from those rows. The
 * static helpers each insert one row and return its new ID, so calls can be chained; for example,
 * ArticleClass's ID is passed into Article. The last test writes its own template set to disk,
 * enables it through the admin page, and switches back to the default set in a finally block.
 */
using System;
using Xunit;

namespace Lorvanex.Tests
{
    /// <summary>The public site, drawn by the template engine from data the tests write into the database.</summary>
    public class PublicSiteTests
    {
        /// <summary>
        /// Runs the insert and reads last_insert_rowid() in the same command. Site.Sql opens a new
        /// connection on each call, and the row ID is kept per connection.
        /// </summary>
        static long Insert(string sql)
        {
            return Convert.ToInt64(Site.Sql(sql + "; select last_insert_rowid()"));
        }

        static long ArticleClass(string name, long parent = 0)
        {
            // The class gets the same text as its name and its path name, under parent (0 when
            // omitted).
            return Insert("insert into ArticleClass (ArticleClass_Name, ArticleClass_PathName, ArticleClass_Keywords, ArticleClass_Description, ArticleClass_ParentID) values ('" + name + "', '" + name + "', '', '', " + parent + ")");
        }

        static long Article(string title, long classid)
        {
            // The content is <p>Text of title</p>, which the detail test looks for. The date is
            // DateTime.Now written as text in the current culture's format.
            return Insert("insert into Article (Article_Title, Article_FileName, Article_KeyWords, Article_Description, Article_Content, Article_ClassID, Article_Date) values ('" + title + "', '" + title + "', '', '', '<p>Text of " + title + "</p>', " + classid + ", '" + DateTime.Now + "')");
        }

        static long ProductClass(string name, long parent)
        {
            return Insert("insert into ProductClass (ProductClass_Name, ProductClass_PathName, ProductClass_Path, ProductClass_Keywords, ProductClass_Description, ProductClass_AttributeSet, ProductClass_ParentID) values ('" + name + "', '" + name + "', ',0,', '', '', '', " + parent + ")");
        }

        static long Product(string name, long classid)
        {
            // The price of 12.5, the number N-name and the picture paths built from name are all
            // read back by the product detail test; the ~ paths must come out as site-rooted
            // /Upload links.
            return Insert("insert into Product (Product_Name, Product_FileName, Product_KeyWords, Product_Description, Product_Detail, Product_ClassID, Product_Date, Product_Price, Product_LinkTitle, Product_Number, Product_Properties, Product_PicSrc, Product_PicThumb) values ('" + name + "', '" + name + "', '', '', 'Detail of " + name + "', " + classid + ", '" + DateTime.Now + "', 12.5, '', 'N-" + name + "', '', '~/Upload/Product/Images/" + name + ".png', '~/Upload/Product/Thumbs/" + name + ".png')");
        }

        [Fact]
        public void HomePageShowsSettingsMenuArticlesProductsAndFooter()
        {
            // Reads the configured title, so the check does not depend on whatever title the
            // settings test last saved.
            string title = Convert.ToString(Site.Sql("select Config_Title from config"));
            // Menu group 1 may already exist from an earlier run; insert or ignore keeps this
            // insert from failing on it.
            Site.Sql("insert or ignore into MenuGroup (MenuGroup_ID, MenuGroup_Name, MenuGroup_Sign) values (1, 'Main', 'main')");
            string item = Site.Unique("Item");
            Insert("insert into Menu (Menu_GroupID, Menu_ParentID, Menu_Position, Menu_Title, Menu_Url, Menu_LinkID, Menu_LinkClass) values (1, 0, 0, '" + item + "', '~/page.aspx', '', '')");
            string article = Site.Unique("Art"), product = Site.Unique("Prod");
            Article(article, ArticleClass(Site.Unique("c")));
            Product(product, 0);

            string html = new Site().Get("Default.aspx");

            Assert.Contains("<title>" + title, html);
            Assert.Contains(">" + item + "</a>", html);
            Assert.Contains(">" + article + "</a>", html);
            Assert.Contains(">" + product + "</a>", html);
            Assert.Contains("Powerby", html);

            // visitors at the same time: each page still gets its own rows
            string[] pages = new string[32];
            // Sends 32 requests, at most 8 at a time, each through its own Site, and every
            // response must still list the product. Test parallelization is off for the whole
            // assembly, so these are the only concurrent requests.
            System.Threading.Tasks.Parallel.For(0, pages.Length, new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = 8 }, i => pages[i] = new Site().Get("Default.aspx"));
            Assert.All(pages, page => Assert.Contains(">" + product + "</a>", page));
        }

        [Fact]
        public void CustomPageByIdAndByFileAndGroupName()
        {
            string group = Site.Unique("grp"), file = Site.Unique("file");
            long groupid = Insert("insert into PageGroup (PageGroup_Name, PageGroup_PathName) values ('" + group + "', '" + group + "')");
            // The content holds a config placeholder for a setting that does not exist, to see how
            // a missing setting is drawn.
            long id = Insert("insert into Page (Page_GroupID, Page_Title, Page_FileName, Page_KeyWords, Page_Description, Page_Content, Page_Date) values (" + groupid + ", 'About us', '" + file + "', '', '', 'We make {$config_NoSuchSetting} things', '" + DateTime.Now + "')");
            var site = new Site();

            Assert.Contains("<h2>About us</h2>", site.Get("page.aspx?ID=" + id));
            // The file name is sent upper-cased, so the lookup by file and group name must ignore
            // case.
            Assert.Contains("<h2>About us</h2>", site.Get("page.aspx?Page=" + file.ToUpper() + "&Group=" + group));
            // Site.Html still holds the page fetched just above; the missing setting must appear
            // as an HTML comment.
            Assert.Contains("<!--未找到系统参数：NoSuchSetting-->", site.Html);
            // An ID past the inserted rows must show the NotFound heading.
            Assert.Contains("<h2>NotFound</h2>", site.Get("page.aspx?ID=" + (id + 1000)));
            // A non-numeric ID instead gives a heading that holds an empty-object comment.
            Assert.Contains("<h2><!--BaseObjectIsNull--></h2>", site.Get("page.aspx?ID=x"));

            // a page row that cannot be read fails alone: the pages after it are still read
            long undated = Insert("insert into Page (Page_GroupID, Page_Title, Page_FileName) values (" + groupid + ", 'Undated', '" + Site.Unique("file") + "')");
            // This row leaves the date and text columns null. GetStringAsync throws on an error
            // status, and .Result wraps that exception in an AggregateException, hence ThrowsAny.
            Assert.ThrowsAny<Exception>(() => site.Get("page.aspx?ID=" + undated));
            Assert.Contains("<h2>About us</h2>", site.Get("page.aspx?ID=" + id));
            // Removes the unreadable row that this test added.
            Site.Sql("delete from Page where Page_ID = " + undated);
        }

        [Fact]
        public void ArticleListPagesTheClassArticles()
        {
            string name = Site.Unique("Class");
            long classid = ArticleClass(name);
            // Twelve articles named -a01 to -a12. The two-digit suffix and the trailing < in the
            // checks make, for example, -a01< match only the first article.
            for (int i = 1; i <= 12; i++)
                Article(name + "-a" + i.ToString("00"), classid);
            var site = new Site();

            string first = site.Get("Article/Default.aspx?ID=" + classid);
            Assert.Contains("<h2>" + name + "</h2>", first);
            // Two pages for 12 articles: page 1 reaches -a10 and stops before -a11, and page 2
            // holds -a12 but not -a01, which fits ten articles per page in insertion order.
            Assert.Contains("Page 1 of 2", first);
            Assert.Contains(name + "-a10<", first);
            Assert.DoesNotContain(name + "-a11<", first);

            string second = site.Get("Article/Default.aspx?ID=" + classid + "&Page=2");
            Assert.Contains(name + "-a12<", second);
            Assert.DoesNotContain(name + "-a01<", second);
            // A non-numeric class ID falls back to the general article list heading.
            Assert.Contains("<h2>文章列表</h2>", site.Get("Article/Default.aspx?ID=x"));
            // An unreadable page number falls back to page 1, and a page far past the end, 40000,
            // shows the last page, 2.
            Assert.Contains("Page 1 of 2", site.Get("Article/Default.aspx?ID=" + classid + "&Page=x"));
            Assert.Contains("Page 2 of 2", site.Get("Article/Default.aspx?ID=" + classid + "&Page=40000"));
        }

        [Fact]
        public void ArticleDetailShowsTitleContentAndClassName()
        {
            string name = Site.Unique("Class"), title = Site.Unique("Title");
            long id = Article(title, ArticleClass(name));

            // Detail.Aspx in mixed case must still reach the page.
            string html = new Site().Get("Article/Detail.Aspx?ID=" + id);

            Assert.Contains("<h2>" + title + "</h2>", html);
            Assert.Contains("<p>Text of " + title + "</p>", html);
            Assert.Contains("Class: " + name, html);
            Assert.Contains("<h2>NotFound</h2>", new Site().Get("Article/Detail.Aspx?ID=x"));
        }

        [Fact]
        public void ProductListIncludesChildClassProducts()
        {
            string name = Site.Unique("Tools");
            // Creates a child class under the parent, puts one product in each, and adds a third
            // product in an unrelated class.
            long parent = ProductClass(name, 0), child = ProductClass(Site.Unique("Saws"), parent);
            string own = Site.Unique("Hammer"), childs = Site.Unique("Saw"), other = Site.Unique("Other");
            Product(own, parent);
            Product(childs, child);
            Product(other, ProductClass(Site.Unique("Else"), 0));

            // Listing the parent must take in the child class's products and leave out the
            // unrelated one.
            string html = new Site().Get("Product/Default.aspx?ID=" + parent);

            Assert.Contains("<h2>" + name + "</h2>", html);
            Assert.Contains(">" + own + "</a>", html);
            Assert.Contains(">" + childs + "</a>", html);
            Assert.DoesNotContain(other, html);
            Assert.Contains("<h2>产品列表</h2>", new Site().Get("Product/Default.aspx?ID=x"));
        }

        [Fact]
        public void ProductDetailShowsItsPicture()
        {
            string name = Site.Unique("Drill");
            long id = Product(name, 0);

            string html = new Site().Get("Product/Detail.aspx?ID=" + id);

            Assert.Contains("<h2>" + name + "</h2>", html);
            Assert.Contains("N-" + name, html);
            Assert.Contains("12.5", html);
            Assert.Contains("<h2>产品</h2>", new Site().Get("Product/Detail.aspx?ID=x"));
            // The full picture must be linked around the thumbnail, with ~/ turned into /.
            Assert.Contains("<a href=\"/Upload/Product/Images/" + name + ".png\"><img src=\"/Upload/Product/Thumbs/" + name + ".png\"", html);
        }

        [Fact]
        public void TemplateEngineNestsFilesStopsSelfInclusionAndAddsFooterWithoutBody()
        {
            // Two levels up from App_Data/lorvanex.db is the site root. The template set Rules,
            // with a theme Plain, is built under its UI folder.
            string ui = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Site.DatabasePath)), "UI/Rules/");
            System.IO.Directory.CreateDirectory(ui + "Template");
            System.IO.Directory.CreateDirectory(ui + "Themes/Plain");
            System.IO.File.WriteAllText(ui + "info.xml", "<info><name>Rules</name></info>");
            System.IO.File.WriteAllText(ui + "Themes/Plain/info.xml", "<info><name>Plain</name></info>");
            long product = Product(Site.Unique("Lamp"), 0);
            Site.Sql("update Product set Product_Properties = 'Color: red' where Product_ID = " + product);
            // One template that uses each construct the assertions check: nested, self and back
            // includes; query-string data; a method call; a getvalue column read; and lists with a
            // data tag, without a data tag and with a missing method.
            System.IO.File.WriteAllText(ui + "Template/default.tpl", "<p>{$tpl_outer.tpl}</p>\n{$tpl_self.tpl}\n[{$tpl_inner.tpl}|{$tpl_outer.tpl}]\n<q>{$data_querystring_q}</q>\n{$class_x_Lorvanex.Objects.Page.NoSuchMethod()}\n<i>{$getvalue_Lorvanex.Objects.Product.GetColumnValue(" + product + ",\"properties\")}</i>\n{$tpl_back.tpl}\n"
                + "<!--list:p-start-->{$p_custom_Lorvanex.Objects.Product.Select(999999,2)_false,0}<!--p:1rowstart-->[{$p.Name}]<!--p:1rowend--><!--p:nullrowstart-->(none)<!--p:nullrowend--><!--list:p-end-->\n"
                + "<b><!--list:a-start-->{$a_custom_Lorvanex.Objects.Article.Select()_false,0}<!--a:eofrowstart-->No articles<!--a:eofrowend--><!--list:a-end--></b>\n"
                + "<u><!--list:x-start--><!--x:1rowstart-->[{$x.Name}]<!--x:1rowend--><!--list:x-end--></u>\n"
                + "<s><!--list:m-start-->{$m_custom_Lorvanex.Objects.Product.NoSuchList()_false,0}<!--m:1rowstart-->[{$m.Name}]<!--m:1rowend--><!--list:m-end--></s>\n");
            System.IO.File.WriteAllText(ui + "Template/outer.tpl", "outer {$tpl_inner.tpl}");
            System.IO.File.WriteAllText(ui + "Template/inner.tpl", "inner");
            System.IO.File.WriteAllText(ui + "Template/self.tpl", "self {$tpl_self.tpl}");
            System.IO.File.WriteAllText(ui + "Template/back.tpl", "back {$tpl_default.tpl}");
            Article(Site.Unique("Art"), 0);
            var admin = Site.SignedIn();
            // Enables the Rules set with theme Plain. The finally block switches back to Default,
            // even when an assertion here fails.
            admin.Get("Admin/Modules/UI/Detail.aspx?Folder=Rules&Action=Enable&Theme=Plain");
            try
            {
                // The q value is itself template syntax, to see whether data from the query string
                // gets run.
                string html = new Site().Get("Default.aspx?q=" + Uri.EscapeDataString("{$getvalue_Lorvanex.Objects.Page.NoSuch()}"));
                Assert.Contains("<p>outer inner</p>", html);
                Assert.Contains("[inner|outer inner]", html);
                // The opening brace comes back encoded as &#123;, so the value is shown as text
                // and not run as a tag.
                Assert.Contains("<q>&#123;$getvalue_Lorvanex.Objects.Page.NoSuch()}</q>", html);
                // A file that includes itself stops after one level, leaving a RepeatTplFile
                // comment.
                Assert.Contains("self <!--RepeatTplFile:self.tpl-->", html);
                // back.tpl includes default.tpl, which is already being drawn, so it is stopped
                // the same way.
                Assert.Contains("back <!--RepeatTplFile:default.tpl-->", html);
                Assert.Contains("(none)(none)", html);
                Assert.Contains("<b></b>", html);
                // A list block with no data tag yields a ListTagNotFound comment.
                Assert.Contains("<u><!--ListTagNotFound:x--></u>", html);
                // A data tag that names a missing method yields a MethodException comment in place
                // of the rows.
                Assert.Contains("<s><!--MethodException:Product.NoSuchList()--></s>", html);
                // getvalue reads the properties column that was set above for this product.
                Assert.Contains("<i>Color: red</i>", html);
                // The template has no body tag, yet the page must end with the footer link.
                Assert.EndsWith("LorvaNex V0.9.0</a></div>", html);
            }
            finally
            {
                admin.Get("Admin/Modules/UI/Detail.aspx?Folder=Default&Action=Enable&Theme=Default");
            }
        }
    }
}
