/*
 * Edits one article chosen by the ID query value. On first load, LoadData fills the form when the
 * article is found; otherwise a message replaces the editor. On submit, the hidden ID must equal
 * the query ID. The stored article is then read again, its editable fields are overwritten, and
 * Article.Update saves it. After the result message, the form is filled again from the stored
 * record.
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

public partial class Admin_Modules_Article_Items_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Parsed in Page_Load on every request, before the submit handler runs, so btn_Submit_Command
    /// can compare against it.
    /// </summary>
    private int id;

    protected void Page_Load(object sender, EventArgs e)
    {
        btn_Submit.Command += new System.Web.UI.WebControls.CommandEventHandler(btn_Submit_Command);
        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!this.IsPostBack)
        {
            if (id > 0)
            {
                ArticleModel modelitem = Article.SelectSingle(id);
                // A result whose ID is not positive is treated as not found.
                if (modelitem.ID > 0)
                {
                    LoadData(modelitem);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的文章!");
                    return;
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的文章ＩＤ值!");
                return;
            }
        }
    }

    protected void btn_Submit_Command(Object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        int tmpID = Convert.ToInt32(hid_ID.Value);
        // Rejects a form posted against a different query ID, for example a hidden value of 5 with
        // ID=7 in the address. The editor is hidden in that case.
        if (tmpID != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }

        // Starting from the stored record keeps any fields the form does not edit.
        ArticleModel modelitem = Article.SelectSingle(id);
        modelitem.Title = txt_Title.Text;
        modelitem.Content = fck_Content.Value;
        modelitem.Description = txt_Description.Text;
        modelitem.Keywords = txt_Keywords.Text;
        modelitem.FileName = txt_FileName.Text;
        modelitem.ClassID = Convert.ToInt32(lst_ClassID.SelectedValue);
        if (Article.Update(modelitem))
        {
            DisplayMessage(true, "已成功编辑文章：" + modelitem.Title + "!");
        }
        else if (Article.CheckExistTitleOrFileName(modelitem.ID, modelitem.ClassID, modelitem.Title, modelitem.FileName))
        {
            DisplayMessage(true, "编辑文章：" + modelitem.Title + "　失败，同组中已包含同类标题或文件名!");
        }
        else
        {
            DisplayMessage(true, "编辑文章：" + modelitem.Title + "　失败，未知错误!");
        }
        // Reloading shows what is actually stored. After a failed update this replaces the user's
        // unsaved edits with the saved values.
        LoadData(Article.SelectSingle(id));
    }

    protected void LoadData(ArticleModel article)
    {
        pan_editor.Visible = true;
        txt_Description.Text = article.Description;
        txt_FileName.Text = article.FileName;
        txt_Keywords.Text = article.Keywords;
        txt_Title.Text = article.Title;
        hid_ID.Value = article.ID.ToString();
        fck_Content.Value = article.Content;

        lst_ClassID.DataSource = ArticleClass.Select();
        lst_ClassID.DataBind();
        // Bound just before this line, so the value must match a bound class. A missing value
        // makes ListControl throw ArgumentOutOfRangeException.
        lst_ClassID.SelectedValue = article.ClassID.ToString();
    }

    /// <summary>
    /// 显示操作结果
    /// </summary>
    /// <param name="displayeditor">是否显示编辑器</param>
    /// <param name="msg">消息内容</param>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor ;
        pan_message.Visible = true;
        lbl_message.Text = msg;
    }
}
