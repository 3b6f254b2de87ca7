/*
 * Edits one menu item selected by the ID query value. On the first load the stored item is fetched
 * and LoadData fills the form. On submit, the hidden ID is checked against the query ID. The
 * stored record is then reloaded, the form fields are applied to it, and Position is validated.
 * The record is saved through Menu.Update, and the form is refilled from storage. The parent
 * dropdown is an indented tree of the item's group, built by the recursive GetChildClass in
 * pre-order. The item being edited and all its descendants are disabled in that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;
using Menu = Lorvanex.Objects.Menu;

public partial class Admin_Modules_Menu_Items_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Parsed from the query string on every request, so the submit handler can compare it with the
    /// hidden field.
    /// </summary>
    int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        btn_Submit.Command += new CommandEventHandler(this.btn_Submit_Command);
        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!IsPostBack)
        {
            if (id > 0)
            {
                MenuModel mymenu = Menu.SelectSingle(id);
                if (mymenu.ID > 0)
                {
                    LoadData(mymenu);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的菜单!");
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的菜单ＩＤ值!");
            }
        }
    }

    protected void btn_Submit_Command(Object sender, CommandEventArgs e)
    {
        // hid_ID is written by LoadData; a mismatch stops the save and hides the editor.
        int backid = Convert.ToInt32(hid_ID.Value);
        if (backid != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }

        // The edit starts from the stored record, so GroupID and any fields not on the form keep
        // their saved values.
        MenuModel mymenu = Menu.SelectSingle(id);
        mymenu.Title = this.txt_Title.Text;
        mymenu.LinkClass = this.txt_LinkClass.Text;
        mymenu.LinkID = this.txt_LinkID.Text;
        mymenu.Url = this.txt_Url.Text;
        mymenu.ParentID = Convert.ToInt32(ddl_ParentID.SelectedValue);
        int position;
        if (!int.TryParse(txt_Position.Text, out position))
        {
            DisplayMessage(true, "编辑菜单：" + mymenu.Title + "　失败，排序必须是整数!");
            return;
        }
        mymenu.Position = position;

        // Update receives true as its second argument; when it returns false, the duplicate check
        // below picks the error message.
        bool CheckRepeat = true;
        if (Menu.Update(mymenu, CheckRepeat))
        {
            DisplayMessage(true, "已成功编辑菜单：" + mymenu.Title + "!");
        }
        else
        {
            if (Menu.CheckExistTitleAndUrlINSameGroup(mymenu.ID, mymenu.GroupID, mymenu.Title, mymenu.Url))
            {
                DisplayMessage(true, "编辑菜单：" + mymenu.Title + "　失败，同组中已包含同类标题及链接!");
            }
            else
            {
                DisplayMessage(true, "编辑菜单：" + mymenu.Title + "　失败，未知错误!");
            }
        }
        // The form is refilled from storage after every submit, successful or not, which also
        // rebuilds the parent list.
        LoadData(Menu.SelectSingle(id));
    }

    protected void LoadData(MenuModel menu)
    {
        this.pan_editor.Visible = true;
        this.txt_LinkClass.Text = menu.LinkClass;
        this.txt_Url.Text = menu.Url;
        this.txt_LinkID.Text = menu.LinkID;
        this.txt_Title.Text = menu.Title;
        hid_ID.Value = menu.ID.ToString();
        this.txt_Position.Text = menu.Position.ToString();
        // Passes the item's own ID as excluded and its current parent as selected, limited to its
        // group.
        LoadClassList(ddl_ParentID, menu.ID, menu.ParentID, menu.GroupID);
        this.ddl_GroupID.DataSource = MenuGroup.Select();
        this.ddl_GroupID.DataBind();
        this.ddl_GroupID.SelectedValue = menu.GroupID.ToString();
    }

    protected void LoadClassList(DropDownList list, Int32 excluded, Int32 selected, Int32 groupid)
    {
        // Row 0 is the top-level entry with value "0", and every other row is a menu ID, so rows
        // can be found by FindByValue.
        list.Items.Clear();
        //先读取所有上级ID
        List<MenuModel> menuall = GetChildClass(0, groupid);

        // Holds one prefix per dropdown row, indexed by row position, with one extra slot for the
        // root row.
        String[] leftlines = new String[menuall.Count + 1];
        list.Items.Add(new ListItem("一级菜单", "0"));
        leftlines[0] = "";

        foreach (MenuModel menu in menuall)
        {
            // Each row's prefix is its parent's prefix with dashes turned to spaces, plus " |-".
            // For example, a first-level item gets " |-" and its child gets " |  |-". The parent
            // row always exists because pre-order puts parents before their children.
            leftlines[list.Items.Count] = leftlines[list.Items.IndexOf(list.Items.FindByValue(menu.ParentID.ToString()))].Replace("-", " ") + " |-";
            ListItem li = new ListItem(leftlines[list.Items.Count] + menu.Title, menu.ID.ToString());
            // A row inherits its parent's Enabled flag. Once the edited item is disabled below,
            // every descendant that follows it is disabled too, so none can be chosen as its
            // parent.
            li.Enabled = list.Items.FindByValue(menu.ParentID.ToString()).Enabled;
            if (selected == menu.ID)
                li.Selected = true;
            if (menu.ID == excluded)
                li.Enabled = false;
            list.Items.Add(li);
            li = null;
        }
        leftlines = null;
        menuall.Clear();
    }

    /// <summary>
    /// Builds a depth-first pre-order list: each item is added, then all of its descendants, before
    /// its next sibling.
    /// </summary>
    protected List<MenuModel> GetChildClass(Int32 parentid, Int32 groupid)
    {
        List<MenuModel> myMenu = new List<MenuModel>();
        MenuModel[] menuall = Menu.Select(groupid, parentid);
        if (menuall != null && menuall.Length > 0)
        {
            foreach (MenuModel menu in menuall)
            {
                myMenu.Insert(myMenu.Count, menu);
                myMenu.InsertRange(myMenu.Count, GetChildClass(menu.ID, groupid));
            }
        }
        menuall = null;
        return myMenu;
    }
    protected void DisplayMessage(Boolean displayeditor, String msg)
    {
        this.pan_editor.Visible = displayeditor;
        this.pan_message.Visible = true;
        this.lbl_message.Text = msg;
    }
}
