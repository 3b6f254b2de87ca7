/*
 * Edits an existing article class identified by the ID query value. On the first load it fetches
 * the class and fills the form through LoadData, or hides the editor with a message when the ID is
 * absent or unknown. On submit the hidden ID posted with the form must equal the query ID. The
 * stored class is then updated from the form, rejecting the class itself as its parent, and the
 * form is reloaded from storage. LoadClassList builds the indented parent list, disabling the
 * edited class and everything below it.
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

public class Admin_Modules_Article_Classes_Detail : System.Web.UI.Page
{
    protected Label lbl_message;
    protected Panel pan_message;
    protected TextBox txt_Name;
    protected HiddenField hid_ID;
    protected DropDownList lst_ClassID;
    protected TextBox txt_Position;
    protected TextBox txt_PathName;
    protected TextBox txt_Keywords;
    protected TextBox txt_Description;
    protected Button btn_Submit;
    protected Button btn_Cancel;
    protected Panel pan_editor;
    private int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        //添加按钮命令事件
        this.btn_Submit.Command += new CommandEventHandler(btn_Submit_Command);
        // Read on every request, postbacks included, because btn_Submit_Command compares it with
        // the posted hidden ID. A missing value becomes 0.
        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!IsPostBack)
        {
            if (id > 0)
            {
                ArticleClassModel model = ArticleClass.SelectSingle(id);
                if (model.ID > 0)
                {
                    LoadData(model);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的分类!");
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的分类ＩＤ值!");
            }
        }
    }
    protected void btn_Submit_Command(object sender, CommandEventArgs e)
    {
        // The hidden field was written by LoadData on an earlier request. If the query string now
        // names a different class, the edit is refused and the editor is hidden.
        int beoperateid = Convert.ToInt32(this.hid_ID.Value);
        if (beoperateid != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
        }
        else
        {
            // Starting from the stored record keeps any fields the form does not edit.
            ArticleClassModel model = ArticleClass.SelectSingle(id);
            model.Name = this.txt_Name.Text;
            model.PathName = this.txt_PathName.Text;
            model.ID = Convert.ToInt32(this.hid_ID.Value);
            model.Description = this.txt_Description.Text;
            model.Keywords = this.txt_Keywords.Text;
            // An empty position box keeps the stored position instead of failing to convert.
            if (this.txt_Position.Text.Length > 0)
            {
                model.Position = Convert.ToInt32(this.txt_Position.Text);
            }
            model.ParentID = Convert.ToInt32(this.lst_ClassID.SelectedValue);
            // The list already disables this class, but the same ID is checked again against the
            // posted value.
            if (model.ID == model.ParentID)
            {
                DisplayMessage(true, "不能选择自己为上级分类!");
            }
            else
            {
                if (ArticleClass.Update(model) == true)
                {
                    DisplayMessage(true, "已成功编辑产品分类：" + model.Name + "!");
                }
                else
                {
                    if (ArticleClass.CheckExistNameOrPathName(model.ID, model.ParentID, model.Name, model.PathName))
                    {
                        DisplayMessage(true, "编辑产品分类：" + model.Name + "　失败，分类“" + ArticleClass.GetColumnValue(model.ParentID, "name") + "”下已存在同名分类!");
                    }
                    else
                    {
                        DisplayMessage(true, "编辑产品分类：" + model.Name + "　失败，未知错误!");
                    }
                }
                // Refills the form from storage whether the update succeeded or failed, so the
                // editor shows the values actually saved.
                LoadData(ArticleClass.SelectSingle(id));
            }
        }
    }
    protected void LoadData(ArticleClassModel articleclass)
    {
        pan_editor.Visible = true;
        this.txt_Name.Text = articleclass.Name;
        this.txt_PathName.Text = articleclass.PathName;
        this.txt_Description.Text = articleclass.Description;
        this.txt_Keywords.Text = articleclass.Keywords;
        this.txt_Position.Text = articleclass.Position.ToString();
        LoadClassList(lst_ClassID, articleclass.ParentID, articleclass.ID);
        this.hid_ID.Value = articleclass.ID.ToString();
    }
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        this.pan_editor.Visible = displayeditor;
        this.pan_message.Visible = true;
        this.lbl_message.Text = msg;
    }
    /// <summary>
    /// Works like the add page's list, but also marks the current parent as selected and disables
    /// the excluded class. selected and excluded are class IDs, and 0 is the root item.
    /// </summary>
    protected void LoadClassList(DropDownList list, int selected, int excluded)
    {
        list.Items.Clear();
        List<ArticleClassModel> models = GetChildClass(0);
        String[] marks = new String[models.Count + 1];//记录前缀符号
        list.Items.Add(new ListItem("基分类", "0"));
        marks[0] = "";
        foreach (ArticleClassModel model in models)
        {
            marks[list.Items.Count] = marks[list.Items.IndexOf(list.Items.FindByValue(model.ParentID.ToString()))].Replace("-", " ") + " |-";
            ListItem li = new ListItem(marks[list.Items.Count] + model.Name, model.ID.ToString());
            // Each entry copies its parent's Enabled flag, and parents are listed before their
            // children. Once the excluded class is disabled, all its descendants are disabled too,
            // so none of them can be chosen as its new parent. For example, when editing B in
            // A→B→D, both B and D are disabled.
            li.Enabled = list.Items.FindByValue(model.ParentID.ToString()).Enabled;
            if (selected == model.ID)
            {
                li.Selected = true;
            }
            if (model.ID == excluded)
            {
                li.Enabled = false;
            }
            list.Items.Add(li);
            li = null;
        }
        marks = null;
        models.Clear();
    }

    /// <summary>
    /// Same depth-first flattening as the other pages: each class is followed by its full subtree.
    /// LoadClassList relies on this order to find a parent entry before its children.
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
}
