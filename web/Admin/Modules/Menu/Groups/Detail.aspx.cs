/*
 * Edits one menu group chosen by the ID query value. The first request loads its name and sign
 * into the form. A submit checks that the hidden ID still matches the query ID, updates the stored
 * record and reloads it. The id field carries the query ID from Page_Load to the submit handler
 * within the same request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

public partial class Admin_Modules_Menu_Groups_Detail : System.Web.UI.Page
{
    private int id;

    #region Event Handling

    protected void Page_Load(object sender, EventArgs e)
    {
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);

        int itemId = Convert.ToInt32(Request.QueryString["ID"]);
        this.id = itemId;
        if (!Page.IsPostBack)
        {
            if (itemId > 0)
            {
                MenuGroupModel itemToEdit = MenuGroup.SelectSingle(itemId);
                // A non-positive ID on the returned model is read as no such group, and the editor
                // stays hidden.
                if (itemToEdit.ID > 0)
                LoadData(itemToEdit);
                else
                DisplayMessage(false, "未找到要编辑的菜单组!");
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的菜单组ＩＤ值!");
            }
        }
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        int hid_val = Convert.ToInt32(hid_ID.Value);
        // Rejects a form whose hidden ID, set by LoadData, differs from the URL's ID; for example,
        // hidden 5 posted to ?ID=6.
        if (hid_val != this.id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }
        // Starting from the stored record keeps whatever other values the model holds.
        MenuGroupModel menugroup = MenuGroup.SelectSingle(this.id);
        menugroup.Name = this.txt_Name.Text;
        menugroup.Sign = this.txt_Sign.Text;
        menugroup.ID = Convert.ToInt32(hid_ID.Value);
        if (MenuGroup.Update(menugroup))
        {
            DisplayMessage(true, "已成功编辑菜单组：" + menugroup.Name + "!");
        }
        else
        {
            if (MenuGroup.CheckExistNameOrSign(menugroup.ID,menugroup.Name,menugroup.Sign))
            DisplayMessage(true, "编辑菜单组：" + menugroup.Name + "　失败，组名或标识已存在!");
            else
            DisplayMessage(true, "编辑菜单组：" + menugroup.Name + "　失败，未知错误!");
        }
        // Reloading from the store shows the saved values, so a failed update reverts the text
        // boxes.
        LoadData(MenuGroup.SelectSingle(this.id));
    }

    #endregion

    #region Methods

    protected void LoadData(MenuGroupModel menugroup)
    {
        pan_editor.Visible = true;
        txt_Name.Text = menugroup.Name;
        txt_Sign.Text = menugroup.Sign;
        hid_ID.Value = menugroup.ID.ToString();
    }

    protected void DisplayMessage(bool displayeditor , string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }

    #endregion

}
