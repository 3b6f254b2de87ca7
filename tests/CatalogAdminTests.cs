/*
 * Tests the catalog admin pages through Site requests: menu groups, menu items, product classes
 * and products. Each test adds through an Add page, whose helper gives the new ID or 0 when the
 * page refuses. It then edits through Detail, deletes with Action=DelItem, and checks the results
 * in the admin lists. Where a public page exists, it also checks it through a new Site that is not
 * signed in. Names come from Site.Unique, so repeated runs do not clash.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Lorvanex.Tests
{
    /// <summary>Menu groups and items, product classes and products, through the admin pages.</summary>
    public class CatalogAdminTests
    {
        [Fact]
        public void MenuGroupsAddEditRefuseDuplicateSignDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Menu/Groups/";
            string name = Site.Unique("Menu"), sign = Site.Unique("sign");
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_Sign", sign));
            Assert.True(id > 0);
            // A second group with a new name but the same sign is refused with 0.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", Site.Unique("Other"), "txt_Sign", sign)));
            Assert.Contains("失败，包含同类名称或标识!", site.Html);
            Assert.Contains("已成功编辑菜单组：" + name + "-2!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Name", name + "-2")));
            Assert.Contains(">" + name + "-2</a>", site.Get(path + "Default.aspx"));
            Assert.Contains("已成功删除ID为" + id + "的功能页组！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + id));
            // After the delete the list is posted back once more. The answer holds no failure text
            // and no longer contains the group's name.
            Assert.DoesNotContain("失败", site.PostBack(Site.Fields(), null));
            Assert.DoesNotContain(name, site.Html);
        }

        [Fact]
        public void MenuItemsAddShowOnHomeEditParentCopyRefuseDuplicateDelete()
        {
            // Makes sure menu group 1 exists and leaves an existing row as it is, since both items
            // are added to that group.
            Site.Sql("insert or ignore into MenuGroup (MenuGroup_ID, MenuGroup_Name, MenuGroup_Sign) values (1, 'Main', 'main')");
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Menu/Items/";
            string top = Site.Unique("Top"), sub = Site.Unique("Sub");
            int topid = site.Add(path + "Add.aspx", Site.Fields("txt_Title", top, "txt_Url", "~/page.aspx?ID=1", "ddl_GroupID", "1"));
            int subid = site.Add(path + "Add.aspx", Site.Fields("txt_Title", sub, "txt_Url", "~/Default.aspx", "ddl_GroupID", "1"));
            Assert.True(topid > 0 && subid > 0);
            string home = new Site().Get("Default.aspx");
            // This is the view of a visitor who has not signed in. The "~/" url comes out as
            // "/page.aspx?ID=1", and id and class are empty because LinkID and LinkClass were not
            // posted.
            Assert.Contains("<a href=\"/page.aspx?ID=1\" id=\"\" class=\"\">" + top + "</a>", home);
            Assert.Contains(">" + sub + "</a>", home);

            // Puts sub under top; the parent list then shows top as selected.
            Assert.Contains("已成功编辑菜单：" + sub + "!", site.Edit(path + "Detail.aspx", subid, Site.Fields("ddl_ParentID", topid.ToString())));
            Assert.Contains("selected=\"selected\" value=\"" + topid + "\"", site.Html);
            // A position that is not an integer is refused, both "first" on edit and an empty
            // field on add.
            Assert.Contains("失败，排序必须是整数!", site.Edit(path + "Detail.aspx", subid, Site.Fields("txt_Position", "first")));
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Title", Site.Unique("Top"), "txt_Url", "~/", "ddl_GroupID", "1", "txt_Position", "")));
            Assert.Contains("失败，排序必须是整数!", site.Html);

            // top's title and url already exist in group 1, so Menu.Copy appends " Copy" once. The
            // count of titles beginning with that copy title must therefore be exactly one.
            Assert.Contains("已成功复制ID为" + topid + "的功能页！", site.Get(path + "Default.aspx?Action=CopyItem&ID=" + topid));
            site.PostBack(Site.Fields(), null);
            Assert.Equal(1L, (long)Site.Sql("select count(*) from Menu where Menu_Title like '" + top + " Copy%'"));
            Assert.Contains(">" + top + " Copy</a>", site.Get(path + "Default.aspx?GroupID=1"));

            // The same title and url as top in the same group is refused by the duplicate check.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Title", top, "txt_Url", "~/page.aspx?ID=1", "ddl_GroupID", "1")));
            Assert.Contains("同组中已包含同类标题及链接!", site.Html);

            Assert.Contains("已成功删除ID为" + subid + "的功能页！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + subid));
            Assert.DoesNotContain(sub, new Site().Get("Default.aspx"));
        }

        [Fact]
        public void ProductClassesAddChildEditDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Product/ProductClass/";
            string name = Site.Unique("Tools");
            // child is added under parent through lst_ClassID and then appears in parent's
            // listing. After the rename, its new name is the heading of its public page.
            int parent = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_PathName", name));
            int child = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name + "-saws", "txt_PathName", name + "-saws", "lst_ClassID", parent.ToString()));
            Assert.True(parent > 0 && child > 0);
            Assert.Contains(name + "-saws</a>", site.Get(path + "Default.aspx?ParentID=" + parent));
            Assert.Contains("已成功编辑产品分类：" + name + "-blades!", site.Edit(path + "Detail.aspx", child, Site.Fields("txt_Name", name + "-blades")));
            Assert.Contains("<h2>" + name + "-blades</h2>", new Site().Get("Product/Default.aspx?ID=" + child));
            Assert.Contains("已成功删除ID为" + child + "的产品分类！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + child));
            Assert.DoesNotContain(name + "-blades", site.Html);
        }

        [Fact]
        public void ProductsAddWithPictureEditPriceRefuseDuplicateDelete()
        {
            var site = Site.SignedIn();
            const string path = "Admin/Modules/Product/Product/";
            string classname = Site.Unique("Cls");
            int classid = site.Add("Admin/Modules/Product/ProductClass/Add.aspx", Site.Fields("txt_Name", classname, "txt_PathName", classname));
            // Makes a solid orange PNG of the given size. The 60x400 and 400x30 pictures test a
            // tall and a wide shape against the thumbnail limits.
            byte[] Png(int w, int h)
            {
                using (var picture = new Bitmap(w, h))
                using (var stream = new MemoryStream())
                {
                    Graphics.FromImage(picture).Clear(Color.Orange);
                    picture.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            // Upload paths found on the pages are resolved against the directory two levels above
            // the database file. The thumbnail limits come from the config table.
            string root = Path.GetDirectoryName(Path.GetDirectoryName(Site.DatabasePath));
            int width = System.Convert.ToInt32(Site.Sql("select Product_Thumb_Width from config")), height = System.Convert.ToInt32(Site.Sql("select Product_Thumb_Height from config"));
            // the picture as sent, and a thumbnail within the configured size
            void PictureAndThumbFit(int productId, int pictureWidth)
            {
                // Finds the link to the full picture wrapped around the thumbnail on the public
                // detail page. The full picture must keep the width that was sent. The thumbnail
                // must have a nonzero width and fit within the configured width and height.
                string page = new Site().Get("Product/Detail.aspx?ID=" + productId);
                Match pic = Regex.Match(page, "<a href=\"/(Upload/Product/Images/[^\"]+)\"><img src=\"/(Upload/Product/Thumbs/[^\"]+)\"");
                Assert.True(pic.Success, page);
                using (var image = Image.FromFile(Path.Combine(root, pic.Groups[1].Value)))
                    Assert.Equal(pictureWidth, image.Width);
                using (var thumb = Image.FromFile(Path.Combine(root, pic.Groups[2].Value)))
                    Assert.True(thumb.Width <= width && thumb.Height <= height && thumb.Width > 0, thumb.Width + "x" + thumb.Height);
            }
            string name = Site.Unique("Lamp");
            int id = site.Add(path + "Add.aspx", Site.Fields("txt_Name", name, "txt_FileName", name, "txt_Number", "L-1", "txt_Price", "12.5", "lst_ClassID", classid.ToString()),
                new[] { new KeyValuePair<string, byte[]>("fu_Pic", Png(60, 400)) });
            Assert.True(id > 0);
            PictureAndThumbFit(id, 60);
            // The picture files are counted before an add that is refused with an empty price. The
            // same count afterwards shows that the refused add left no picture file behind.
            int pictures = Directory.GetFiles(Path.Combine(root, "Upload/Product/Images")).Length;
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", Site.Unique("Lamp"), "txt_Price", ""), new[] { new KeyValuePair<string, byte[]>("fu_Pic", Png(60, 40)) }));
            Assert.Contains("失败，价格必须是数字!", site.Html);
            Assert.Equal(pictures, Directory.GetFiles(Path.Combine(root, "Upload/Product/Images")).Length);
            Assert.Contains("失败，价格必须是数字!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Price", "twenty")));

            int other = site.Add("Admin/Modules/Product/ProductClass/Add.aspx", Site.Fields("txt_Name", classname + "b", "txt_PathName", classname + "b"));
            // The stored picture paths are blanked before the edit uploads a new picture. The
            // admin page then links to the new original, and the public page shows it with a
            // thumbnail that fits.
            Site.Sql("update Product set Product_PicSrc = '', Product_PicThumb = '' where Product_ID = " + id);
            Assert.Contains("已成功编辑产品：" + name + "!", site.Edit(path + "Detail.aspx", id, Site.Fields("txt_Price", "20", "lst_ClassID", other.ToString()), new[] { new KeyValuePair<string, byte[]>("fu_Pic", Png(400, 30)) }));
            Assert.Contains(">原图</a>", site.Html);
            PictureAndThumbFit(id, 400);
            // The price now shows as 20. Moving the product to class other lists it there and no
            // longer under classid.
            Assert.Contains("Price: 20<", new Site().Get("Product/Detail.aspx?ID=" + id));
            Assert.Contains(">" + name + "</a>", new Site().Get("Product/Default.aspx?ID=" + other));
            Assert.DoesNotContain(">" + name + "</a>", new Site().Get("Product/Default.aspx?ID=" + classid));

            // A different name with the same file name in the same class is refused.
            Assert.Equal(0, site.Add(path + "Add.aspx", Site.Fields("txt_Name", Site.Unique("Other"), "txt_FileName", name, "lst_ClassID", other.ToString())));
            Assert.Contains("该分类下已存在同文件名产品!", site.Html);

            Assert.Contains("已成功删除ID为" + id + "的产品！", site.Get(path + "Default.aspx?Action=DelItem&ID=" + id));
            Assert.DoesNotContain("失败", site.PostBack(Site.Fields(), null));
            // The deleted product's public detail page shows the NotFound heading.
            Assert.Contains("<h2>NotFound</h2>", new Site().Get("Product/Detail.aspx?ID=" + id));
        }
    }
}
