/*
 * Lets the logged-in administrator change their login name and password. On first load, the
 * current admin record fills the name box and a hidden ID field. On submit, the posted ID must
 * equal the logged-in admin's ID, and the two password entries must match and be at least four
 * characters long. Only then is a freshly fetched admin record given the new name and password and
 * saved. Every outcome shows a message through one helper, which also decides whether the editor
 * panel stays visible.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;


public class Admin_Modules_Admin_ModifyPassword : System.Web.UI.Page
{
    protected Label lbl_message;
    protected Panel pan_message;
    protected TextBox txt_UserName;
    protected HiddenField hid_ID;
    protected TextBox txt_PassWord;
    protected TextBox txt_PassWordChk;
    protected Button btn_Submit;
    protected Button btn_Cancel;
    protected Panel pan_editor;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The Command handler is attached on every load, postbacks included, because handlers
        // wired in code do not persist between requests and the submit click must find it.
        this.btn_Submit.Command+=new CommandEventHandler(btn_Submit_Command);
        if (!IsPostBack)
        {
            AdminModel user = Admin.getLoginedAdmin() ;
            if (user != null && user.ID > 0)
            {
                LoadData(user);
            }
            else
            {
                DisplayMessage(false, "数据出错!");

            }
        }
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        int postID = Convert.ToInt32(this.hid_ID.Value);
        // Rejects a posted hidden ID that differs from the logged-in admin's ID, so the form
        // changes only that account.
        if(postID != Admin.getLoginedAdminID()){            
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }

        if (this.txt_PassWord.Text != this.txt_PassWordChk.Text)
        {
            DisplayMessage(false, "新密码两次输入不匹配!");
            return;
        }

        if (this.txt_PassWord.Text.Length <= 3)
        {
            DisplayMessage(false, "新密码太短，最少4个字符!");
            return;
        }

        AdminModel m = Admin.getLoginedAdmin();

        m.UserName = this.txt_UserName.Text;
        if (this.txt_PassWord.Text.Length > 3)
            m.PassToDB = this.txt_PassWord.Text;

        if (Admin.Update(m))
        {
            DisplayMessage(true, "已成功更新管理帐户信息!");
        }
        else
        {
            if (Admin.CheckExistAdminUserName(m.ID, m.UserName))
                DisplayMessage(true, "编辑管理员信息失败，登陆名已存在!");
            else
                DisplayMessage(true, "编辑管理员信息失败，未知错误!");
        }

        LoadData(Admin.getLoginedAdmin());
    }

    #region UI

    protected void LoadData(AdminModel admin)
    {
        this.pan_editor.Visible = true;
        this.txt_UserName.Text = admin.UserName;
        this.hid_ID.Value = admin.ID.ToString();
    }

    protected void DisplayMessage(bool displayeditor, string msg)
    {
        this.pan_editor.Visible = displayeditor;
        this.pan_message.Visible = true;
        this.lbl_message.Text = msg;
    }

    #endregion
}
