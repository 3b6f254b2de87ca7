/*
 * Edits an existing parameter chosen by the ID query string. On the first request it loads the
 * record with AppParameter.SelectSingle and fills the form through LoadData, which sets the mode
 * buttons and visible editor from the stored type; otherwise a message replaces the editor. Submit
 * checks that the ID kept in hid_ID matches the query string, then reloads the record and applies
 * the name, value and type. It saves with AppParameter.Update and refills the form from storage.
 * The mode buttons switch editors as on the add page, carrying text across and recording the type
 * in hid_Type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Objects;

public partial class Admin_Modules_AppParameter_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Parsed from the query string on every load, 0 when absent; submit compares the posted ID
    /// against it.
    /// </summary>
    int id;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Wired on every request so the button commands fire on postback.
        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
        btn_Html.Command += new CommandEventHandler(btn_Html_Command);
        btn_Mutiple.Command += new CommandEventHandler(btn_Mutiple_Command);
        btn_Single.Command += new CommandEventHandler(btn_Single_Command);

        fck_Content.ToolbarSet = "Parameter";

        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!IsPostBack)
        {
            if (id > 0)
            {
                AppParameterModel para = AppParameter.SelectSingle(id);
                // A record whose ID is not positive is treated as not found.
                if (para.ID > 0)
                {
                    LoadData(para);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的参数!");
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的参数ＩＤ值!");
            }
        }
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        // hid_ID was filled by LoadData; a mismatch, such as a form posted with ID 5 to a URL with
        // ID=6, stops the save and hides the editor.
        int _id = Convert.ToInt32(hid_ID.Value);

        if (_id != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }

        // Starts from the stored record rather than a new model and overwrites only its name,
        // value and type.
        AppParameterModel para = AppParameter.SelectSingle(id);

        para.Name = txt_Name.Text;
        if (hid_Type.Value == "html")
        {
            para.Value = fck_Content.Value;
        }
        else
        {
            para.Value = txt_Content.Text;
        }

        para.Type = hid_Type.Value;

        if (AppParameter.Update(para))
        {
            DisplayMessage(true, "已成功编辑参数：" + HttpUtility.HtmlEncode(para.Name) + "!");
        }
        else if (AppParameter.CheckExistName(para.ID, para.Name))
        {
            // After a failed update, a name clash selects this message over the generic one.
            DisplayMessage(true, "编辑参数：" + HttpUtility.HtmlEncode(para.Name) + "　失败，同组中已包含同类标题或文件名!");
        }
        else
        {
            DisplayMessage(true, "编辑参数：" + HttpUtility.HtmlEncode(para.Name) + "　失败，未知错误!");
        }

        // Refilling from storage after every outcome shows what is actually saved and drops edits
        // that failed to save; it also resets the mode buttons.
        LoadData(AppParameter.SelectSingle(id));
    }

    protected void LoadData(AppParameterModel para)
    {
        // Always shows the editor, whatever an earlier message set.
        pan_editor.Visible = true;

        txt_Name.Text = para.Name;
        hid_ID.Value = para.ID.ToString();

        hid_Type.Value = para.Type;

        // A type matching none of the three cases leaves the buttons and editors as they were.
        switch (para.Type)
        {
            case "single":
                btn_Single.Enabled = false;
                btn_Mutiple.Enabled = true;
                btn_Html.Enabled = true;

                this.fck_Content.Visible = false;
                this.txt_Content.Visible = true;
                this.txt_Content.TextMode = TextBoxMode.SingleLine;
                break;
            case "mutiple":
                btn_Single.Enabled = true;
                btn_Mutiple.Enabled = false;
                btn_Html.Enabled = true;

                this.fck_Content.Visible = false;
                this.txt_Content.Visible = true;
                this.txt_Content.TextMode = TextBoxMode.MultiLine;

                break;
            case "html":
                btn_Single.Enabled = true;
                btn_Mutiple.Enabled = true;
                btn_Html.Enabled = false;

                this.fck_Content.Visible = true;
                this.txt_Content.Visible = false;

                break;
        }

        // Both controls get the stored value, whichever one is visible.
        fck_Content.Value = para.Value;
        txt_Content.Text = para.Value;
    }


    /// <summary>
    /// Always shows the message panel; displayeditor decides whether the editor panel stays visible
    /// beside it.
    /// </summary>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }

    protected void btn_Html_Command(object sender, CommandEventArgs e)
    {
        fck_Content.Visible = true;
        txt_Content.Visible = false;
        txt_Content.TextMode = TextBoxMode.SingleLine;
        hid_Type.Value = "html";
        btn_Single.Enabled = true;
        btn_Mutiple.Enabled = true;
        btn_Html.Enabled = false;

        // Carries the plain text into the rich editor so switching to html keeps it.
        fck_Content.Value = txt_Content.Text;
    }

    protected void btn_Mutiple_Command(object sender, CommandEventArgs e)
    {
        fck_Content.Visible = false;
        txt_Content.Visible = true;
        txt_Content.TextMode = TextBoxMode.MultiLine;
        // Text is copied back only when leaving html, since single and multiple modes share
        // txt_Content.
        if (hid_Type.Value == "html")
        {
            txt_Content.Text = fck_Content.Value;
        }
        hid_Type.Value = "mutiple";
        btn_Single.Enabled = true;
        btn_Mutiple.Enabled = false;
        btn_Html.Enabled = true;
    }

    protected void btn_Single_Command(object sender, CommandEventArgs e)
    {
        fck_Content.Visible = false;
        txt_Content.Visible = true;
        txt_Content.TextMode = TextBoxMode.SingleLine;
        if (hid_Type.Value == "html")
        {
            txt_Content.Text = fck_Content.Value;
        }
        hid_Type.Value = "single";
        btn_Single.Enabled = false;
        btn_Mutiple.Enabled = true;
        btn_Html.Enabled = true;
    }
}
