/*
 * Creates a new menu item from the form. On the first load the group dropdown is filled from
 * MenuGroup.Select. On submit the text boxes and the selected group are copied into a MenuModel,
 * and Position is checked as an integer before Menu.Add is called. A returned ID above zero shows
 * the redirect panel, which points to the detail page. Any other result shows an error message,
 * and a duplicate-check call decides which message it is.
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
using Menu = Lorvanex.Objects.Menu;
public partial class Admin_Modules_Menu_Items_Add : System.Web.UI.Page
{
    /// <summary>
    /// Holds the Detail.Aspx URL for the item just created; it stays null until an add succeeds.
    /// </summary>
    public string link;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached again on every request, postbacks included, because the page
        // object is rebuilt each time and the button's command event needs it.
        btn_Submit.Command += new CommandEventHandler(this.btn_Submit_Command);
        // The group list is bound only on the first load; on postback, view state keeps the items
        // and the user's selection.
        if (!IsPostBack)
        {
            this.ddl_GroupID.DataSource = MenuGroup.Select();
            this.ddl_GroupID.DataBind();
        }
    }
    protected void btn_Submit_Command(Object sender, CommandEventArgs e)
    {
        MenuModel mymenu = new MenuModel();
        mymenu.Title = this.txt_Title.Text;
        mymenu.LinkClass = this.txt_LinkClass.Text;
        mymenu.LinkID = this.txt_LinkID.Text;
        mymenu.Url = this.txt_Url.Text;
        mymenu.GroupID = Convert.ToInt32(ddl_GroupID.SelectedValue);
        int position;
        // A non-integer such as "abc" stops here before anything is saved, and the editor stays
        // visible so the value can be corrected.
        if (!int.TryParse(txt_Position.Text, out position))
        {
            DisplayMessage(true, "添加菜单：" + mymenu.Title + "　失败，排序必须是整数!");
            return;
        }
        mymenu.Position = position;
        mymenu = Menu.Add(mymenu);
        if (mymenu.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + mymenu.ID.ToString();
            this.pan_redirect.Visible = true;
        }
        else
        {
            // After a failed add, this checks for a matching title and URL in the same group to
            // choose between the duplicate message and the generic one.
            if (Menu.CheckExistTitleAndUrlINSameGroup(mymenu.ID, mymenu.GroupID, mymenu.Title, mymenu.Url))
            {
                DisplayMessage(true, "添加菜单：" + mymenu.Title + "　失败，同组中已包含同类标题及链接!");
            }
            else
            {
                DisplayMessage(true, "添加菜单：" + mymenu.Title + "　失败，未知错误!");
            }

        }
    }
    /// <summary>
    /// The message panel is always shown; displayeditor decides whether the form stays visible
    /// beside it.
    /// </summary>
    protected void DisplayMessage(Boolean displayeditor, String msg)
    {
        this.pan_editor.Visible = displayeditor;
        this.pan_message.Visible = true;
        this.lbl_message.Text = msg;
    }
}
