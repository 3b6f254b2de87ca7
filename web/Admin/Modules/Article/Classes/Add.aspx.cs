/*
 * Lets an administrator create a new article class under a chosen parent. Page_Load attaches the
 * submit handler on every request and fills the parent drop-down only on the first visit.
 * LoadClassList flattens the class tree through GetChildClass and indents each entry by its depth.
 * On submit the form values go into a model that ArticleClass.Add returns; a positive ID shows the
 * redirect panel with a link to the detail page, otherwise a duplicate check picks the failure
 * message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Lorvanex;
using Lorvanex.Objects;

public class Admin_Modules_Article_Classes_Add : System.Web.UI.Page
{
    protected Panel pan_redirect;
    protected Label lbl_message;
    protected Panel pan_message;
    protected TextBox txt_Name;
    protected DropDownList lst_ClassID;
    protected TextBox txt_Position;
    protected TextBox txt_PathName;
    protected TextBox txt_Keywords;
    protected TextBox txt_Description;
    protected Button btn_Submit;
    protected Button btn_Cancel;
    protected Panel pan_editor;
    public string link;
    /// <summary>
    /// The Command handler is wired on every request, postbacks included, because handlers added in
    /// code are not kept between requests and the click event is raised after Page_Load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //添加按钮命令事件
        this.btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
        if (!IsPostBack)
        {
            LoadClassList(lst_ClassID, 0);
        }
    }
    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        ArticleClassModel model = new ArticleClassModel();
        model.Name = this.txt_Name.Text;
        model.PathName = this.txt_PathName.Text;
        model.Description = this.txt_Description.Text;
        model.Keywords = this.txt_Keywords.Text;
        // A blank or non-numeric position makes Convert.ToInt32 throw, so no class is added.
        model.Position = Convert.ToInt32(this.txt_Position.Text);
        model.ParentID = Convert.ToInt32(this.lst_ClassID.SelectedValue);
        model = ArticleClass.Add(model);
        // Add reports success through the returned model: a positive ID means the row was created,
        // and link is set only in that case.
        if (model.ID > 0)
        {
            this.link = "./Detail.Aspx?ID=" + model.ID.ToString();
            this.pan_redirect.Visible = true;
        }
        else
        {
            // On this path model.ID is not positive, so the duplicate check covers the name and
            // path name among siblings under ParentID, not an existing class.
            if (ArticleClass.CheckExistNameOrPathName(model.ID, model.ParentID, model.Name, model.PathName))
            {
                DisplayMessage(true, "添加产品分类：" + model.Name + "　失败，包含同类名称或路径名!");
            }
            else
            {
                DisplayMessage(true, "添加产品分类：" + model.Name + "　失败，未知错误!");
            }
        }
    }
    /// <summary>
    /// The list is filled in tree order and each entry's indent is built from its parent's entry.
    /// marks holds one prefix per list position: slot 0 for the root item, plus one per class.
    /// </summary>
    protected void LoadClassList(DropDownList list, int selected)
    {
        list.Items.Clear();
        List<ArticleClassModel> models = GetChildClass(0);
        String[] marks = new String[models.Count + 1];//记录前缀符号
        list.Items.Add(new ListItem("基分类", "0"));
        marks[0] = "";
        foreach (ArticleClassModel model in models)
        {
            // The parent entry is already in the list because GetChildClass returns parents before
            // their children. For a top-level class the parent is "0" with prefix "", giving "
            // |-". Its child takes " |-", turns the dash into a space and appends " |-", giving "
            // |  |-".
            marks[list.Items.Count] = marks[list.Items.IndexOf(list.Items.FindByValue(model.ParentID.ToString()))].Replace("-", " ") + " |-";
            ListItem li = new ListItem(marks[list.Items.Count] + model.Name, model.ID.ToString());
            list.Items.Add(li);
            li = null;
        }
        marks = null;
        models.Clear();
    }

    /// <summary>
    /// Depth-first walk that returns each class followed by its whole subtree. For example, if A
    /// has children B and C and B has child D, the result is A, B, D, C. Inserting at Count simply
    /// appends.
    /// </summary>
    protected List<ArticleClassModel> GetChildClass(int parentid)
    {
        List<ArticleClassModel> returnmodels = new List<ArticleClassModel>();
        ArticleClassModel[] models = ArticleClass.Select(parentid);
        if (models != null && models.Length > 0)
        {
            foreach (ArticleClassModel model in models)
            {
                returnmodels.Insert(returnmodels.Count, model);
                returnmodels.InsertRange(returnmodels.Count, GetChildClass(model.ID));
            }
        }
        models = null;
        return returnmodels;
    }
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        this.pan_editor.Visible = displayeditor;
        this.pan_message.Visible = true;
        this.lbl_message.Text = msg;
    }
}
