/*
 * Collects a new parameter's name, type and value from a form and saves it through
 * AppParameter.Add. Three mode buttons switch the value editor between a rich-text editor for
 * "html" and a plain text box in single-line or multi-line mode. Each button records its choice in
 * hid_Type, and submit reads hid_Type to pick which control supplies the value. On success a
 * redirect panel is shown with a link to the new record's detail page. On failure a message
 * explains the cause and the editor stays visible.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Objects;

public partial class Admin_Modules_AppParameter_Add : System.Web.UI.Page
{
    /// <summary>
    /// Relative URL of the new parameter's detail page; it is set only after a successful add and
    /// stays null otherwise.
    /// </summary>
    public string link;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Handlers are attached on every request, before the postback event phase, so they must
        // stay here and not behind an IsPostBack check.
        btn_Html.Command += new CommandEventHandler(btn_Html_Command);
        btn_Mutiple.Command += new CommandEventHandler(btn_Mutiple_Command);
        btn_Single.Command += new CommandEventHandler(btn_Single_Command);

        fck_Content.ToolbarSet = "Parameter";

        btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
    }

    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        AppParameterModel para = new AppParameterModel();

        para.Name = txt_Name.Text;
        para.Type = hid_Type.Value;
        // Only "html" reads the rich editor; any other type, including an empty one when no mode
        // button was pressed, reads the text box.
        if (para.Type == "html")
        {
            para.Value = fck_Content.Value;
        }
        else
        {
            para.Value = txt_Content.Text;
        }

        para = AppParameter.Add(para);

        // A positive ID returned by Add marks a successful insert; for example, ID 7 gives the
        // link "./Detail.Aspx?ID=7".
        if (para.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + para.ID.ToString();
            pan_redirect.Visible = true;
        }
        else if (AppParameter.CheckExistName(para.ID, para.Name))
        {
            // After a failed add, a name clash picks this message over the generic one; the name
            // is HTML-encoded before it goes into the label.
            DisplayMessage(true, "添加参数：" + HttpUtility.HtmlEncode(para.Name) + "　失败，已包含同名参数!");
        }
        else
        {
            DisplayMessage(true, "添加页面：" + HttpUtility.HtmlEncode(para.Name) + "　失败，未知错误!");
        }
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

        // Carries the typed text into the rich editor so switching to html keeps it.
        fck_Content.Value = txt_Content.Text;
    }

    protected void btn_Mutiple_Command(object sender, CommandEventArgs e)
    {
        fck_Content.Visible = false;
        txt_Content.Visible = true;
        txt_Content.TextMode = TextBoxMode.MultiLine;
        // Text is copied back only when leaving html, because single and multiple modes share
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
