/*
 * Changes site settings, app parameters and the active theme through signed-in admin sessions. The
 * results are checked in the database with Site.Sql and on the public home page through an
 * anonymous session. What later runs depend on is put back: the theme returns to Default, and the
 * Welcome parameter is deleted.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Lorvanex.Tests
{
    /// <summary>Site settings, app parameters, templates and themes, through the admin pages.</summary>
    public class SettingsAdminTests
    {
        [Fact]
        public void SiteSettingsChangeTitleAndThumbnailSize()
        {
            var site = Site.SignedIn();
            string title = Site.Unique("Site");
            site.Get("Admin/Modules/Config/Default.aspx");
            Assert.Contains("配置信息已更新！", site.PostBack(Site.Fields("txt_Title", title, "txt_ProductThumbWidth", "100")));
            Assert.Contains("value=\"" + title + "\"", site.Html);
            // SQLite hands integers back as long, hence 100L.
            Assert.Equal(100L, Site.Sql("select Product_Thumb_Width from config"));
            Assert.Contains("<title>" + title, new Site().Get("Default.aspx"));
        }

        [Fact]
        public void AppParameterAddShowEditIntoHtmlRefuseDuplicateDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/AppParameter/";
            // The name is fixed rather than taken from Site.Unique. A second Welcome is refused
            // below, so a Welcome left behind by a failed run would make this Add return 0.
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Name", "Welcome", "txt_Content", "Hello visitors"));
            Assert.True(id > 0);
            Assert.Contains("<p class=\"welcome\">Hello visitors</p>", new Site().Get("Default.aspx"));

            site.Get(path + "Detail.aspx?ID=" + id);
            // btn_Html switches the parameter to HTML, after which the page offers fck_Content for
            // the next post-back.
            site.PostBack(Site.Fields(), "btn_Html");
            Assert.Contains("已成功编辑参数：Welcome!", site.PostBack(Site.Fields("fck_Content", "<b>Big welcome</b>")));
            Assert.Equal("html", Site.Sql("select AppParameter_Type from AppParameter where AppParameter_ID = " + id));
            Assert.Contains("<p class=\"welcome\"><b>Big welcome</b></p>", new Site().Get("Default.aspx"));

            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", "Welcome", "txt_Content", "again")));
            Assert.Contains("失败，已包含同名参数!", site.Html);

            site.Get(path + "Default.aspx?Action=DelItem&ID=" + id);
            Assert.Contains("已成功删除ID为" + id + "的参数！", site.Html);
            // A plain post-back of the delete response must not show a delete failure.
            Assert.DoesNotContain("删除失败", site.PostBack(Site.Fields(), null));
            // Once the parameter is deleted, the home page draws a comment naming it.
            Assert.Contains("<!--未找到application参数：Welcome-->", new Site().Get("Default.aspx"));
        }

        [Fact]
        public void TemplatesListDetailAndEnableTheme()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/UI/";
            // Adds a Dark theme to the Default set on disk; the name in its info.xml is what the
            // detail page must show.
            string theme = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Site.DatabasePath)), "UI/Default/Themes/Dark");
            Directory.CreateDirectory(theme);
            File.WriteAllText(Path.Combine(theme, "info.xml"), "<info><name>Dark night</name><author>Tests</author></info>");

            Assert.Contains("href=\"Detail.aspx?Folder=Default\"", site.Get(path + "Default.aspx"));
            string detail = site.Get(path + "Detail.aspx?Folder=Default");
            Assert.Contains(">default.tpl</option>", detail);
            Assert.Contains("Dark night", detail);
            Assert.Contains("使用中", detail);

            Assert.Contains("启用主题成功", site.Get(path + "Detail.aspx?Folder=Default&Action=Enable&Theme=Dark"));
            Assert.Equal("Dark", Site.Sql("select Config_Theme from config"));
            string home = new Site().Get("Default.aspx");
            // The home page must link the Dark style sheet in place of the Default one.
            Assert.Contains("href=\"/UI/Default/Themes/Dark/style.css\"", home);
            Assert.DoesNotContain("Themes/Default/style.css", home);
            // Switches back to Default and checks that the stored theme follows.
            site.Get(path + "Detail.aspx?Folder=Default&Action=Enable&Theme=Default");
            Assert.Equal("Default", Site.Sql("select Config_Theme from config"));

            // Without a Folder parameter, the detail page reports incomplete parameters.
            Assert.Contains("参数不完整！", site.Get(path + "Detail.aspx"));
        }
    }
}
