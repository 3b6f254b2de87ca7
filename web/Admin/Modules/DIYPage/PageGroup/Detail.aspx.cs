/*
 * Edits an existing page group. On the first load it reads the ID from the query string, fetches
 * that group, fills the form and stores the ID in a hidden field. On submit the posted hidden ID
 * must match the query-string ID. The stored record is then fetched again, given the new name and
 * path name, and updated, after which the form is refilled from the database.
 */
using System;
using Lorvanex.Objects;


public partial class Admin_Modules_DIYPage_PageGroup_Detail : System.Web.UI.Page
{
    /// <summary>
    /// Set from the query string on every request in Page_Load, which runs before the submit
    /// handler, so the handler can use it.
    /// </summary>
    private int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        //绑定命令事件
        btn_Submit.Command += new System.Web.UI.WebControls.CommandEventHandler(btn_Submit_Command);
       
        //参数赋值
        id = Convert.ToInt32(Request.QueryString["ID"]);
        if (!IsPostBack)
        {
            if (id > 0)
            {
                PageGroupModel pagegroup = PageGroup.SelectSingle(id);
                // A returned model without a positive ID is treated as not found.
                if (pagegroup.ID > 0)
                {
                    LoadData(pagegroup);
                }
                else
                {
                    DisplayMessage(false, "未找到要编辑的页面!");
                }
            }
            else
            {
                DisplayMessage(false, "未能获取到正确的页面ＩＤ值!");
            }
        }
    }

    protected void btn_Submit_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        //进行数据的有效性验证
        int hidid = Convert.ToInt32(hid_ID.Value);
        //当提交的ID值与初始的不一致，则出错警告
        if (hidid != id)
        {
            DisplayMessage(false, "ＩＤ值不匹配!");
            return;
        }
         
            //接收客户端数据并对其进行预处理
            PageGroupModel pagegroup = PageGroup.SelectSingle(id);
            pagegroup.Name = txt_Name.Text;
            pagegroup.PathName = txt_PathName.Text;
            pagegroup.ID = Convert.ToInt32(hid_ID.Value);

           
            //进行数据库操作
            if (PageGroup.Update(pagegroup))
            {
                DisplayMessage(true, "已成功编辑页面组：" + pagegroup.Name + "!");

            }
            else
            {
                // A failed update is reported as a duplicate when another group already uses the
                // name or path name, and otherwise as an unknown error.
                if (PageGroup.CheckExistNameOrPathName(pagegroup.ID, pagegroup.Name, pagegroup.PathName))
                {
                    DisplayMessage(true, "编辑页面组：" + pagegroup.Name + "　失败，组名或路径名已存在!");
                }
                else
                {
                    DisplayMessage(true, "编辑页面组：" + pagegroup.Name + "　失败，未知错误!");
                }
            }
            //重载数据
            LoadData(PageGroup.SelectSingle(id));
    }

    protected void LoadData(PageGroupModel pagegroup)
    {
        pan_editor.Visible = true;
        txt_Name.Text = pagegroup.Name;
        txt_PathName.Text = pagegroup.PathName;
        hid_ID.Value = pagegroup.ID.ToString();
    }

    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;

    }
}
