/*
 * Creates a new page record from the form fields and, when the save succeeds, shows a link to that
 * page's detail editor. On failure it checks whether the group already has the same title or file
 * name, so it can pick the error message. Page_Load attaches the submit handler on every request,
 * but fills the group list only on first load.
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

public partial class Admin_Modules_DIYPage_Page_Add : System.Web.UI.Page
{
    /// <summary>
    /// Public so the markup can read it. It is set only after a successful add; for example, ID 42
    /// gives "./Detail.Aspx?ID=42".
    /// </summary>
    public string link;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Event wiring is not kept between requests, so it is redone on each load, postbacks
        // included; without it the click would not reach btn_Submit_Command.
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);

        if (!IsPostBack)
        {
            // Bound only on first load, because rebinding on postback would reset the group the
            // user picked.
            lst_GroupID.DataSource = PageGroup.Select();
            lst_GroupID.DataBind();
        }
    }

    protected void btn_Submit_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        PageModel page = new PageModel();
        page.Title = txt_Title.Text;
        page.Content = fck_Content.Value;
        page.Description = txt_Description.Text;
        page.Keywords = txt_Keywords.Text;
        page.FileName = txt_FileName.Text;
        page.GroupID = Convert.ToInt32(lst_GroupID.SelectedValue);

        // The returned model's ID decides the outcome: an ID above zero is treated as saved.
        page = Lorvanex.Objects.Page.Add(page);
        if (page.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + page.ID.ToString();
            pan_redirect.Visible = true;
        }
        else
        {
            // Both failure messages keep the editor visible so the user can correct the input and
            // resubmit.
            if (Lorvanex.Objects.Page.CheckExistTitleOrFileName(page.ID, page.GroupID, page.Title, page.FileName))
            {
                DisplayMessage(true, "添加页面：" + page.Title + "　失败，同组中已包含同类标题或文件名!");
            }
            else
            {
                DisplayMessage(true, "添加页面：" + page.Title + "　失败，未知错误!");
            }
        }
    }

    /// <summary>
    /// Shows msg in the message panel; displayeditor sets whether the form stays visible next to
    /// it.
    /// </summary>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }
}
