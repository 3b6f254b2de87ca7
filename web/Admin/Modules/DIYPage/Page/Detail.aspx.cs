/*
 * Edits an existing page named by the ID query value. On first load the record is fetched and the
 * form is filled. On submit the stored record is fetched again, overwritten with the form values,
 * saved, and then reloaded into the form. The id field is parsed on every request and compared
 * with hid_ID, which LoadData writes, so a posted form is saved only for the page in the URL.
 */
#region

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

#endregion

public partial class Admin_Modules_DIYPage_Page_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Read in Page_Load, which runs before the button's command event, so it is set when
    /// btn_Submit_Command uses it.
    /// </summary>
    private int id;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);

        id = Convert.ToInt32(Request.QueryString["ID"]);

        if (!IsPostBack)
        {
            // Two error cases hide the editor: an ID that is missing or not above zero, and a
            // record whose returned ID is not above zero.
            if (id > 0)
            {
                PageModel page = Lorvanex.Objects.Page.SelectSingle(id);
                if (page.ID > 0)
                {
                    LoadData(page);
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

    protected void btn_Submit_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        int _id = Convert.ToInt32(hid_ID.Value);

        // Example: URL ID=5 with hid_ID 7 is rejected and nothing is saved.
        if (_id != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }

        // Starting from the stored record keeps any fields the form does not edit.
        PageModel page = Lorvanex.Objects.Page.SelectSingle(id);
        page.Title = txt_Title.Text;
        page.Content = fck_Content.Value;
        page.Description = txt_Description.Text;
        page.Keywords = txt_Keywords.Text;
        page.FileName = txt_FileName.Text;
        page.GroupID = Convert.ToInt32(lst_GroupID.SelectedValue);

        if (Lorvanex.Objects.Page.Update(page))
        {
            DisplayMessage(true, "已成功编辑页面：" + page.Title + "!");
        }
        else
        {
            if (Lorvanex.Objects.Page.CheckExistTitleOrFileName(page.ID, page.GroupID, page.Title, page.FileName))
            {
                DisplayMessage(true, "编辑页面：" + page.Title + "　失败，同组中已包含同类标题或文件名!");
            }
            else
            {
                DisplayMessage(true, "编辑页面：" + page.Title + "　失败，未知错误!");
            }
        }

        // The form then shows what is stored, whether or not the update succeeded.
        LoadData(Lorvanex.Objects.Page.SelectSingle(id));
    }

    protected void LoadData(PageModel page)
    {
        pan_editor.Visible = true;
        txt_Description.Text = page.Description;
        txt_FileName.Text = page.FileName;
        txt_Keywords.Text = page.Keywords;
        txt_Title.Text = page.Title;
        hid_ID.Value = page.ID.ToString();
        fck_Content.Value = page.Content;
        // The group list is rebound here each time, and SelectedValue is set after DataBind so the
        // matching item exists.
        lst_GroupID.DataSource = PageGroup.Select();
        lst_GroupID.DataBind();
        lst_GroupID.SelectedValue = page.GroupID.ToString();
    }

    /// <summary>
    /// displayeditor chooses whether the form stays visible beside the message.
    /// </summary>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }
}
