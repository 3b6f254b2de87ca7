/*
 * Drives the admin add, list, edit, copy and delete pages for article classes, articles, page
 * groups and custom pages through signed-in Site sessions. Each result is then checked from the
 * admin side, from fresh anonymous sessions on the public pages, or straight in the database.
 * Names come from Site.Unique, so each run writes new rows. Site.Add returns the new ID taken from
 * the saved page's Detail link, or 0 when the page refuses, and the refusal message is then read
 * from site.Html. Edits send only the changed fields, because PostBack resends every other field
 * as the page holds it.
 */
using System.Collections.Generic;
using Xunit;

namespace Lorvanex.Tests
{
    /// <summary>Article classes, articles, page groups and custom pages, through the admin pages.</summary>
    public class ContentAdminTests
    {
        [Fact]
        public void ArticleClassesAddChildEditRefuseOwnParentDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Article/Classes/";
            string name = Site.Unique("News");
            // The top-level class; its ID is passed as the child's lst_ClassID to set the child's
            // parent.
            int parent = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", name));
            Assert.True(parent > 0);
            int child = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name + "-child", "txt_PathName", name + "-child", "lst_ClassID", parent.ToString()));
            Assert.True(child > 0);
            // The same name and path name again: the response has no Detail link, so Add gives 0
            // and the refusal is checked on the returned page.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", name)));
            Assert.Contains("失败，包含同类名称或路径名!", site.Html);

            // The list filtered by ParentID must show the child, which proves lst_ClassID set the
            // parent; the closing </a> ties the match to the link text.
            Assert.Contains(name + "-child</a>", site.Get(path + "Default.aspx?ParentID=" + parent));
            Assert.Contains("已成功编辑产品分类：" + name + "-renamed!", site.Edit(path + "Detail.aspx", child, Site.Fields("txt_Name", name + "-renamed")));
            // Only txt_Name was sent, so the parent option must still be selected after the save,
            // carried over by PostBack from the detail page.
            Assert.Contains("selected=\"selected\" value=\"" + parent + "\"", site.Html);
            // Choosing the class itself as its own parent must be refused.
            Assert.Contains("不能选择自己为上级分类!", site.Edit(path + "Detail.aspx", child, Site.Fields("lst_ClassID", child.ToString())));

            // Deleting goes through the list page's query string, and that same response must no
            // longer show the renamed child.
            Assert.Contains("已成功删除ID为" + child + "的文章分类！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + child));
            Assert.DoesNotContain(name + "-renamed", site.Html);
        }

        [Fact]
        public void ArticleClassListPagesOnPostBack()
        {
            string name = Site.Unique("Paged");
            // Writes 25 classes straight to the database. The two-digit suffix gives names name01
            // to name25, so name25 followed by < matches only that item's text.
            for (int i = 1; i <= 25; i++)
                Site.Sql("insert into ArticleClass (ArticleClass_Name, ArticleClass_PathName, ArticleClass_Keywords, ArticleClass_Description, ArticleClass_ParentID, ArticleClass_Position) values ('" + name + i.ToString("00") + "', '" + name + i + "', '', '', 0, 1000)");
            var site = Site.SignedIn();
            Assert.DoesNotContain(name + "25<", site.Get("Admin/Modules/Article/Classes/Default.aspx"));
            // Takes the first __doPostBack target on the list page, which the test uses as the
            // pager control; the page renders the quote as &#39;.
            string next = System.Text.RegularExpressions.Regex.Match(site.Html, @"__doPostBack\(&#39;([^&]+)&#39;").Groups[1].Value;
            // No button is sent, so the post-back is driven only by __EVENTTARGET and must bring
            // up the page that holds item 25.
            Assert.Contains(name + "25<", site.PostBack(Site.Fields("__EVENTTARGET", next), null));
        }

        [Fact]
        public void ArticlesAddIntoClassEditRefuseDuplicateFileNameDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Article/Items/";
            string name = Site.Unique("Class");
            // A fresh class to hold the article, so the public list checked below is this test's
            // own.
            int classid = site.Add("Admin/Modules/Article/Classes/Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", name));
            string title = Site.Unique("Story");
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Title", title, "txt_FileName", title, "lst_ClassID", classid.ToString(), "fck_Content", "<p>Once upon a time</p>"));
            Assert.True(id > 0);
            // A new Site carries no sign-in cookie, so this checks the public class list as a
            // visitor sees it.
            Assert.Contains(">" + title + "</a>", new Site().Get("Article/Default.aspx?ID=" + classid));

            Assert.Contains("已成功编辑文章：" + title + "-2!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Title", title + "-2")));
            // The public detail page must show the edited title and keep the content, which the
            // edit did not send.
            string detail = new Site().Get("Article/Detail.aspx?ID=" + id);
            Assert.Contains("<h2>" + title + "-2</h2>", detail);
            Assert.Contains("<p>Once upon a time</p>", detail);

            // A new title with the same file name in the same class must be refused, so Add
            // returns 0.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Title", Site.Unique("Other"), "txt_FileName", title, "lst_ClassID", classid.ToString())));
            Assert.Contains("失败，同组中已包含同类标题或文件名!", site.Html);

            Assert.Contains("已成功删除ID为" + id + "的文章！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + id));
            // Posting the delete response back with no button and no changed fields must not bring
            // up a failure message.
            Assert.DoesNotContain("失败", site.PostBack(Site.Fields(), null));
            Assert.Contains("<h2>NotFound</h2>", new Site().Get("Article/Detail.aspx?ID=" + id));
        }

        [Fact]
        public void PageGroupsAddEditRefuseDuplicateDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/DIYPage/PageGroup/";
            string name = Site.Unique("Group");
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", name));
            Assert.True(id > 0);
            // Only the name matches here, since the path name is fresh, and the group is still
            // refused.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", Site.Unique("p"))));
            Assert.Contains("添加页面组：" + name + "　失败，包含同类名称或路径名!", site.Html);
            Assert.Contains("已成功编辑页面组：" + name + "-2!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Name", name + "-2")));
            Assert.Contains(">" + name + "-2</a>", site.Get(path + "Default.aspx"));
            Assert.Contains("已成功删除ID为" + id + "的功能页组！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + id));
            // A plain post-back of the delete response must not fail, and the renamed group must
            // be gone from the list.
            Assert.DoesNotContain("失败", site.PostBack(Site.Fields(), null));
            Assert.DoesNotContain(">" + name + "-2</a>", site.Html);
        }

        [Fact]
        public void CustomPagesAddIntoGroupEditCopyDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/DIYPage/Page/";
            string group = Site.Unique("grp");
            // The group's name and its path name are the same text, so the Group query below
            // matches either one.
            int groupid = site.Add("Admin/Modules/DIYPage/PageGroup/Add.aspx", Site.Fields("txt_Name", group, "txt_PathName", group));
            string title = Site.Unique("Contact");
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Title", title, "txt_FileName", title, "lst_GroupID", groupid.ToString(), "fck_Content", "Call us"));
            Assert.True(id > 0);
            // The public page is found by file name together with group, not only by ID.
            Assert.Contains("Call us", new Site().Get("page.aspx?Page=" + title + "&Group=" + group));

            Assert.Contains("已成功编辑页面：" + title + "-2!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Title", title + "-2", "fck_Content", "Write to us")));
            Assert.Contains("Write to us", new Site().Get("page.aspx?ID=" + id));

            // Copying also runs from the list page's query string.
            Assert.Contains("已成功复制ID为" + id + "的功能页！", site.Get(path + "Default.aspx?Action=CopyItem&ID=" + id));
            site.PostBack(Site.Fields(), null);
            // Exactly one row with the copy's title must exist. SQLite's count comes back as a
            // 64-bit integer, hence the cast to long.
            Assert.Equal(1L, (long)Site.Sql("select count(*) from Page where Page_Title like '" + title + "-2 Copy%'"));
            // The copy must be listed under the same group as the original.
            Assert.Contains(">" + title + "-2 Copy</a>", site.Get(path + "Default.aspx?GroupID=" + groupid));

            Assert.Contains("已成功删除ID为" + id + "的功能页！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + id));
            Assert.Contains("<h2>NotFound</h2>", new Site().Get("page.aspx?ID=" + id));
        }
    }
}
