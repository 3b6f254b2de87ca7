/*
 * Creates a page group from the name and path name typed into the form, then either shows a link
 * to its detail page or explains why the insert failed, telling a duplicate name or path apart
 * from other errors.
 */
using System;
using Lorvanex.Objects;


public partial class Admin_Modules_DIYPage_PageGroup_Add : System.Web.UI.Page
{

    /// <summary>
    /// Detail page address for the new group; it is set only after a successful insert.
    /// </summary>
    public string link;
    protected void Page_Load(object sender, EventArgs e)
    {
        //绑定命令事件
        btn_Submit.Command += new System.Web.UI.WebControls.CommandEventHandler(btn_Submit_Command);
        
    }

 

    protected void btn_Submit_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        //接收客户端数据并对其进行预处理
        PageGroupModel pagegroup = new PageGroupModel();
        pagegroup.Name = txt_Name.Text;
        pagegroup.PathName = txt_PathName.Text;
      
        //进行数据库操作
        pagegroup = PageGroup.Add(pagegroup);
        // A positive ID on the returned model is taken as success; for example, ID 7 gives
        // ./Detail.Aspx?ID=7.
        if (pagegroup.ID > 0)
        {
            link = "./Detail.Aspx?ID=" + pagegroup.ID.ToString();
            pan_redirect.Visible = true;
        }
        else
        {
            if (PageGroup.CheckExistNameOrPathName(pagegroup.ID, pagegroup.Name, pagegroup.PathName))
            {
                DisplayMessage(true, "添加页面组：" + pagegroup.Name + "　失败，包含同类名称或路径名!");
            }
            else
            {
                DisplayMessage(true, "添加页面组：" + pagegroup.Name + "　失败，未知错误!");
            }
        }
    }

    /// <summary>
    /// On failure the editor stays shown so the values can be corrected and sent again.
    /// </summary>
    protected void DisplayMessage(bool displayeditor, string msg)
    {
        pan_editor.Visible = displayeditor;
        pan_message.Visible = true;
        lbl_message.Text = msg;

    }
}
