/*
 * Creates a new article from the form fields when the submit command fires and saves it through
 * Article.Add. A positive ID on the returned model counts as success: the page fills link with the
 * detail page address and shows the redirect panel. Otherwise Article.CheckExistTitleOrFileName
 * picks either the duplicate-name message or the generic failure message. The class list is bound
 * only on the first load, so on postback the selected class comes back from view state.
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

public partial class Admin_Modules_Article_Items_Add : System.Web.UI.Page
{
    /// <summary>
    /// Stays null until a save succeeds; then holds a relative address such as
    /// "./Detail.Aspx?ID=42" for a new article with ID 42.
    /// </summary>
    public string link;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Wired on every request because handlers added in code are not kept between requests;
        // without it a submit postback would never reach btn_Submit_Command.
        btn_Submit.Command += new System.Web.UI.WebControls.CommandEventHandler(btn_Submit_Command);
        if (!IsPostBack)
        {
            lst_ClassID.DataSource = ArticleClass.Select();
            lst_ClassID.DataBind();
        }
    }

    protected void btn_Submit_Command(Object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        ArticleModel modelitem = new ArticleModel();
        modelitem.Title = txt_Title.Text;
        modelitem.Content = fck_Content.Value;
        modelitem.Description = txt_Description.Text;
        modelitem.Keywords = txt_Keywords.Text;
        modelitem.FileName = txt_FileName.Text;
        // Convert.ToInt32 throws FormatException if the selected value is empty or not numeric.
        modelitem.ClassID = Convert.ToInt32(lst_ClassID.SelectedValue);
        modelitem = Article.Add(modelitem);
        if (modelitem.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + modelitem.ID.ToString();
            pan_redirect.Visible = true;
            return;
        }
        else if (Article.CheckExistTitleOrFileName(modelitem.ID, modelitem.ClassID, modelitem.Title, modelitem.FileName))
        {
            // The model's title and file name match what was just submitted, so the duplicate
            // check tests the values that failed to save.
            DisplayMessage(true, "添加文章：" + modelitem.Title + "　失败，同组中已包含同类标题或文件名!");
            return;
        }
        else {
            DisplayMessage(true, "添加文章：" + modelitem.Title + "　失败，未知错误!");
            return;
            
        }
    }

    /// <summary>
    /// 显示操作结果
    /// </summary>
    /// <param name="displayeditor">是否显示编辑器</param>
    /// <param name="msg">消息内容</param>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        // Passing true keeps the editor visible so the user can correct the fields and submit
        // again.
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }
}
