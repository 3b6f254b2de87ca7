/*
 * Admin page that edits one product chosen by the ID query value. The first request loads that
 * product into the form. A submit re-reads the stored record, overwrites its fields from the form,
 * optionally replaces its picture and thumbnail, and calls Product.Update. The query ID must match
 * the hidden field written by LoadData, and after every update attempt the form is reloaded from
 * storage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;

public partial class Admin_Modules_Product_Product_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Product ID from the query string, read on every request; 0 when absent.
    /// </summary>
    private int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!IsPostBack)
        {
            if (id > 0)
            {
                ProductModel product = Lorvanex.Objects.Product.SelectSingle(id);
                if (product.ID > 0)
                {
                    LoadData(product);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的页面!");
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的页面ＩＤ值!");
            }
        }
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        int postID;
        postID = Convert.ToInt32(hid_ID.Value);
        // hid_ID holds the ID of the product that LoadData put in the form, so a mismatch with the
        // URL's ID refuses the post and changes nothing.
        if (postID != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }
        // Starting from the stored record keeps the existing picture paths when no new file is
        // uploaded.
        ProductModel product = Lorvanex.Objects.Product.SelectSingle(id);
        product.Name = txt_Name.Text;
        product.ClassID = Convert.ToInt32(lst_ClassID.SelectedValue);
        product.Description = txt_Description.Text;
        product.Detail = fck_Detail.Value;
        product.FileName = txt_FileName.Text;
        product.Keywords = txt_Keywords.Text;
        product.LinkTitle = txt_LinkTitle.Text;
        product.Number = txt_Number.Text;
        double price;
        if (!double.TryParse(txt_Price.Text, out price))
        {
            DisplayMessage(true, "编辑产品：" + product.Name + "　失败，价格必须是数字!");
            return;
        }
        product.Price = price;
        // A new upload is written under a fresh timestamped name, and the model is pointed at the
        // new files.
        if (fu_Pic.HasFile)
        {
            System.Drawing.Image img = System.Drawing.Image.FromStream(fu_Pic.PostedFile.InputStream);
            System.Drawing.Image.GetThumbnailImageAbort ica = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
            Size s = getNewSize(img.Size,SiteConfig.ProductThumbWidth,SiteConfig.ProductThumbHeight);
            System.Drawing.Image thumb = img.GetThumbnailImage(s.Width, s.Height, ica, new System.IntPtr());
            string filename =getImageFileName(getRNDFileName(fu_Pic.FileName), img);
            img.Save(Server.MapPath(SiteConfig.FilePathProductImages) + filename);
            thumb.Save(Server.MapPath(SiteConfig.FilePathProductThumbs) + filename);
            product.PicThumb = SiteConfig.FilePathProductThumbs + filename;
            product.PicSrc = SiteConfig.FilePathProductImages + filename;
            img.Dispose();
            thumb.Dispose();
        }
        if (Lorvanex.Objects.Product.Update(product))
        {
            DisplayMessage(true, "已成功编辑产品：" + product.Name + "!");
        }
        else
        {
            // A file name already used in this category, checked against this product's own ID,
            // highlights the file name box; other failures reset its colours.
            if (Lorvanex.Objects.Product.CheckExistFileName(product.ID, product.ClassID, product.FileName))
            {
                DisplayMessage(true, "编辑产品：" + product.Name + "　失败，该分类下已存在同文件名产品!");
                txt_FileName.Focus();
                txt_FileName.BackColor = System.Drawing.Color.Red;
                txt_FileName.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                DisplayMessage(true, "编辑产品：" + product.Name + "　失败，未知错误!");
                txt_FileName.BackColor = System.Drawing.Color.White;
                txt_FileName.ForeColor = System.Drawing.Color.Black;
            }
        }
        // Reloading shows what is actually stored, so after a failed update the user's edits are
        // replaced by the saved values.
        LoadData(Lorvanex.Objects.Product.SelectSingle(id));
    }

    /// <summary>
    /// Keeps the aspect ratio inside the maximum box; a size smaller in both directions is returned
    /// as is. Otherwise the ratio comparison picks the pinned side and int casts truncate: 1000x500
    /// in 200x200 has ratio 2 &gt; 1, giving 200x100, while 500x1000 gives 100x200.
    /// </summary>
    private Size getNewSize(System.Drawing.Size size, int maxwidth, int maxheight)
    {
        Size s = new System.Drawing.Size(maxwidth, maxheight);
        if (size.Width < maxwidth & size.Height < maxheight)
        {
            if (size.Width < maxwidth) { maxwidth = size.Width; }
            if (size.Height < maxheight) { maxheight = size.Height; }
            if (size.Width != maxwidth) { maxwidth = (int)((double)size.Width / (double)size.Height * maxheight); }
            if (size.Height != maxheight) { maxheight = (int)((double)size.Height / (double)size.Width * maxwidth); }
        }
        else
        {
            if ((double)size.Width / (double)size.Height > (double)maxwidth / (double)maxheight)
            { maxheight = (int)((double)size.Height / (double)size.Width * maxwidth); }
            else { maxwidth = (int)((double)size.Width / (double)size.Height * maxheight); }
        }
        s.Height = maxheight;
        s.Width = maxwidth;
        return s;
    }

    private string getRNDFileName(string filename)
    {
        string rndfilename, ext;
        Random rnd = new Random();
        // Next's upper bound is exclusive, so the suffix runs from 900 to 998; hh is the 12-hour
        // hour and ffff gives ten-thousandths of a second.
        int rndnum = rnd.Next(900, 999);
        rndfilename = System.DateTime.Now.ToString("yyyyMMddhhmmssffff") + rndnum.ToString();
        ext = "";
        char[] split = { '.' };
        string[] arrfilename = filename.Split(split);
        // Split always yields at least one element, so this test always passes. "pic.JPG" gives
        // "JPG", and .gif is used only when the last part is empty, as with a name ending in a
        // dot.
        if (arrfilename.Length > 0)
        {
            ext = arrfilename[arrfilename.Length - 1];
            split[0] = '?';
            if (ext.Split(split).Length > 0)
            {
                ext = ext.Split(split)[ext.Split(split).Length - 1];
            }
        }
        if (ext.Length > 0)
        {
            rndfilename += "." + ext;
        }
        else
        {
            rndfilename += ".gif";
        }
        return rndfilename;
    }

    /// <summary>
    /// The name is kept when its extension matches one of the encoder patterns for the image's
    /// RawFormat, compared with the dot and ignoring case. Otherwise the first pattern, lowercased,
    /// replaces it, and .png is used when no encoder matches.
    /// </summary>
    private string getImageFileName(string filename, System.Drawing.Image img)
    {
        string ext = System.IO.Path.GetExtension(filename);
        foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
        {
            if (codec.FormatID == img.RawFormat.Guid)
            {
                string[] exts = codec.FilenameExtension.Split(';');
                foreach (string x in exts)
                {
                    if (string.Equals(x.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase)) { return filename; }
                }
                return System.IO.Path.ChangeExtension(filename, exts[0].Trim().TrimStart('*').ToLowerInvariant());
            }
        }
        return System.IO.Path.ChangeExtension(filename, ".png");
    }

    /// <summary>
    /// Abort delegate required by GetThumbnailImage; returning false never cancels the thumbnail.
    /// </summary>
    public bool ThumbnailCallback()
    {
        return false;
    }

    /// <summary>
    /// Rebuilds the category list with the product's class selected and stores the ID in hid_ID for
    /// the submit check. Picture links are shown only for non-empty paths.
    /// </summary>
    protected void LoadData(ProductModel product)
    {
        pan_editor.Visible = true;
        txt_Description.Text = product.Description;
        txt_FileName.Text = product.FileName;
        txt_Keywords.Text = product.Keywords;
        txt_Name.Text = product.Name;
        hid_ID.Value = product.ID.ToString();
        fck_Detail.Value = product.Detail;
        LoadClassList(lst_ClassID, product.ClassID);
        txt_LinkTitle.Text = product.LinkTitle;
        txt_Number.Text = product.Number;
        txt_Price.Text = product.Price.ToString();
        if (product.PicSrc != null && product.PicSrc.Length > 0)
        {
            hl_PicSrc.NavigateUrl = product.PicSrc;
            hl_PicSrc.Visible = true;
        }
        else
        {
            hl_PicSrc.Visible = false;
        }
        if (product.PicThumb != null && product.PicThumb.Length > 0)
        {
            hl_PicThumb.NavigateUrl = product.PicThumb;
            hl_PicThumb.Visible = true;
        }
        else
        {
            hl_PicThumb.Visible = false;
        }
    }

    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }

    protected void LoadClassList(DropDownList list, int selected)
    {
        list.Items.Clear();
        List<ProductClassModel> classes = GetChildClass(0);
        string[] space;//填充树间距 
        ListItem li;
        space = new string[classes.Count + 1];
        list.Items.Add(new ListItem("基分类", "0"));
        space[0] = "";
        foreach (ProductClassModel dcm in classes)
        {
            // The parent's prefix is found through its list position, with dashes made spaces and
            // " |-" appended; pre-order puts every parent before its children.
            space[list.Items.Count] = space[list.Items.IndexOf(list.Items.FindByValue(dcm.ParentID.ToString()))].Replace("-", " ") + " |-";
            li = new ListItem(space[list.Items.Count] + dcm.Name, dcm.ID.ToString());
            if (selected == dcm.ID) { li.Selected = true; }
            list.Items.Add(li);
            li = null;
        }
        space = null;
        classes.Clear();
    }

    /// <summary>
    /// Pre-order walk: each category is appended and immediately followed by its subtree, and a
    /// null or empty Select result ends that branch.
    /// </summary>
    protected List<ProductClassModel> GetChildClass(int parentid)
    {
        List<ProductClassModel> list = new List<ProductClassModel>();
        ProductClassModel[] lst = ProductClass.Select(parentid);
        if (lst != null && lst.Length > 0)
        {
            foreach (ProductClassModel dcm in lst)
            {
                list.Insert(list.Count, dcm);
                list.InsertRange(list.Count, GetChildClass(dcm.ID));
            }
        }
        lst = null;
        return list;
    }
}
