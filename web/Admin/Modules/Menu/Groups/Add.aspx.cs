/*
 * Creates a menu group from the name and sign text boxes. On success it shows a redirect panel
 * whose link points at the new group's Detail page. On failure it says whether a duplicate name or
 * sign caused it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Lorvanex.Objects;

public partial class Admin_Modules_Menu_Groups_Add : System.Web.UI.Page
{
    public string link = "";


    #region Event Handling

    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached on every request, postbacks included, because event wiring is
        // not kept between requests.
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        MenuGroupModel menugroup = new MenuGroupModel();
        menugroup.Name = this.txt_Name.Text;
        menugroup.Sign = this.txt_Sign.Text;
        menugroup = MenuGroup.Add(menugroup);
        // MenuGroup.Add returns the model and a positive ID marks success; for example, ID 7 gives
        // link ./Detail.Aspx?ID=7.
        if (menugroup.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + menugroup.ID.ToString();
            pan_redirect.Visible = true;
        }
        else
        {
            if (MenuGroup.CheckExistNameOrSign(menugroup.ID,menugroup.Name,menugroup.Sign))
            DisplayMessage(true, "添加菜单组：" + menugroup.Name + "　失败，包含同类名称或标识!");
            else
            DisplayMessage(true, "添加菜单组：" + menugroup.Name + "　失败，未知错误!");
        }

    }

    #endregion

    #region Methods

    protected void DisplayMessage(bool displayeditor , string msg)
    {
        // Add passes true so the form stays visible with the entered values after a failure.
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }

    #endregion
}
